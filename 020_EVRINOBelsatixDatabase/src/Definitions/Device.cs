using System.ComponentModel.DataAnnotations.Schema;

namespace EVRINO.Belsatix.Database.Definitions
{
    /// <summary>
    /// Устройство клиента (таблица [Devices]), копия списка с сервера
    /// </summary>
    public class Device
    {
        /// <summary>Идентификатор устройства на сервере (PK, задаётся сервером)</summary>
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int ID { get; set; }

        public int Client_Device_TypeID { get; set; }

        public string Client_Device_Type { get; set; } = "";

        public string DeviceID { get; set; } = "";

        public string Name { get; set; } = "";

        public DateTime Date_LastEvent { get; set; }

        public string Version { get; set; } = "";
    }
}
