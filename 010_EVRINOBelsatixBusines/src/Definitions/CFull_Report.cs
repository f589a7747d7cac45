/*
 * Gathers into one object everything the client reports at a moment: account and subscription
 * state, devices, notifications and chats, hardware and software inventory, network usage, startup
 * flags, diagnostic and correction data, and stored local reports. Every member is a nullable
 * property with no logic, so a part that is not filled stays null, except Status_FlagAi, which
 * starts as false.
 */
using EVRINO.BelsaTix.Infos.OsParams.Definitions;
using EVRINO.Belsatix.Busines.Definitions.Corrections;

namespace EVRINO.Belsatix.Busines.Definitions
{
    public class CFull_Report
    {
        //Client
        public int? ClientID { get; set; }
        public string? Client_Guid { get; set; }
        public string? Version { get; set; }
        public int? DeviceID_ID { get; set; }
        public string? DeviceID { get; set; }
        public bool? IsLogined { get; set; }
        public bool? Status_FlagVpn { get; set; }
        /// <summary>
        /// Unlike the other nullable flags this one starts as false rather than null, so a report
        /// where it is never set still reads false.
        /// </summary>
        public bool? Status_FlagAi { get; set; } = false;
        public DateTime? Status_DateLast_Subscriptions { get; set; }
        public DateTime? Status_DateLast_Notifications { get; set; }
        public DateTime? Status_DateLast_Chat { get; set; }
        public DateTime? Status_DateLast_Servers_Update { get; set; }
        public DateTime? Status_DateLast_Devices_Update { get; set; }
        public bool? InetAviable { get; set; }
        public bool? VlessEnabled { get; set; }
        public int? ConnectedVpnServerID { get; set; }
        public CClientData? ClientData { get; set; } = null;
        public List<CDevice>? List_Devices { get; set; }
        public List<CSubscribeClient>? List_SubscribeClient { get; set; }
        public CSubscribeClient? SubscribeClient { get; set; }
        public int? SubscribeClient_MaxAllowedDevices { get; set; }
        public List<CNotification>? List_Notifications { get; set; }
        public List<CNotification>? List_Notifications_Unreaded { get; set; }
        public List<CTalk>? List_Talks { get; set; }
        public int? TalksAI_MaxID { get; set; }


        //Параметы ПК
        //-Hardware
        public string? Cpu_Name { get; set; }
        /// <summary>
        /// Cpu_Load, Ram_Load and Disk_Load are bytes, so they only hold values from 0 to 255.
        /// </summary>
        public byte? Cpu_Load { get; set; }
        public decimal? Cpu_Temp { get; set; }

        public decimal? Ram_Size { get; set; }
        public byte? Ram_Load { get; set; }

        public byte? Disk_Load { get; set; }
        public List<CDiskInfo>? Disks { get; set; }

        public string? Video_Name { get; set; }

        //-Software
        public string? Os_Name { get; set; }
        public string? Os_Bit { get; set; }

        /// <summary>
        /// Program, autorun, service and process data are kept as separate lists, each null until
        /// filled, so a reader must check every list on its own.
        /// </summary>
        public List<CProgramm>? List_Programms { get; set; }
        public List<CProgramm>? List_Programms_Rarely { get; set; }
        public List<CProgramm_Autorun>? List_Programm_Autoruns { get; set; }
        public List<CProgramm_Service>? List_Programms_Services { get; set; }
        public List<CProgramm_Process>? List_Programms_Processes { get; set; }
        public List<CProgramm_Process>? List_Programms_Processes_CurrentUser { get; set; }

        //-Network
        public CNetInfo_Details? NetInfo_Details { get; set; }
        public List<CNetInfo_Processes>? NetInfo_List_Processes { get; set; }
        public List<CNetInfo_Processes>? NetInfo_List_Processes_Summs { get; set; }
        public List<CNetInfo_Wifi_SSID>? NetInfo_List_Wifi { get; set; }

        //-AppState
        public bool? FlagArg_isStartup { get; set; }
        public bool? FlagArg_isDebug { get; set; }
        public int? LastVpnServerID { get; set; }

        //-Corrections
        public CDiagnostic_Params? Diagnostic_Params { get; set; }
        public CDiagnostic_Result? Diagnostic_Result { get; set; }
        public CCorrection_Params? Correction_Params { get; set; }
        public CCorrection_Report? Correction_Report { get; set; }

        //-Reports
        public List<CReport>? List_LocalReports { get; set; }
    }
}
