/*
 * Holds one nullable timestamp per data area and serves as the CheckDateLasts part of
 * Model_Devices_CheckStatus_v5. A null value means the field was absent or unset.
 */
using System;

namespace EVRINO.Belsatix.Busines.Api.v5.Models.Devices
{
    public class Model_Devices_CheckDateLasts_v6
    {
        /// <summary>
        /// дата последней актуализации о пакетах пользователя
        /// </summary>
        public DateTime? DateLast_Subscriptions { get; set; }
        public DateTime? DateLast_Notifications { get; set; }
        public DateTime? DateLast_Chat { get; set; }
        public DateTime? DateLast_PayApple { get; set; }
        public DateTime? DateLast_PayCards { get; set; }
        /// <summary>
        /// The FAQ stamps are kept per platform, in three separate fields.
        /// </summary>
        public DateTime? DateLast_FaqAnd { get; set; }
        public DateTime? DateLast_FaqIos { get; set; }
        public DateTime? DateLast_FaqWin { get; set; }
        public DateTime? DateLast_Providers { get; set; }
        public DateTime? DateLast_SubscribeTypes { get; set; }
        public DateTime? DateLast_DelMessage { get; set; }
        public DateTime? DateLast_PayApple_Ihelper { get; set; }
        public DateTime? DateLast_PayGoogle { get; set; }
        /// <summary>
        /// The servers stamp and the servers-clients stamp are separate fields and can differ.
        /// </summary>
        public DateTime? DateLast_ServersUpdate { get; set; }

        public DateTime? DateLast_ServersClientsUpdate { get; set; }

    }
}
