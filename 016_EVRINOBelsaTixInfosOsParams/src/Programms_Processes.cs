using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;
using Microsoft.Extensions.Logging;
using EVRINO.Belsatix.Common;
using EVRINO.BelsaTix.Infos.OsParams.Definitions;

namespace EVRINO.BelsaTix.Infos.OsParams
{
    /// <summary>
    /// Запущенные процессы: память, ЦП, обмен с диском, владелец.
    /// </summary>
    public static class Programms_Processes
    {
        private static readonly ILogger _log = AppLog.CreateLogger(typeof(Programms_Processes));

        // Processor time seen at the previous call, per PID, for the CPU percent.
        private static readonly Dictionary<int, (TimeSpan Cpu, DateTime At)> _cpu_prevous = new();
        private static readonly object _lock = new();

        /// <summary>
        /// Every process. Ram is the working set in MB, RamPercent its share of physical memory,
        /// Cpu_Percent the share of all processors since the previous call (0 the first time a
        /// process is seen), DriveMB the bytes read and written since the process started, in MB.
        /// FileName, Description and OwnerUser ("DOMAIN\user") stay "" where Windows refuses them.
        /// </summary>
        public static List<CProgramm_Process> GetList()
        {
            var list = new List<CProgramm_Process>();
            var totalRam = (decimal)GC.GetGCMemoryInfo().TotalAvailableMemoryBytes;
            var now = DateTime.UtcNow;
            var seen = new HashSet<int>();

            foreach (var proc in Process.GetProcesses())
            {
                using (proc)
                {
                    try
                    {
                        var item = new CProgramm_Process
                        {
                            ID = proc.Id,
                            Name = proc.ProcessName,
                            FileName = "",
                            Description = "",
                            OwnerUser = "",
                            Ram = (decimal)proc.WorkingSet64 / 1048576,
                            RamPercent = totalRam > 0 ? proc.WorkingSet64 / totalRam * 100 : 0,
                            Cpu_Percent = GetCpuPercent(proc, now)
                        };
                        seen.Add(proc.Id);
                        ReadFromHandle(item);
                        if (item.FileName != "")
                            item.Description = FileVersionInfo.GetVersionInfo(item.FileName).FileDescription ?? "";
                        list.Add(item);
                    }
                    catch (Exception ex)
                    {
                        // The process may have ended while it was read.
                        _log.LogTrace(ex, "Процесс пропущен ~ {Id}", proc.Id);
                    }
                }
            }

            lock (_lock)
            {
                foreach (var pid in _cpu_prevous.Keys.Where(k => !seen.Contains(k)).ToList())
                    _cpu_prevous.Remove(pid);
            }

            return list;
        }

        /// <summary>
        /// The processes whose owner is the user this program runs as.
        /// </summary>
        public static List<CProgramm_Process> GetList_CurrentUser()
        {
            var user = $@"{Environment.UserDomainName}\{Environment.UserName}";
            return GetList().Where(p => string.Equals(p.OwnerUser, user, StringComparison.OrdinalIgnoreCase)).ToList();
        }

        private static decimal GetCpuPercent(Process proc, DateTime now)
        {
            TimeSpan cpu;
            try { cpu = proc.TotalProcessorTime; }
            catch (Exception) { return 0; } // Windows refuses the times of a few system processes.
            lock (_lock)
            {
                decimal percent = 0;
                if (_cpu_prevous.TryGetValue(proc.Id, out var prev) && now > prev.At && cpu >= prev.Cpu)
                {
                    percent = (decimal)((cpu - prev.Cpu).TotalMilliseconds / (now - prev.At).TotalMilliseconds / Environment.ProcessorCount * 100);
                }
                _cpu_prevous[proc.Id] = (cpu, now);
                return Math.Min(percent, 100);
            }
        }

        /// <summary>
        /// Image path, disk IO and owner through one limited-query handle of the process.
        /// </summary>
        private static void ReadFromHandle(CProgramm_Process item)
        {
            try
            {
                var handle = OpenProcess(PROCESS_QUERY_LIMITED_INFORMATION, false, item.ID);
                if (handle == IntPtr.Zero) return;
                try
                {
                    var sb = new StringBuilder(1024);
                    int size = sb.Capacity;
                    if (QueryFullProcessImageName(handle, 0, sb, ref size))
                        item.FileName = sb.ToString();

                    if (GetProcessIoCounters(handle, out var io))
                        item.DriveMB = (decimal)(io.ReadTransferCount + io.WriteTransferCount) / 1048576;

                    if (OpenProcessToken(handle, TOKEN_QUERY, out var token))
                    {
                        try
                        {
                            using var identity = new WindowsIdentity(token);
                            item.OwnerUser = identity.Name;
                        }
                        finally { CloseHandle(token); }
                    }
                }
                finally { CloseHandle(handle); }
            }
            catch (Exception ex)
            {
                _log.LogTrace(ex, "Нет доступа к процессу ~ {Id}", item.ID);
            }
        }

        private const uint PROCESS_QUERY_LIMITED_INFORMATION = 0x1000;
        private const uint TOKEN_QUERY = 0x0008;

        [StructLayout(LayoutKind.Sequential)]
        private struct IO_COUNTERS
        {
            public ulong ReadOperationCount;
            public ulong WriteOperationCount;
            public ulong OtherOperationCount;
            public ulong ReadTransferCount;
            public ulong WriteTransferCount;
            public ulong OtherTransferCount;
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern IntPtr OpenProcess(uint dwDesiredAccess, bool bInheritHandle, int dwProcessId);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr hObject);

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "QueryFullProcessImageNameW")]
        private static extern bool QueryFullProcessImageName(IntPtr hProcess, uint dwFlags, StringBuilder lpExeName, ref int lpdwSize);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool GetProcessIoCounters(IntPtr hProcess, out IO_COUNTERS lpIoCounters);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool OpenProcessToken(IntPtr ProcessHandle, uint DesiredAccess, out IntPtr TokenHandle);
    }
}
