/*
 * Checks for a Task Scheduler task and deletes it by running the SCHTASKS command-line tool.
 * Prepare calls TaskExistance first and removes the task only when the query output mentions its
 * name.
 */
using System.Diagnostics;

namespace EVRINO.Belsatix.Business_Deinstaller.Helpers
{
    public static class H_Scheduler
    {
        public static bool RemoveBelsatixSchedulerTask(string TaskName)
        {
            try
            {
                ProcessStartInfo CmdStartInfo = new ProcessStartInfo("SCHTASKS");
                CmdStartInfo.Verb = "runas";
                CmdStartInfo.UseShellExecute = true;
                CmdStartInfo.CreateNoWindow = true;
                // /F deletes without asking for confirmation; the quotes keep a name with spaces
                // as a single argument.
                CmdStartInfo.Arguments = $@"/DELETE /TN ""{TaskName}"" /F";
                CmdStartInfo.WindowStyle = ProcessWindowStyle.Hidden;

                using (Process? StartProcess = Process.Start(CmdStartInfo))
                {

                    // True as soon as SCHTASKS has started; the method neither waits for it to
                    // finish nor reads its exit code.
                    return StartProcess != null;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// UseShellExecute must be false for standard output to be redirected, and the name check
        /// below needs that output.
        /// </summary>
        public static bool TaskExistance(string Taskname)
        {
            using Process? process = Process.Start(new ProcessStartInfo("SCHTASKS")
            {
                Verb = "runas",
                UseShellExecute = false,
                CreateNoWindow = true,
                Arguments = $"/query /TN {Taskname}",
                WindowStyle = ProcessWindowStyle.Hidden,
                RedirectStandardOutput = true
            });

            if (process != null)
            {
                using StreamReader reader = process.StandardOutput;
                // The result depends only on whether the name appears anywhere in the query
                // output; the exit code is not checked.
                return reader.ReadToEnd().Contains(Taskname);
            }

            return false;
        }
    }
}
