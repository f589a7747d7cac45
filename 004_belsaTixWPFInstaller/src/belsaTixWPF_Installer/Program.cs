/*
 * Runs the bootstrapper application on an STA thread and returns its exit code; any exception
 * instead returns its HResult passed through Helper_Error.HResultToWin32.
 */
using belsaTixWPF_Installer.Models;
using belsaTixWPF_Installer.Models.State;
using WixToolset.BootstrapperApplicationApi;

namespace belsaTixWPF_Installer;

public class Program
{
    [STAThread]
    private static int Main()
    {
        try
        {
            var _bootstrapper = new BootstrapperApp();
            _bootstrapper.InitializeComponent();
            ManagedBootstrapperApplication.Run(_bootstrapper);
            return _bootstrapper.ExitCode;
        }
        catch (Exception e)
        {
            return Helper_Error.HResultToWin32(e.HResult);
        }
    }
}
