using System.ComponentModel;
using System.Runtime.InteropServices;
using System.ServiceProcess;

namespace EVRINO.BelsaTix.Infos.Corrections.Helpers
{
    /// <summary>
    /// ServiceController can start and stop a service but not change its start type, so this
    /// goes through the service control manager (advapi32).
    /// </summary>
    public static class H_WinService
    {
        private const uint SERVICE_NO_CHANGE = 0xFFFFFFFF;

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool ChangeServiceConfig(SafeHandle hService, uint nServiceType, uint nStartType, uint nErrorControl,
            string? lpBinaryPathName, string? lpLoadOrderGroup, IntPtr lpdwTagId, string? lpDependencies,
            string? lpServiceStartName, string? lpPassword, string? lpDisplayName);

        /// <summary>
        /// ServiceStartMode values are the SERVICE_*_START codes the manager takes. Throws
        /// Win32Exception when the change is refused (no admin rights, unknown service).
        /// </summary>
        public static void ChangeStartMode(ServiceController Service, ServiceStartMode StartMode)
        {
            using SafeHandle handle = Service.ServiceHandle;
            if (!ChangeServiceConfig(handle, SERVICE_NO_CHANGE, (uint)StartMode, SERVICE_NO_CHANGE, null, null, IntPtr.Zero, null, null, null, null))
                throw new Win32Exception(Marshal.GetLastWin32Error());
        }
    }
}
