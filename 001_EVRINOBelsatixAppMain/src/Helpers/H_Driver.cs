/*
 * Stops the service R0Belsatix by running sc elevated and hidden, then waits for sc to exit.
 */
using System.Diagnostics;
using System.ServiceProcess;

namespace EVRINO.Belsatix.App.Main.Helpers;

public class H_Driver
{
	public static bool StopDriver()
	{
		try
		{
			ProcessStartInfo startInfo = new ProcessStartInfo("sc") { Verb = "runas", UseShellExecute = true, CreateNoWindow = true, Arguments = "stop R0Belsatix", WindowStyle = ProcessWindowStyle.Hidden };
			using (Process? process = Process.Start(startInfo))
			{
				if (process == null)
				{
					return false;
				}

				process.WaitForExit();
				// Only exit codes 1062 and 1060 count as failure. Zero and every other code return
				// true.
				return process.ExitCode != 1062 && process.ExitCode != 1060;
			}
		}
		catch
		{
			return false;
		}
	}
}
