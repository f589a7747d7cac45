/*
 * Static store for data received through the API, read by the UI: client data, subscriptions,
 * notifications, talks, FAQ, VPN servers and devices. Most lists stay null until assigned.
 * List_Devices and List_BadVpnServers start empty.
 */
using EVRINO.Belsatix.App.Main.Helpers.Extensions;
using EVRINO.Belsatix.Busines.Definitions;
using EVRINO.Belsatix.Busines.Helpers;

namespace EVRINO.Belsatix.App.Main.Common
{
    public static class AppDatas_Api
    {
        public static CClientData ClientData { get; set; } 
        public static List<CSubscribeClient> List_SubscribeClient { get; set; } 


        public static CSubscribeClient? SubscribeClient
        {
            get
            {
                // Picks the subscription with the latest Date_End, or null when the list is null
                // or empty.
                return List_SubscribeClient?.OrderByDescending(p=>p.Date_End).FirstOrDefault();
            }
        }

        
        public static int SubscribeClient_MaxAllowedDevices
        {
            get
            {
                // Largest DeviceCount across all subscriptions; for example, counts 1, 3 and 2
                // give 3. DefaultIfEmpty(0) keeps Max from throwing on an empty list, and a null
                // list gives 0.
                return List_SubscribeClient?.Select(x => x.DeviceCount).DefaultIfEmpty(0).Max() ?? 0;

            }
        }

 
 
        public static List<CNotification> List_Notifications { get; set; } 

         

        public static List<CNotification> List_Notifications_Unreaded { get; set; } 

      
        public static List<CTalk> List_Talks { get; set; }
          
     
        public static List<CFaq> List_FAQ { get; set; } 
        public static List<CVpnServer> List_VpnServers { get; set; }


        public static List<CDevice> List_Devices { get; set; } = [];

        public static List<CVpnServer> List_BadVpnServers { get; set; } = [];

        public static int? TalksAI_MaxID { get; set; } 

        public static bool TalksAI_GettingPrevous { get; set; } = false;





        public static string TempMail_Address { get; set; } = string.Empty;



    }
}
