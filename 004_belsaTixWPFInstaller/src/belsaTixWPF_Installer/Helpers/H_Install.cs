/*
 * Detects, launches and shuts down the installed Belsatix app on behalf of the installer.
 * Installation is judged only by an "installed" value under the current user's SOFTWARE\BelsaTix
 * key. Launching runs Belsatix.exe from a given folder and logs any failure through the model
 * instead of throwing. Shutdown and the open check both pick processes named belsaTix other than
 * the installer's own. Shutdown posts WM_CLOSE to the window titled by
 * AppConfig_Const.BelsatixWidnowName, waits up to CloseTimeoutMs and kills whatever is still
 * running.
 */
using belsaTixWPF_Installer;
using belsaTixWPF_Installer.Models;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using WixToolset.BootstrapperApplicationApi;

namespace belsaTixWPF_Installer.Helpers
{
    public static class H_Install
    {

        /// <summary>
        /// Standard Win32 message that asks a window to close as if the user had closed it.
        /// </summary>
        private const int WM_CLOSE = 0x0010;

        /// <summary>
        /// How long the app gets to close on request before it is killed.
        /// </summary>
        private const int CloseTimeoutMs = 10000;

        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName); // Нашли хэндл окна приложения

        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern IntPtr PostMessage(IntPtr hWnd, UInt32 Msg, IntPtr wParam, IntPtr lParam); // Закрыли

        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount); // Получаем правильное название класса

        public static bool CheckBelsaTixInstalled()
        {
            // A missing key gives null and so false; when the key exists, any non-null "installed"
            // value counts, whatever its type or content.
            using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE\\BelsaTix"))
            {
                if (key is not null)
                {
                    object value = key.GetValue("installed");

                    return value is not null;
                }
                else
                {
                    return false;
                }
            }
        }
        public static void StartBelsaTix(string InstallFolderPath, Model _model)
        {
            string? AppPath = InstallFolderPath;

            _model.Log.Write($"AppPath is ({AppPath})", false, LogLevel.Verbose);

            try
            {
                // The folder serves as both the exe location and the working directory; a missing
                // exe makes Process.Start throw, and that error is only logged.
                Process.Start(new ProcessStartInfo()
                {
                    FileName = $"{AppPath}\\Belsatix.exe",
                    UseShellExecute = true,
                    WorkingDirectory = AppPath,
                    CreateNoWindow = true
                });
            }
            catch (Exception ex)
            {
                _model.Log.Write(ex.Message, false, LogLevel.Verbose);
            }
        }
        public static void KillBelsaTix()
        {
            IntPtr hWnd;
            // ProcessName carries no .exe extension and the comparison ignores case, so
            // Belsatix.exe and BELSATIX.exe both match.
            Process[] belsaTixProcess = Process.GetProcesses().Where(p => p.ProcessName.Equals("belsaTix", StringComparison.OrdinalIgnoreCase)).ToArray();
            Process currentProcess = Process.GetCurrentProcess();
            foreach (Process proc in belsaTixProcess)
            {
                if(proc.Id != currentProcess.Id)
                {
                    // The window is found by title alone, not from proc. A zero handle means no
                    // such window exists, and then the process is neither closed nor killed.
                    hWnd = FindWindow(null, AppConfig_Const.BelsatixWidnowName);
                    if (hWnd != 0)
                    {
                        // WM_CLOSE is posted, not sent, so only the wait below makes this call
                        // block. A process that has not exited when the wait ends is killed.
                        IntPtr ret = PostMessage(hWnd, WM_CLOSE, new IntPtr(0), new IntPtr(0));
                        if(!proc.HasExited) 
                        {
                            // WaitForExit returns false after 10000 ms if the process is still
                            // alive, and only then is it killed.
                            if (!proc.WaitForExit(CloseTimeoutMs)) proc.Kill();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True if any process named belsaTix exists other than the current one.
        /// </summary>
        public static bool CheckIfBelsaTixOpened()
        {
            Process[] belsaTixProcess = Process.GetProcesses().Where(p => p.ProcessName.Equals("belsaTix", StringComparison.OrdinalIgnoreCase)).ToArray();
            Process currentProcess = Process.GetCurrentProcess();
            foreach (Process proc in belsaTixProcess)
            {
                if (proc.Id != currentProcess.Id)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
