using EVRINO.BelsaTix.Infos.OsParams.Helpers;

namespace EVRINO.BelsaTix.Infos.OsParams
{
    /// <summary>
    /// Операционная система (WMI Win32_OperatingSystem).
    /// </summary>
    public static class Sysinfo_Os
    {
        /// <summary>
        /// Name and version, e.g. "Microsoft Windows 11 Pro 10.0.22631"; null when WMI gives none.
        /// </summary>
        public static string? Get_OS_FullName()
        {
            var caption = H_Wmi.GetValues("SELECT Caption FROM Win32_OperatingSystem", "Caption").FirstOrDefault();
            var version = H_Wmi.GetValues("SELECT Version FROM Win32_OperatingSystem", "Version").FirstOrDefault();
            if (caption == null) return null;
            return version == null ? caption : $"{caption} {version}";
        }

        /// <summary>
        /// Разрядность as Windows words it, e.g. "64-разрядная"; null when WMI gives none.
        /// </summary>
        public static string? Get_OS_Bit()
        {
            return H_Wmi.GetValues("SELECT OSArchitecture FROM Win32_OperatingSystem", "OSArchitecture").FirstOrDefault();
        }
    }
}
