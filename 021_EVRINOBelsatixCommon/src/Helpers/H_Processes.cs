using System.Diagnostics;
using Microsoft.Extensions.Logging;

namespace EVRINO.Belsatix.Common.Helpers
{
    /// <summary>
    /// Ends processes. The _CloseFirst forms ask the main window to close and wait a little, so the
    /// program can save its data, and kill only what is still running.
    /// </summary>
    public static class H_Processes
    {
        private static readonly ILogger _log = AppLog.CreateLogger(typeof(H_Processes));
        private const int CloseWaitMs = 3000;

        /// <summary>
        /// True when no process of that name is left running.
        /// </summary>
        public static bool KillProcessesByName_CloseFirst(string ProcessName) => End(Process.GetProcessesByName(ProcessName), true);

        public static bool KillProcessesByName(string ProcessName) => End(Process.GetProcessesByName(ProcessName), false);

        /// <summary>
        /// True when the process is gone (or was not running).
        /// </summary>
        public static bool KillProcessesByID_CloseFirst(int ProcessID) => End(GetById(ProcessID), true);

        public static bool KillProcessesByID(int ProcessID) => End(GetById(ProcessID), false);

        private static Process[] GetById(int ProcessID)
        {
            try { return [Process.GetProcessById(ProcessID)]; }
            catch (ArgumentException) { return []; }
        }

        private static bool End(Process[] processes, bool closeFirst)
        {
            bool allEnded = true;
            foreach (var process in processes)
            {
                using (process)
                {
                    try
                    {
                        if (closeFirst && process.CloseMainWindow() && process.WaitForExit(CloseWaitMs))
                            continue;
                        if (!process.HasExited)
                        {
                            process.Kill(true);
                            process.WaitForExit(CloseWaitMs);
                        }
                        allEnded &= process.HasExited;
                    }
                    catch (Exception ex)
                    {
                        _log.LogWarning(ex, $"Не удалось завершить процесс {process.Id}");
                        allEnded = false;
                    }
                }
            }
            return allEnded;
        }
    }
}
