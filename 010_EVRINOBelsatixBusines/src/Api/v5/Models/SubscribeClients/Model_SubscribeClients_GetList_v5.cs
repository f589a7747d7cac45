/*
 * One client subscription record covering type, provider, term, price and status data, with RU and
 * EN name pairs for the type and the provider.
 */
using System;
using EVRINO.Belsatix.Busines.Api.v5.Models._ENums;

namespace EVRINO.Belsatix.Busines.Api.v5.Models.SubscribeClients
{
    public class Model_SubscribeClients_GetList_v5
    {

        public int ID { get; set; }
        public int? Subscribe_Client_ParentID { get; set; }
        /// <summary>
        /// The status arrives as an ESubscribeClient_Status_v5 enum value, with the status name
        /// kept alongside in Subscribe_Client_Status.
        /// </summary>
        public ESubscribeClient_Status_v5 Subscribe_Client_StatusID { get; set; }
        public string Subscribe_Client_Status { get; set; }
        public int Subscribe_TypeID { get; set; }
        public string Subscribe_Type_RU { get; set; }
        public string Subscribe_Type_EN { get; set; }
        // кол-во
        public int? DeviceCount { get; set; }
        /// <summary>
        /// The term fields are nullable, so a record may carry months, days, an end date or none of
        /// them.
        /// </summary>
        public int? Months { get; set; }
        public int? Days { get; set; }
        public DateTime? Date_End { get; set; }
        public bool Flag_Vpn { get; set; }
        public bool Flag_Ai { get; set; }
        public int? TrialDays { get; set; }
        public int? Subscribe_ProviderID { get; set; }
        public string Subscribe_Provider_RU { get; set; }
        public string Subscribe_Provider_EN { get; set; }
        public bool Flag_Subscribe_ProviderManage { get; set; }
        public string Subscribe_ProviderManage_Url { get; set; }
        public bool Flag_Subscribe_Key { get; set; }
        /// <summary>
        /// Текущая цена тарифа
        /// </summary>
        public decimal? Tariff_Summ { get; set; }
        /// <summary>
        /// Previous price kept beside the current one; both are nullable decimals.
        /// </summary>
        public decimal? Tariff_Summ_Old { get; set; }
        public bool Flag_Action { get; set; }
        /// <summary>
        /// Not nullable, so an absent value deserializes to default(DateTime).
        /// </summary>
        public DateTime Date_Start { get; set; }
        public DateTime? Date_NextPay { get; set; }
        public bool Flag_Deactivated { get; set; }
        public DateTime? Date_PayAfterTrial { get; set; }
    }
}
