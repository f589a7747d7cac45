using System.Runtime.InteropServices;
using Microsoft.Extensions.Logging;
using EVRINO.Belsatix.Common;
using EVRINO.BelsaTix.Infos.OsParams.Common;
using EVRINO.BelsaTix.Infos.OsParams.Helpers;

namespace EVRINO.BelsaTix.Infos.OsParams
{
    /// <summary>
    /// Оперативная память: объем (WMI Win32_PhysicalMemory), загрузка (GlobalMemoryStatusEx).
    /// </summary>
    public class Sysinfo_Ram
    {
        private static readonly ILogger _log = AppLog.CreateLogger(typeof(Sysinfo_Ram));

        /// <summary>
        /// Installed memory in GB, rounded to two places (sum of the memory modules).
        /// </summary>
        public static decimal Get_RAM_Capacity_GB()
        {
            var bytes = H_Wmi.GetValues("SELECT Capacity FROM Win32_PhysicalMemory", "Capacity").Sum(decimal.Parse);
            return Math.Round(bytes / Consts_OsParams.Gb_Bytes_Size, 2);
        }

        /// <summary>
        /// Memory in use, percent. A failed read is logged and gives 0.
        /// </summary>
        public byte Get_Ram_Load()
        {
            var status = new MEMORYSTATUSEX { dwLength = (uint)Marshal.SizeOf<MEMORYSTATUSEX>() };
            if (GlobalMemoryStatusEx(ref status))
            {
                return (byte)status.dwMemoryLoad;
            }
            _log.LogError("Не удалось получить загрузку памяти ~ код {Code}", Marshal.GetLastWin32Error());
            return 0;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct MEMORYSTATUSEX
        {
            public uint dwLength;
            public uint dwMemoryLoad;
            public ulong ullTotalPhys;
            public ulong ullAvailPhys;
            public ulong ullTotalPageFile;
            public ulong ullAvailPageFile;
            public ulong ullTotalVirtual;
            public ulong ullAvailVirtual;
            public ulong ullAvailExtendedVirtual;
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GlobalMemoryStatusEx(ref MEMORYSTATUSEX lpBuffer);
    }
}
