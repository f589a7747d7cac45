using System.Diagnostics;
using System.Runtime.InteropServices;
using EVRINO.Belsatix.Business_Deinstaller.Common;

namespace EVRINO.Belsatix.Business_Deinstaller.Helpers
{
    /// <summary>
    /// Closes the app through its main window and stops its kernel driver service.
    /// </summary>
    public class H_Processes
    {
        const int WM_CLOSE = 0x10;
        /// <summary>How long the app gets to close on request before it is killed</summary>
        const int CloseTimeoutMs = 10000;




        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern IntPtr PostMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);


        /// <summary>
        /// Проверка, активен ли в данный момент процесс belsaTix или только текущий (деинсталлер)
        /// </summary>
        public static bool CheckIfBelsaTixOpened()
        {
            // ProcessName has no ".exe" extension, so the uninstaller is excluded only when its
            // own process has the same name.
            Process[] belsatixProceses = Process.GetProcesses().Where(p => p.ProcessName.Equals("belsaTix", StringComparison.OrdinalIgnoreCase)).ToArray();
            Process CurrentProcess = Process.GetCurrentProcess();
            foreach(Process belsatixProcess in belsatixProceses)
            {
                if (belsatixProcess.Id != CurrentProcess.Id)
                    return true;
               
            }
            return false;
        }

        /// <summary>
        /// Метод для прекращения деятельности процесса
        /// </summary>
        public static void KillBelsaTix()
        {
            // Each matching process waits on the window titled "belsaTix". If no such window
            // exists, the process is left running and nothing waits.
            foreach(Process belsatixProcess in Process.GetProcesses().Where(p => p.ProcessName.Equals("belsaTix", StringComparison.OrdinalIgnoreCase)).ToArray())
            {
                IntPtr wHandle = FindWindow(null, "belsaTix");
                if (wHandle != 0)
                {
                    PostMessage(wHandle, WM_CLOSE, new IntPtr(0), new IntPtr(0));
                    if (!belsatixProcess.HasExited && !belsatixProcess.WaitForExit(CloseTimeoutMs))
                        belsatixProcess.Kill();
                }
            }
        }

        /// <summary>
        /// Метод для остановки драйвера belsaTix
        /// </summary>
        public static bool StopDriver()
        {
            try
            {
                ProcessStartInfo CmdStartInfo = new ProcessStartInfo("sc");
                CmdStartInfo.Verb = "runas";
                CmdStartInfo.UseShellExecute = true;
                CmdStartInfo.CreateNoWindow = true;
                CmdStartInfo.Arguments = $"stop {AppConsts.DriverName}";
                CmdStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                using (Process? StartProcess = Process.Start(CmdStartInfo))
                {
                    if (StartProcess == null) return false;
                    StartProcess.WaitForExit();
                    // sc exit codes 1062 (service not started) and 1060 (service does not exist)
                    // mean nothing was stopped. Any other code, including other failures, counts
                    // as stopped.
                    return !(StartProcess.ExitCode == 1062 || StartProcess.ExitCode == 1060);
                }
            }
            catch
            {
                return false;
            }
        }

    }
}
