/*
 * One notification as returned in a list. Its texts come in RU and EN pairs, and two link actions
 * each pair a URL with RU and EN labels.
 */
using System;

namespace EVRINO.Belsatix.Busines.Api.v5.Models.Notifications
{
    public class Model_Notifications_GetList_v5
    {
        public int ID { get; set; }
        public int ClientID { get; set; }
        public DateTime Date_Act { get; set; }
        public string Emoji { get; set; }
        public string Name_RU { get; set; }
        public string Name_EN { get; set; }
        public string ShortContent_RU { get; set; }
        public string ShortContent_EN { get; set; }
        public string Content_RU { get; set; }
        public string Content_EN { get; set; }
        public string App_Url { get; set; }
        public string App_Text_RU { get; set; }
        public string App_Text_EN { get; set; }
        public string Web_Url { get; set; }
        public string Web_Text_RU { get; set; }
        public string Web_Text_EN { get; set; }
        /// <summary>
        /// Plain bool, so a missing value reads as false.
        /// </summary>
        public bool Flag_Read { get; set; }
    }
}
