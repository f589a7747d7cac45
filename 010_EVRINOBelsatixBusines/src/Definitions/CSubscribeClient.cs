/*
 * Describes one client subscription as a flat record: status as both an enum and text, the
 * subscription type with Russian and English names and its device, month, day and trial counts,
 * the provider and its management link, the price fields, and the dates that bound it.
 */
using EVRINO.Belsatix.Busines.Definitions.Enums;

namespace EVRINO.Belsatix.Busines.Definitions
{
    public class CSubscribeClient
    {
        public int ID { get; set; }
        public int? Subscribe_Client_ParentID { get; set; }
        public ESubscribeClient_Status Subscribe_Client_StatusID { get; set; }
        public string? Subscribe_Client_Status { get; set; }
        //
        public int Subscribe_TypeID { get; set; }
        public string? Subscribe_Type_RU { get; set; }
        public string? Subscribe_Type_EN { get; set; }
        public int? DeviceCount { get; set; }
        public int? Months { get; set; }
        public int? Days { get; set; }
        public DateTime? Date_End { get; set; }
        public bool Flag_Vpn { get; set; }
        public bool Flag_Ai { get; set; }

        public int? TrialDays { get; set; }
        //
        public int? Subscribe_ProviderID { get; set; }
        public string? Subscribe_Provider_RU { get; set; }
        public string? Subscribe_Provider_EN { get; set; }
        public bool Flag_Subscribe_ProviderManage { get; set; }
        public string? Subscribe_ProviderManage_Url { get; set; }
        public bool Flag_Subscribe_Key { get; set; }

        public decimal? Tariff_Summ { get; set; }
        public decimal? Tariff_Summ_Old { get; set; }
        public bool Flag_Action { get; set; }
        //
        public DateTime Date_Start { get; set; }
        public DateTime? Date_NextPay { get; set; }
        public bool Flag_Deactivated { get; set; }
        public DateTime? Date_PayAfterTrial { get; set; }
    }
}
