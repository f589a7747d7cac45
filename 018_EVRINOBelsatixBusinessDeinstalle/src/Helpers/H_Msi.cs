/*
 * Runs a silent Windows Installer uninstall for one product code and blocks until msiexec exits.
 */
using System.Diagnostics;

namespace EVRINO.Belsatix.Business_Deinstaller.Helpers
{
    public static class H_Msi
    {
        public static bool DeleteMsi(string ProductCode)
        {
            // Only a string that parses as a GUID reaches the command line; an empty code from
            // GetMsiProducts stops here with false.
            if (!Guid.TryParse(ProductCode, out _))
                return false;
            try
            {
                ProcessStartInfo CmdStartInfo = new ProcessStartInfo("msiexec");
                CmdStartInfo.Verb = "runas";
                CmdStartInfo.UseShellExecute = true;
                CmdStartInfo.CreateNoWindow = true;
                // Doubled braces in the interpolated string give literal braces, producing /qn /x
                // {code}: no UI, remove the product.
                CmdStartInfo.Arguments = $"/qn /x {{{ProductCode}}}";
                CmdStartInfo.WindowStyle = ProcessWindowStyle.Hidden;

                using (Process? StartProcess = Process.Start(CmdStartInfo))
                {
                    StartProcess?.WaitForExit();
                    
                    // True means only that msiexec ran to the end; its exit code is not read.
                    return true;
                }
            }
            catch
            {
                return false;
            }

        }

        
    }
}
