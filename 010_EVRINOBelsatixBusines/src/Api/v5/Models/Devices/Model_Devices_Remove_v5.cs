/*
 * Device removal body that identifies the record by both its numeric ID and its string DeviceID.
 */
namespace EVRINO.Belsatix.Busines.Api.v5.Models.Devices
{
    public class Model_Devices_Remove_v5
    {
        public int ID { get; set; }
         public string DeviceID { get; set; }
    }
}
