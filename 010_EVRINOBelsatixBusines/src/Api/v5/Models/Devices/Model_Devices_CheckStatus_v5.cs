using EVRINO.Belsatix.Busines.Api.v5.Models._ENums;
using System;

namespace EVRINO.Belsatix.Busines.Api.v5.Models.Devices
{
    /// <summary>
    /// Device status poll result.
    /// </summary>
    public class Model_Devices_CheckStatus_v5
    {
        /// <summary>
        /// дата последней актуализации о пакетах пользователя
        /// </summary>
        public DateTime? DateLast_Subscriptions { get; set; }
        public DateTime? DateLast_Notifications { get; set; }
        public DateTime? DateLast_Chat { get; set; }
        public DateTime? DateLast_Servers_Update { get; set; }
        /// <summary>
        /// Flag_Vpn and Flag_Ai match the subscription flags of the same names.
        /// </summary>
        public bool Flag_Vpn { get; set; }
        public bool Flag_Ai { get; set; }

        /// <summary>
        /// Флаг проверки статуса (обнуляется, при налии нового сообщения)
        /// </summary>
        public bool Check_Status { get; set; }
        /// <summary>
        /// ID устройства у нас в БД
        /// </summary>
        public int DeviceID { get; set; }
        /// <summary>
        /// Код ошибки для меток об удаленных чатах
        /// </summary>
        public EDevices_CheckStatusErrorCode_v5 AiErrorCode { get; set; }

        /// <summary>
        /// Extended set of timestamps, which overlaps the DateLast fields above.
        /// </summary>
        public Model_Devices_CheckDateLasts_v6 CheckDateLasts { get; set; }
    }
}
