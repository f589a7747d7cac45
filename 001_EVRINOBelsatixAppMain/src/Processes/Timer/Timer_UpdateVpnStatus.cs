/*
 * Once an hour, while internet is available and no VPN server is connected, checks whether each
 * server in AppDatas_Api.List_VpnServers can be reached and times the check. For each server of
 * type 2, 3 or 4 it reads that type's config text from one VpnServers instance. It takes the IP
 * and port from that text with H_Vpn.GetIpAndPort, then times
 * H_Connection.CheckConnectionToIpAndPort. The result goes into Flag_isAviable and PingTime
 * directly on the shared server object. After the whole list is done it raises Ev_Update once.
 */
using Microsoft.Extensions.Logging;
using EVRINO.Belsatix.App.Main.Common;
using EVRINO.Belsatix.App.Main.Helpers;
using EVRINO.Belsatix.Busines;
using EVRINO.Belsatix.Common;
using EVRINO.BelsaTix.Infos.OsParams.Helpers;


namespace EVRINO.Belsatix.App.Main.Processes.Timer
{
    /// <summary>
    /// Класс для тайиера проверки статусов vpn серверов
    /// </summary>
    public class Timer_UpdateVpnStatus
    {
        //----------
        private readonly ILogger _log;

        //----------
        /// <summary>
        /// Обработчик окончания цикла таймера
        /// </summary>
        public event EventHandler? Ev_Update;

        //----------
        /// <summary>
        /// Конструктор
        /// </summary>
        public Timer_UpdateVpnStatus()
        {
            _log = AppLog.CreateLogger(GetType());
        }

        /// <summary>
        /// Runs one pass on a thread-pool thread. The method returns to its caller at the await, so
        /// the caller cannot wait for the results.
        /// </summary>
        public async void Start_Once()
        {
            await Task.Run(MainAction);
        }

        //---------
        /// <summary>
        /// Запук таймера, асинхронно, в отдельном Task
        /// </summary>
        public async void Start()
        {
            while (true)
            {
                await Task.Run(MainAction);
                // The first pass runs at once. The hour is counted from the end of each pass, so
                // the period grows by however long the checks took.
                await Task.Delay(3600000); //Раз в час
            }
        }

        //---------
        /// <summary>
        /// Внутренний обработчик
        /// </summary>
        private void MainAction()
        {
            if (AppConfigWPF.InetAviable)
            {
                // While a VPN server is connected the whole pass is skipped: no server is checked,
                // the earlier readings stay and Ev_Update is not raised.
                if (AppConfigWPF.ConnectedVpnServerID == null)
                {
                    VpnServers VpnServersObj = new();
                    // A null or empty list ends the pass before Ev_Update, so subscribers hear
                    // nothing for that pass.
                    if (AppDatas_Api.List_VpnServers == null || AppDatas_Api.List_VpnServers.Count == 0)
                        return;
                    // Servers are checked one after another on the same thread, so a pass lasts
                    // roughly the sum of all check times.
                    foreach (var VpnServer in AppDatas_Api.List_VpnServers)
                    {
                        // 1	WireGuard	file				
                        // 2	Goose	string		VpnServers_Types60	VpnServers_Types59  
                        // 3	Vless	string			
                        // 4	Trojan	string			
                        switch (VpnServer.VpnServer_TypeID)
                        {
                            // Type 2 reads its config through GetConfig_SS. Types 3 and 4 below
                            // repeat these steps with GetConfig_Vless and GetConfig_Trojan. Any
                            // other type ID matches no case and keeps its earlier values.
                            case 2:
                                {
                                    string? config = VpnServersObj.GetConfig_SS(VpnServer.ID);

                                    if (!string.IsNullOrWhiteSpace(config))
                                    {
                                        var (GetResult, Ip, Port) = H_Vpn.GetIpAndPort(config);
                                        {
                                            DateTime SD = DateTime.Now;
                                            // The time is taken with DateTime.Now around the call,
                                            // so PingTime covers the whole call.
                                            var Result = H_Connection.CheckConnectionToIpAndPort(Ip, Port, 2000);
                                            var timing = DateTime.Now - SD;
                                            if (Result)
                                            {
                                                VpnServer.Flag_isAviable = true;
                                                // The cast drops the fraction, so 37.8 ms is stored
                                                // as 37.
                                                VpnServer.PingTime = (int)timing.TotalMilliseconds;
                                            }
                                            else
                                            {
                                                VpnServer.Flag_isAviable = false;
                                                // A PingTime of 0 marks an unreachable server, not a
                                                // fast one.
                                                VpnServer.PingTime = 0;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A missing or blank config is treated the same as a
                                        // failed check.
                                        VpnServer.Flag_isAviable = false;
                                        VpnServer.PingTime = 0;
                                    }
                                }
                                break;
                            case 3:
                                {
                                    string? config = VpnServersObj.GetConfig_Vless(VpnServer.ID);

                                    if (!string.IsNullOrWhiteSpace(config))
                                    {
                                        var (GetResult, Ip, Port) = H_Vpn.GetIpAndPort(config);
                                        DateTime SD = DateTime.Now;
                                        var Result = H_Connection.CheckConnectionToIpAndPort(Ip, Port, 2000);
                                        var timing = DateTime.Now - SD;
                                        if (Result)
                                        {
                                            VpnServer.Flag_isAviable = true;
                                            VpnServer.PingTime = (int)timing.TotalMilliseconds;
                                        }
                                        else
                                        {
                                            VpnServer.Flag_isAviable = false;
                                            VpnServer.PingTime = 0;
                                        }
                                    }
                                    else
                                    {
                                        VpnServer.Flag_isAviable = false;
                                        VpnServer.PingTime = 0;
                                    }
                                }
                                break;
                            case 4:
                                {
                                    string? config = VpnServersObj.GetConfig_Trojan(VpnServer.ID);

                                    if (!string.IsNullOrWhiteSpace(config))
                                    {
                                        var (GetResult, Ip, Port) = H_Vpn.GetIpAndPort(config);
                                        DateTime SD = DateTime.Now;
                                        var Result = H_Connection.CheckConnectionToIpAndPort(Ip, Port, 2000);
                                        var timing = DateTime.Now - SD;
                                        if (Result)
                                        {
                                            VpnServer.Flag_isAviable = true;
                                            VpnServer.PingTime = (int)timing.TotalMilliseconds;
                                        }
                                        else
                                        {
                                            VpnServer.Flag_isAviable = false;
                                            VpnServer.PingTime = 0;
                                        }
                                    }
                                    else
                                    {
                                        VpnServer.Flag_isAviable = false;
                                        VpnServer.PingTime = 0;
                                    }
                                }
                                break;
                        }
                    }
                    // Raised on the pass's thread-pool thread after every server of type 2, 3 or 4
                    // has new values.
                    Ev_Update?.Invoke(this, new EventArgs());
                }
            }
        }
    }
}
