/*
 * Static store for operating system, hardware, program and network readings. Most members are
 * plain properties with no checks. Disk_Percent is derived from Disks on every read, and DebugData
 * dumps every public property by reflection for diagnostics.
 */
using Microsoft.Extensions.Logging;

using EVRINO.Belsatix.App.Main.Helpers.Extensions;
using EVRINO.BelsaTix.Infos.OsParams;
using EVRINO.BelsaTix.Infos.OsParams.Definitions;

namespace EVRINO.Belsatix.App.Main.Common
{
    public static class AppDatas_Os
    {
        private static readonly ILogger _log = AppLog.CreateLogger(typeof(AppDatas_Os));

        /// <summary>
        /// Same dump format as AppConfigWPF.DebugData, over this class's public properties; the
        /// private logger is a field and is not listed. It reads Disk_Percent, so a missing disk
        /// list logs a warning each time the dump is built.
        /// </summary>
        public static string DebugData
        {
            get
            {
                var r = new System.Text.StringBuilder();
                var now = System.DateTime.Now;
                r.AppendLine($"Дата формирования: {now.ToShortDateString()} {now.ToLongTimeString()},{now.Millisecond} ");
                r.AppendLine("");
                var ttype = typeof(AppDatas_Os); foreach (var propertyInfo in ttype.GetProperties()) //данные из меток
                {
                    // исключаем само свойство
                    if (propertyInfo.Name == nameof(DebugData)) continue;

                    var valueData = propertyInfo.GetValue(null);
                    r.AppendLine($"{ttype.Name}.{propertyInfo.Name}={valueData}");
                }

                return r.ToString();
            }
        }
        public static string? Cpu_Name { get; set; }
        /// <summary>
        /// Created with a limit of 10, the same limit used for Ram_Loads.
        /// </summary>
        public static LimitedQueue<byte> Cpu_Loads { get; set; } = new LimitedQueue<byte>(10);
        public static Byte Cpu_Load { get; set; }
        public static decimal Cpu_Temp { get; set; }
        public static decimal Ram_Size { get; set; }
        public static LimitedQueue<byte> Ram_Loads { get; set; } = new LimitedQueue<byte>(10);
        public static Byte Ram_Load { get; set; }
        public static List<CDiskInfo>? Disks { get; set; }= null; 
        public static Byte Disk_Load { get; set; }
        /// <summary>
        /// Returns the used share of the OS disk in percent: 100 minus its free percentage, clamped
        /// to 0..100. Example: 35 free gives 65; a free value of 120 would give -20 and be clamped
        /// to 0.
        /// </summary>
        public static byte Disk_Percent
        {
            get
            {
                // A null or empty list also returns 0, with a warning logged, so a result of 0
                // cannot be told apart from missing data.
                if(Disks == null || Disks.Count == 0) {
                    _log.LogWarning("нет дисков в списке");
                    return 0;
                }

                // Takes the first disk flagged as the OS disk; other disks do not affect the
                // result.
                var sysDisk = Disks.Where(p => p.IsOsDisk == true).FirstOrDefault();
                if (sysDisk != null)
                {
                    var percentFree_Os = 100 - sysDisk.Size_Free_Persent;
                    if (percentFree_Os > 100) percentFree_Os = 100;
                    if (percentFree_Os < 0) percentFree_Os = 0;

                    return (byte)percentFree_Os;
                }
                else
                {
                    // When no disk is flagged as the OS disk, the result is also 0 with a warning.
                    _log.LogWarning("не удалось найти системный диск");
                    return 0;
                }


           }
        }

        public static string? Video_Name { get; set; } 


        public static string? Os_Name { get; set; } 
        public static string? Os_Bit { get; set; } 


        public static List<CProgramm>? List_Programms { get; set; } 

        public static List<CProgramm>? List_Programms_Rarely { get; set; } 
        public static List<CProgramm_Autorun>? List_Programm_Autoruns { get; set; } 


        public static List<CProgramm_Service>? List_Programms_Services { get; set; }


        
        public static List<CProgramm_Process>? List_Programms_Processes { get; set; } 

        public static List<CProgramm_Process>? List_Programms_Processes_CurrentUser { get; set; } 




        public static CNetInfo_Details? NetInfo_Details { get; set; }
        public static List<CNetInfo_Processes>? NetInfo_List_Processes { get; set; }

        public static List<CNetInfo_Processes>? NetInfo_List_Processes_Summs { get; set; }
        public static List<CNetInfo_Wifi_SSID>? NetInfo_List_Wifi { get; set; }




    }
}
