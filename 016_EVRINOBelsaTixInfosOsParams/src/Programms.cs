using System.Globalization;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using EVRINO.Belsatix.Common;
using EVRINO.BelsaTix.Infos.OsParams.Definitions;
using EVRINO.BelsaTix.Infos.OsParams.Helpers;

namespace EVRINO.BelsaTix.Infos.OsParams
{
    /// <summary>
    /// Установленное ПО: ключи Uninstall реестра (HKLM, HKLM WOW6432Node, HKCU).
    /// </summary>
    public static class Programms
    {
        private static readonly ILogger _log = AppLog.CreateLogger(typeof(Programms));

        private const string Key_Uninstall = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
        private const string Key_Uninstall32 = @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall";

        /// <summary>
        /// Every Uninstall entry that has a DisplayName, once per name and install date. The ID
        /// comes from the entry's registry path, so a program keeps it between refreshes and runs.
        /// EstimatedSize (KB) goes to DiskSize, InstallDate (yyyyMMdd) to Date_Install,
        /// SystemComponent=1 to Flag_System; missing texts are "".
        /// </summary>
        public static List<CProgramm> GetList()
        {
            var list = new List<CProgramm>();

            AddFromKey(list, Registry.LocalMachine, Key_Uninstall);
            AddFromKey(list, Registry.LocalMachine, Key_Uninstall32);
            AddFromKey(list, Registry.CurrentUser, Key_Uninstall);

            return list.Distinct().ToList();
        }

        private static void AddFromKey(List<CProgramm> list, RegistryKey root, string keyPath)
        {
            try
            {
                using var key = root.OpenSubKey(keyPath);
                if (key == null) return;

                foreach (var subName in key.GetSubKeyNames())
                {
                    using var sub = key.OpenSubKey(subName);
                    var name = sub?.GetValue("DisplayName")?.ToString();
                    if (sub == null || string.IsNullOrWhiteSpace(name)) continue;

                    DateTime? date = null;
                    if (DateTime.TryParseExact(sub.GetValue("InstallDate")?.ToString(), "yyyyMMdd",
                            CultureInfo.InvariantCulture, DateTimeStyles.None, out var d))
                        date = d;

                    list.Add(new CProgramm
                    {
                        ID = H_StableId.Get($@"{root.Name}\{keyPath}\{subName}"),
                        Name = name.Trim(),
                        DisplayIcon = sub.GetValue("DisplayIcon")?.ToString() ?? "",
                        Date_Install = date,
                        Date_Install_str = date?.ToString("dd.MM.yyyy") ?? "",
                        DiskSize = sub.GetValue("EstimatedSize") is int size ? size : null,
                        Version = sub.GetValue("DisplayVersion")?.ToString() ?? "",
                        Publisher = sub.GetValue("Publisher")?.ToString() ?? "",
                        InstallLocation = sub.GetValue("InstallLocation")?.ToString() ?? "",
                        UninstallString = sub.GetValue("UninstallString")?.ToString() ?? "",
                        Flag_System = sub.GetValue("SystemComponent") is int sys && sys == 1
                    });
                }
            }
            catch (Exception ex)
            {
                _log.LogError(ex, "Не удалось прочитать установленное ПО ~ {Root}\\{Key}", root.Name, keyPath);
            }
        }
    }
}
