using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using EVRINO.Belsatix.Common;
using EVRINO.BelsaTix.Infos.OsParams.Definitions;

namespace EVRINO.BelsaTix.Infos.OsParams
{
    /// <summary>
    /// Программы автозагрузки: ключи Run реестра (HKCU, HKLM, WOW6432Node) и папки "Автозагрузка"
    /// пользователя и всех пользователей.
    /// </summary>
    public static class Programms_Autoruns
    {
        private static readonly ILogger _log = AppLog.CreateLogger(typeof(Programms_Autoruns));

        private const string Key_Run = @"Software\Microsoft\Windows\CurrentVersion\Run";
        private const string Key_Run32 = @"Software\WOW6432Node\Microsoft\Windows\CurrentVersion\Run";
        private const string Key_Approved = @"Software\Microsoft\Windows\CurrentVersion\Explorer\StartupApproved\";

        /// <summary>
        /// Every entry of the Run keys and Startup folders. Flag_isRun comes from the matching
        /// StartupApproved value (Run, Run32 or StartupFolder): its first byte is even while the
        /// entry is enabled, odd once it was switched off; no value means enabled.
        /// </summary>
        public static List<CProgramm_Autorun> GetAutoRunApps()
        {
            var list = new List<CProgramm_Autorun>();

            AddFromRegistry(list, Registry.CurrentUser, Key_Run, "Run", false);
            AddFromRegistry(list, Registry.LocalMachine, Key_Run, "Run", true);
            AddFromRegistry(list, Registry.LocalMachine, Key_Run32, "Run32", true);

            AddFromFolder(list, Environment.GetFolderPath(Environment.SpecialFolder.Startup), Registry.CurrentUser, false);
            AddFromFolder(list, Environment.GetFolderPath(Environment.SpecialFolder.CommonStartup), Registry.LocalMachine, true);

            return list;
        }

        private static void AddFromRegistry(List<CProgramm_Autorun> list, RegistryKey root, string keyPath, string approvedName, bool isLocalMachine)
        {
            try
            {
                using var key = root.OpenSubKey(keyPath);
                if (key == null) return;
                using var approved = root.OpenSubKey(Key_Approved + approvedName);

                foreach (var name in key.GetValueNames())
                {
                    // The default (unnamed) value is not an autorun entry.
                    if (string.IsNullOrEmpty(name)) continue;

                    list.Add(new CProgramm_Autorun
                    {
                        Name = name,
                        RunLocation = key.GetValue(name)?.ToString() ?? "",
                        IsLocalMachine = isLocalMachine,
                        IsRegistry = true,
                        Flag_isRun = IsEnabled(approved, name)
                    });
                }
            }
            catch (Exception ex)
            {
                _log.LogError(ex, "Не удалось прочитать автозагрузку из реестра ~ {Root}\\{Key}", root.Name, keyPath);
            }
        }

        private static void AddFromFolder(List<CProgramm_Autorun> list, string folder, RegistryKey root, bool isLocalMachine)
        {
            try
            {
                if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder)) return;
                using var approved = root.OpenSubKey(Key_Approved + "StartupFolder");

                foreach (var file in Directory.GetFiles(folder))
                {
                    var name = Path.GetFileName(file);
                    if (name.Equals("desktop.ini", StringComparison.OrdinalIgnoreCase)) continue;

                    // The file name with its extension is also the value name in StartupApproved.
                    list.Add(new CProgramm_Autorun
                    {
                        Name = name,
                        RunLocation = file,
                        IsLocalMachine = isLocalMachine,
                        IsRegistry = false,
                        Flag_isRun = IsEnabled(approved, name)
                    });
                }
            }
            catch (Exception ex)
            {
                _log.LogError(ex, "Не удалось прочитать папку автозагрузки ~ {Folder}", folder);
            }
        }

        private static bool IsEnabled(RegistryKey? approved, string name)
        {
            if (approved?.GetValue(name) is byte[] data && data.Length > 0)
            {
                return (data[0] & 1) == 0;
            }
            return true;
        }
    }
}
