using EVRINO.BelsaTix.Infos.OsParams.Helpers;

namespace EVRINO.BelsaTix.Infos.OsParams
{
    /// <summary>
    /// Общие сведения о ПК
    /// </summary>
    public class Sysinfo
    {
        /// <summary>
        /// Идентификатор оборудования: processor ID, motherboard serial number and system UUID
        /// joined by '-'. They don't change while the hardware stays, so one machine always gets
        /// the same text (it feeds the device hash).
        /// </summary>
        public static string GetHadrwareID()
        {
            var cpu = string.Join(",", H_Wmi.GetValues("SELECT ProcessorId FROM Win32_Processor", "ProcessorId"));
            var board = string.Join(",", H_Wmi.GetValues("SELECT SerialNumber FROM Win32_BaseBoard", "SerialNumber"));
            var uuid = string.Join(",", H_Wmi.GetValues("SELECT UUID FROM Win32_ComputerSystemProduct", "UUID"));

            return $"{cpu}-{board}-{uuid}";
        }
    }
}
