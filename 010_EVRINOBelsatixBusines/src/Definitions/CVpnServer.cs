/*
 * Describes one VPN server: names, country, address, OpenVPN config, type, sort order and enabled
 * flag, followed by client-side flags and a ping time.
 */
namespace EVRINO.Belsatix.Busines.Definitions
{
    public class CVpnServer
    {
        public int ID { get; set; }
        public string? Name_Ru { get; set; }
        public string? Name_En { get; set; }
        public string? Country { get; set; }
        public string ServerIP { get; set; }
        public bool Flag_Tcp { get; set; }
        public string? Config_OpenVpn { get; set; }
        public int VpnServer_TypeID { get; set; }
        public DateTime Date_Update { get; set; }
        public int OrderNum { get; set; }
        public bool Flag_Enabled { get; set; }

        //Client-Logic
        public bool Flag_isAviable { get; set; } = true;
        /// <summary>
        /// Flag_isAviable above starts true, while these flags start false and PingTime starts at 0
        /// until set.
        /// </summary>
        public bool Flag_Windows { get; set; }
        public bool Flag_Android { get; set; }
        public bool Flag_Ios { get; set; }
        public bool Flag_Fast { get; set; }
        public bool Flag_Slow { get; set; }
        public bool Flag_Random { get; set; }
        public int PingTime { get; set; }
    }
}
