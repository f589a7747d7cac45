using System.Diagnostics;
using Microsoft.Extensions.Logging;
using EVRINO.Belsatix.Common;

namespace EVRINO.BelsaTix.Infos.Corrections
{
    /// <summary>
    /// Removes installed programs through the uninstall command they registered.
    /// </summary>
    public static class Corr_Programms
    {
        private static readonly ILogger _log = AppLog.CreateLogger(typeof(Corr_Programms));

        /// <summary>
        /// Runs the program's UninstallString as administrator and waits for it. True when the
        /// uninstaller ended with code 0; a refused elevation, a missing command or a failing
        /// uninstaller gives false.
        /// </summary>
        public static bool UnustallProgramm(string ProgramName, string UninstallString)
        {
            if (string.IsNullOrWhiteSpace(UninstallString))
            {
                _log.LogError("Нет команды удаления программы. ~ ProgramName='{ProgramName}'", ProgramName);
                return false;
            }
            (string file, string args) = SplitCommand(UninstallString.Trim());
            try
            {
                using var process = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = true, Verb = "runas" });
                if (process == null) return false;
                process.WaitForExit();
                if (process.ExitCode == 0) return true;
                _log.LogError("Удаление программы завершилось с кодом {ExitCode}. ~ ProgramName='{ProgramName}'", process.ExitCode, ProgramName);
                return false;
            }
            catch (Exception ex)
            {
                _log.LogError(ex, "Не удалось удалить программу. ~ ProgramName='{ProgramName}' UninstallString='{UninstallString}'", ProgramName, UninstallString);
                return false;
            }
        }

        /// <summary>
        /// The command is either a quoted path followed by arguments, or an unquoted path that
        /// ends at ".exe" (it may contain spaces), or a program name and its arguments.
        /// </summary>
        private static (string file, string args) SplitCommand(string command)
        {
            if (command.StartsWith('"'))
            {
                int end = command.IndexOf('"', 1);
                if (end > 0) return (command[1..end], command[(end + 1)..].Trim());
            }
            int exe = command.IndexOf(".exe", StringComparison.OrdinalIgnoreCase);
            if (exe > 0) return (command[..(exe + 4)], command[(exe + 4)..].Trim());
            int space = command.IndexOf(' ');
            return space > 0 ? (command[..space], command[(space + 1)..].Trim()) : (command, "");
        }
    }
}
