/*
 * Manages a Task Scheduler entry that starts Belsatix at system startup by running schtasks.exe
 * with create, delete or query arguments. The task name and exe path go through StripQuotes before
 * being placed inside quoted arguments. Create and remove ask for elevation and report only
 * whether schtasks was started, not its outcome. The query runs without elevation and reads the
 * output of schtasks.
 */
using belsaTixWPF_Installer.Models;
using System.Diagnostics;
using System.IO;
using System.Security.Principal;

namespace belsaTixWPF_Installer.Helpers
{
    public static class H_Scheduler
    {

        /// <summary>
        /// Add Belsatix to scheduler
        /// </summary>
        /// <param name="InstallFolderPath"></param>
        /// <param name="TaskName"></param>
        /// <returns></returns>
        public static bool CreateBelsatixSchedulerTask(string InstallFolderPath, string TaskName)
        {
            try
            {
                string exeFile = Path.Combine(InstallFolderPath, AppConfig_Const.BelsatixExeName);
                // With TaskName BelsaTix_Startup and exe C:\My Apps\Belsatix.exe the arguments are
                // /CREATE /SC ONSTART /TN "BelsaTix_Startup" /TR "\"C:\My Apps\Belsatix.exe\"" /RL
                // HIGHEST. The inner escaped quotes keep a path with spaces as one command, and
                // /RL HIGHEST runs the task with the highest available rights.
                var procStartInfo = new ProcessStartInfo("SCHTASKS")
                {
                    Verb = "runas",
                    UseShellExecute = true,
                    CreateNoWindow = true,
                    Arguments = $"/CREATE /SC ONSTART /TN \"{StripQuotes(TaskName)}\" /TR \"\\\"{StripQuotes(exeFile)}\\\"\" /RL HIGHEST",
                    WindowStyle = ProcessWindowStyle.Hidden
                };
                // The process is disposed without waiting for it to exit, so true means only that
                // schtasks was launched.
                using (Process p = Process.Start(procStartInfo))
                {
                    return p is not null;
                }
            }
            catch (Exception)
            {
                // Any exception from Process.Start, such as a declined elevation prompt, ends as
                // false.
                return false;
            }
        }

        /// <summary>
        /// Remove Belsatix from scheduler
        /// </summary>
        /// <param name="TaskName"></param>
        /// <returns></returns>
        public static bool RemoveBelsatixSchedulerTask(string TaskName)
        {
            try
            {
                // /F deletes the task without asking for confirmation, which matters because the
                // window is hidden.
                var procStartInfo = new ProcessStartInfo("SCHTASKS")
                {
                    Verb = "runas",
                    UseShellExecute = true,
                    CreateNoWindow = true,
                    Arguments = "/DELETE /TN \"" + StripQuotes(TaskName) + "\" /F",
                    WindowStyle = ProcessWindowStyle.Hidden
                };
                using (Process p = Process.Start(procStartInfo))
                {
                    return p is not null;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// method determines if there is a task
        /// </summary>
        /// <param name="Taskname"></param>
        /// <returns>False if the query is run on non admin user</returns>
        public static bool TaskExistance(string Taskname)
        {

            // With UseShellExecute false the runas verb has no effect, so the query runs with the
            // caller's rights; this setting is also what allows stdout to be redirected.
            var procStartInfo = new ProcessStartInfo("SCHTASKS")
            {
                Verb = "runas",
                UseShellExecute = false,
                CreateNoWindow = true,
                Arguments = "/query /TN \"" + StripQuotes(Taskname) + "\"",
                WindowStyle = ProcessWindowStyle.Hidden,
                RedirectStandardOutput = true
            };
            using (Process p = Process.Start(procStartInfo))
            {

                if (p is not null)
                {
                    using (StreamReader reader = p.StandardOutput)
                    {
                        string s = reader.ReadToEnd();
                        // ReadToEnd blocks until schtasks closes its output; the check is a
                        // substring match on the unstripped name.
                        return s.Contains(Taskname);
                    }
                }
                else
                {
                    return false;
                }
            }

        }

        /// <summary>
        /// Removes quotes so that a value cannot break out of its quoted command-line argument
        /// </summary>
        private static string StripQuotes(string value) => value?.Replace("\"", string.Empty);
    }
}
