using System;

namespace EVRINO.Belsatix.Busines.Api.v5.Models.Devices
{
    /// <summary>
    /// A registered client device.
    /// </summary>
    public class Model_Devices_ClientDevice
    {
        /// <summary>
        /// ID is the server row id. DeviceID is the device's own string id.
        /// </summary>
        public int ID { get; set; }
        public int ClientID { get; set; }
        public int Client_Device_TypeID { get; set; }
        public string Client_Device_Type { get; set; }
        /// <summary>
        /// device id - ID устройства у пользователя
        /// тип числом не ставить!!! т.к. нужна строка без ограничений по длине
        /// </summary>
        public string DeviceID { get; set; }
        public string Name { get; set; }
        public DateTime Date_LastEvent { get; set; }
        public string Version { get; set; }
        public bool Flag_Deactivated { get; set; }
        public DateTime? Date_Deactivated { get; set; }
    }
}
