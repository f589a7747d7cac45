using EVRINO.BelsaTix.Infos.OsParams.Helpers;

namespace EVRINO.BelsaTix.Infos.OsParams
{
    /// <summary>
    /// Видеокарта (WMI Win32_VideoController).
    /// </summary>
    public static class Sysinfo_Video
    {
        /// <summary>
        /// Names of all video controllers, joined by ", " (integrated and discrete both show);
        /// null when there is none.
        /// </summary>
        public static string? Get_GPU_Name()
        {
            var names = H_Wmi.GetValues("SELECT Name FROM Win32_VideoController", "Name").Distinct().ToList();
            return names.Count == 0 ? null : string.Join(", ", names);
        }
    }
}
