using System.Diagnostics;
using Microsoft.Extensions.Logging;
using EVRINO.Belsatix.Common;
using EVRINO.BelsaTix.Infos.OsParams.Helpers;

namespace EVRINO.BelsaTix.Infos.OsParams
{
    /// <summary>
    /// Процессор: имя и ядра (WMI Win32_Processor), загрузка (счетчик производительности).
    /// </summary>
    public class Sysinfo_Cpu
    {
        private static readonly ILogger _log = AppLog.CreateLogger(typeof(Sysinfo_Cpu));

        private PerformanceCounter? _counter;

        /// <summary>
        /// Name of the first processor, or null when WMI gives none.
        /// </summary>
        public static string? Get_CPU_Name()
        {
            return H_Wmi.GetValues("SELECT Name FROM Win32_Processor", "Name").FirstOrDefault();
        }

        /// <summary>
        /// Physical cores over all processors.
        /// </summary>
        public static int Get_CPU_Cores()
        {
            return H_Wmi.GetValues("SELECT NumberOfCores FROM Win32_Processor", "NumberOfCores").Sum(int.Parse);
        }

        /// <summary>
        /// Total processor load in percent since the previous call on this instance; the first
        /// call gives 0. A failed read is logged and gives 0.
        /// </summary>
        public byte Get_Cpu_Load()
        {
            try
            {
                _counter ??= new PerformanceCounter("Processor", "% Processor Time", "_Total");
                return (byte)Math.Clamp(Math.Round(_counter.NextValue()), 0, 100);
            }
            catch (Exception ex)
            {
                _log.LogError(ex, "Не удалось получить загрузку процессора");
                return 0;
            }
        }
    }
}
