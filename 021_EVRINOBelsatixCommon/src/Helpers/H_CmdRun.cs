using System.Diagnostics;
using System.Text;
using Microsoft.Extensions.Logging;

namespace EVRINO.Belsatix.Common.Helpers
{
    public static class H_CmdRun
    {
        private static readonly ILogger _log = AppLog.CreateLogger(typeof(H_CmdRun));

        /// <summary>
        /// Runs a program and returns what it printed, read in the console code page 866. Run as
        /// administrator, it goes through the shell (which asks for elevation), and its output can't
        /// be read: the result is then empty. Flag_WinFormSend is taken for the callers' form; no
        /// caller sets it.
        /// </summary>
        public static string Start_OutGet_866(string Path, string Args, bool Flag_Admin, bool Flag_Hide, bool Flag_WinFormSend)
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            var info = new ProcessStartInfo(Path, Args)
            {
                UseShellExecute = Flag_Admin,
                CreateNoWindow = Flag_Hide,
                WindowStyle = Flag_Hide ? ProcessWindowStyle.Hidden : ProcessWindowStyle.Normal,
            };
            if (Flag_Admin)
                info.Verb = "runas";
            else
            {
                info.RedirectStandardOutput = true;
                info.StandardOutputEncoding = Encoding.GetEncoding(866);
            }

            try
            {
                using var process = Process.Start(info);
                if (process == null) return string.Empty;
                string output = Flag_Admin ? string.Empty : process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
            catch (Exception ex)
            {
                _log.LogError(ex, $"Не удалось запустить {Path}");
                return string.Empty;
            }
        }
    }
}
