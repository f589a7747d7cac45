/*
 * Device ping body holding the device name, numeric type, string device ID and version, plus push
 * token details. The push type and Huawei fields are nullable ints.
 */
namespace EVRINO.Belsatix.Busines.Api.v5.Models.Devices
{
    public class Model_Devices_Ping_v5
    {
        public string DeviceName { get; set; }
        public int Client_DeviceTypeID { get; set; }
        public string DeviceID { get; set; }
        public string Version { get; set; }

        public string Push_Token { get; set; }
        public int? Push_Token_Type { get; set; }

        public int? Huawei_Project_Id { get; set; }
    }
}
