using System.Net.NetworkInformation;
using System.Net.Sockets;
using Microsoft.Extensions.Logging;
using EVRINO.Belsatix.Common;
using EVRINO.BelsaTix.Infos.OsParams.Definitions;
using EVRINO.BelsaTix.Infos.OsParams.Helpers;

namespace EVRINO.BelsaTix.Infos.OsParams
{
    /// <summary>
    /// Параметры сети: адреса и шлюзы активных адаптеров, подключение Wifi.
    /// </summary>
    public static class NetInfo_Details
    {
        private static readonly ILogger _log = AppLog.CreateLogger(typeof(NetInfo_Details));

        /// <summary>
        /// IPv4 addresses and gateways of the adapters that are up (loopback and tunnels aside),
        /// and the Wi-Fi state from the WLAN service: SSID, key of its saved profile (plain text
        /// only when running as administrator), radio type as Wifi_Mode, channel. ISP_Provider
        /// stays null: nothing on the machine names the provider.
        /// </summary>
        public static CNetInfo_Details GetData()
        {
            var res = new CNetInfo_Details();

            try
            {
                var active = NetworkInterface.GetAllNetworkInterfaces()
                    .Where(n => n.OperationalStatus == OperationalStatus.Up
                        && n.NetworkInterfaceType != NetworkInterfaceType.Loopback
                        && n.NetworkInterfaceType != NetworkInterfaceType.Tunnel)
                    .Select(n => n.GetIPProperties())
                    .ToList();

                res.Flag_PresentActiveAdapter = active.Count > 0;
                res.IP_Addresses = active.SelectMany(p => p.UnicastAddresses)
                    .Where(a => a.Address.AddressFamily == AddressFamily.InterNetwork)
                    .Select(a => a.Address.ToString()).Distinct().ToList();
                res.RoutersIps = active.SelectMany(p => p.GatewayAddresses)
                    .Where(g => g.Address.AddressFamily == AddressFamily.InterNetwork && !g.Address.Equals(System.Net.IPAddress.Any))
                    .Select(g => g.Address.ToString()).Distinct().ToList();
                res.IP_Addresses_str = string.Join(", ", res.IP_Addresses);
                res.GateWayIps_str = string.Join(", ", res.RoutersIps);
            }
            catch (Exception ex)
            {
                _log.LogError(ex, "Не удалось получить сетевые адаптеры");
            }

            try
            {
                using var wlan = new H_WlanApi();
                var interfaces = wlan.GetInterfaces();
                res.Wifi_Flag_Present = interfaces.Count > 0;

                foreach (var intf in interfaces.Where(i => i.isState == H_WlanApi.wlan_interface_state_connected))
                {
                    var conn = wlan.GetConnection(intf.InterfaceGuid);
                    if (conn == null) continue;

                    res.Wifi_Flag_Connected = true;
                    res.Wifi_SSID = H_WlanApi.GetSsid(conn.Value.dot11Ssid);
                    res.Wifi_Password = wlan.GetProfileKey(intf.InterfaceGuid, conn.Value.strProfileName);
                    res.Wifi_Mode = H_WlanApi.GetPhyName(conn.Value.dot11PhyType);
                    res.Wifi_Chanel = wlan.GetChannel(intf.InterfaceGuid)?.ToString();
                    break;
                }
            }
            catch (Exception ex)
            {
                _log.LogWarning(ex, "Служба WLAN недоступна");
            }

            return res;
        }
    }
}
