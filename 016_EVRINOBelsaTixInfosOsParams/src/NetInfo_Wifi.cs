using Microsoft.Extensions.Logging;
using EVRINO.Belsatix.Common;
using EVRINO.BelsaTix.Infos.OsParams.Definitions;
using EVRINO.BelsaTix.Infos.OsParams.Helpers;

namespace EVRINO.BelsaTix.Infos.OsParams
{
    /// <summary>
    /// Сети Wifi вокруг (WLAN API).
    /// </summary>
    public static class NetInfo_Wifi
    {
        private static readonly ILogger _log = AppLog.CreateLogger(typeof(NetInfo_Wifi));

        /// <summary>
        /// One entry per access point the Wi-Fi adapters see (SSID + MAC), from the last scan of
        /// Windows: signal, channel and frequency of the access point; signal quality, security,
        /// authentication and cipher of its network. No Wi-Fi service or adapter gives an empty
        /// list.
        /// </summary>
        public static List<CNetInfo_Wifi_SSID> GetAccessPoints()
        {
            var list = new List<CNetInfo_Wifi_SSID>();
            try
            {
                using var wlan = new H_WlanApi();
                foreach (var intf in wlan.GetInterfaces())
                {
                    var networks = wlan.GetNetworks(intf.InterfaceGuid);
                    foreach (var bss in wlan.GetBssList(intf.InterfaceGuid))
                    {
                        var ssid = H_WlanApi.GetSsid(bss.dot11Ssid);
                        var net = networks.FirstOrDefault(n => H_WlanApi.GetSsid(n.dot11Ssid) == ssid && n.dot11BssType == bss.dot11BssType);
                        bool found = net.dot11Ssid.ucSSID != null;

                        list.Add(new CNetInfo_Wifi_SSID
                        {
                            SSID = ssid,
                            SignalQuality = found ? net.wlanSignalQuality : bss.uLinkQuality,
                            LinkQuality = bss.uLinkQuality,
                            Dot11BssType = H_WlanApi.GetBssTypeName(bss.dot11BssType),
                            Dot11DefaultAuthAlgorithm = found ? H_WlanApi.GetAuthName(net.dot11DefaultAuthAlgorithm) : "",
                            Dot11DefaultCipherAlgorithm = found ? H_WlanApi.GetCipherName(net.dot11DefaultCipherAlgorithm) : "",
                            Protocol = H_WlanApi.GetPhyName(bss.dot11BssPhyType),
                            SecurityEnabled = found && net.bSecurityEnabled != 0,
                            Channel = H_WlanApi.GetChannel_ByFrequency(bss.ulChCenterFrequency),
                            CenterFrequency = bss.ulChCenterFrequency / 1000m,
                            Rssi = bss.lRssi.ToString(),
                            MacAddress = string.Join(":", bss.dot11Bssid.Select(b => b.ToString("X2")))
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                _log.LogWarning(ex, "Служба WLAN недоступна");
            }
            return list.Distinct().ToList();
        }
    }
}
