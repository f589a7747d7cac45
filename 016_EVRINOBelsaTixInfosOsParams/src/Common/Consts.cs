/*
 * Shared static values: gigabyte sizes in kilobytes and bytes for unit conversion, process names
 * left out of network analysis, and static tables of I/O performance counters.
 */
using System.Diagnostics;

namespace EVRINO.BelsaTix.Infos.OsParams.Common
{
    /// <summary>
    /// Sizes are binary: 1048576 = 1024 × 1024 kilobytes and 1073741824 = 1024³ bytes per gigabyte.
    /// </summary>
    public static class Consts_OsParams
    {
        // Один Гб памяти в Килобайтах
        public static readonly decimal Gb_Kilobytes_Size = 1048576;

        // Один Гб памяти в Байтах
        public static readonly decimal Gb_Bytes_Size = 1073741824;


        // Исключенные процессы из аналаза (как бесполезные)
        public static readonly string[] NetInfo_ExcludedProcesses = new string[]
        {
            "MsMpEng"
          , "TSVNCache"
        };

    }


    public static class Dictionaries
    {
        /// <summary>
        /// Each dictionary lives for the whole process and is shared by every caller; the keys are
        /// chosen by whoever fills it.
        /// </summary>
        public static Dictionary<string, PerformanceCounter> Dict_Counter_IO_Read { get; set; } = new Dictionary<string, PerformanceCounter>();
        public static Dictionary<string, PerformanceCounter> Dict_Counter_IO_Write { get; set; } = new Dictionary<string, PerformanceCounter>();
        public static Dictionary<string, PerformanceCounter> Dict_Counter_IO_Total { get; set; } = new Dictionary<string, PerformanceCounter>();
    }

}
