using belsaTixWPF_Installer.Models;
using Microsoft.Win32;
using System.Diagnostics;
using WixToolset.BootstrapperApplicationApi;

namespace belsaTixWPF_Installer.Helpers
{
    /// <summary>
    /// Various uninstall-specific helper methods
    /// </summary>
    /// <remarks>
    /// Доработанные/дополненные методы для обхода блокировки на удаление из панели управления
    /// </remarks>
    public static class H_Uninstall
    {

        /// <summary>
        /// Raised after the logout process exits. The sender is typeof(H_Install), not an instance.
        /// </summary>
        public static event EventHandler OnBelsaTixLogout;
        public static void LogoutBelsaTix(string InstallFolderPath, Model Model) 
        {
            string AppPath = InstallFolderPath;

            if (Model is not null)
            {
                Model.Log.Write($"AppPath is ({AppPath})", false, LogLevel.Verbose);
            }

            try
            {
                // "-l" is passed to the app, and the call blocks until that process ends. A failed
                // start is logged only when Model is set.
                Process? proc =  Process.Start(new ProcessStartInfo()
                {
                    FileName = $"{AppPath}\\Belsatix.exe",
                    UseShellExecute = true,
                    Arguments = "-l",
                    WorkingDirectory = AppPath,
                    CreateNoWindow = true
                });
                proc?.WaitForExit();
                // Not raised when the start throws.
                OnBelsaTixLogout?.Invoke(typeof(H_Install), EventArgs.Empty);
            }
            catch (Exception ex)
            {
                if(Model is not null)
                {
                    Model.Log.Write(ex.Message, false, LogLevel.Verbose);
                }
            }
        }

        public static string GetBelsaTixBundleCachePathString()
        {
            // Only the per-user uninstall list is searched. The first entry whose DisplayName
            // matches wins, and the result is null when none matches or BundleCachePath is not a
            // string.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall"))
            {
                foreach (string subkeyStr in key.GetSubKeyNames())
                {
                    RegistryKey subkey = key.OpenSubKey(subkeyStr, true);
                    if (subkey is not null)
                    {
                        string displayName = subkey.GetValue("DisplayName") as string;
                        if (displayName == AppConfig_Const.BelsatixDisplayName)
                        {
                            string bundleCachePath = subkey.GetValue("BundleCachePath") as string;
                            return bundleCachePath;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Перезапуск bundle.exe В привилегированном режиме (для удаления)
        /// </summary>
        public static void RestartUninstallWithElevatedPrivileges(Model Model = null)
        {
            // перезапускаем выполнение bundle.exe В привилегированном режиме
            // нужно для совместимости со старыми версиями .NET Framework и VC++ Runtine
            // если эти компоненты отсутствую в системе - необходимо их установить
            // установка из под обычного пользователя вызывает ошибку

            var pathToBundle = GetBelsaTixBundleCachePathString();
            // When no cached bundle is found nothing is started, yet the engine and process still
            // exit.
            if (pathToBundle is not null)
            {
                // The cached bundle is run again with "/uninstall", this time elevated.
                var startInfo = new ProcessStartInfo
                {
                    FileName = pathToBundle,
                    UseShellExecute = true,
                    // запрос прав администратора
                    Verb = "runas",
                    // передаём аргумент удаления
                    Arguments = "/uninstall"
                };
                // запускаем процесс в привилегированном режиме
                // этот вызов должен насильно кинуть пользователю диалог контроля учётных записей
                Process.Start(startInfo);
            }
            // завершаем работу движка установщика
            Model?.Engine.Quit(0);
            // и закрываем выполняемый bundle.exe
            Environment.Exit(0);
        }

        /// <summary>
        /// получение пути установки belsaTix из реестра
        /// </summary>
        /// <returns>путь установки приложения</returns>
        public static string GetBelsaTixInstallPath()
        {
            // Reads "path" from HKCU\SOFTWARE\BelsaTix. The result is null when the key or value
            // is missing or not a string.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey("SOFTWARE"))
            {
                RegistryKey ourKey = key.OpenSubKey("BelsaTix");
                if (ourKey is not null)
                {
                    string getValue = ourKey.GetValue("path") as string;
                    return getValue;
                }   

            }
            return null;
        }

        /// <summary>
        /// Удаление дублирующихся записей bundle из реестра
        /// </summary>
        public static void RemoveDuplicteBundles()
        {
            // The key is opened writable because subkeys are deleted. GetSubKeyNames returns an
            // array snapshot, so deleting inside the loop does not disturb it.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall", true))
            {
                foreach (string subkeyStr in key.GetSubKeyNames())
                {
                    RegistryKey subkey = key.OpenSubKey(subkeyStr, true);
                    if (subkey is not null)
                    {
                        string displayName = subkey.GetValue("DisplayName") as string;
                        string versionStr = subkey.GetValue("BundleVersion") as string;

                        // Entries named BelsaTix whose BundleVersion starts with "20" are deleted
                        // along with all their values. A missing version never matches, and other
                        // versions are kept.
                        if (displayName == AppConfig_Const.BelsatixDisplayName && versionStr?.StartsWith("20") == true)
                        {
                            key.DeleteSubKeyTree(subkeyStr);
                        }
                    }
                }
            }
        }
    }
}
