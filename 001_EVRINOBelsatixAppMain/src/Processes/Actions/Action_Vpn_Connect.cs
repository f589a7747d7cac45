/*
 * Connects the app to a VPN server taken from `AppDatas_Api.List_VpnServers`, either one chosen
 * server or the first one in the list that works. `Start_Once` runs `MainAction` on a thread-pool
 * thread. `MainAction` checks login and the server list, then calls `Connect` for each candidate.
 * `Connect` fetches the config for the server's type, checks that its address answers, and
 * connects through sing-box or a protocol-specific client. On success it stores the server as
 * connected and adds proxy exclusions. The outcome is reported only through events raised on the
 * worker thread. `Ev_OK_Connection` passes the connected `CVpnServer` as sender, while every error
 * event passes this object.
 */
using EVRINO.Belsatix.App.Main.Helpers;
using EVRINO.Belsatix.Busines.Common;
using EVRINO.Belsatix.Busines.Definitions;
using EVRINO.Belsatix.Busines.Helpers;
using EVRINO.Belsatix.Others.ProxyKiller;

namespace EVRINO.Belsatix.App.Main.Processes.Actions;

public class Action_Vpn_Connect
{
    readonly ILogger _log;
    /// <summary>
    /// `_bl_VpnServers` supplies each server's config string. `_bl_VpnServer_Log` records start,
    /// success and error for each attempt; failures of that logging are caught so they never stop a
    /// connection.
    /// </summary>
    readonly VpnServers _bl_VpnServers;
    readonly VPNServer_Log _bl_VpnServer_Log;

    public Action_Vpn_Connect()
    {
        _log = AppLog.CreateLogger(GetType());
        _log.LogTrace("Constructor");

        _bl_VpnServers = new VpnServers();
        _bl_VpnServer_Log = new VPNServer_Log();
    }

    public event EventHandler? Ev_Err_NoAuth;
    public event EventHandler? Ev_Err_NotServers;
    public event EventHandler? Ev_Err_ServerOffline;
    public event EventHandler? Ev_Err_ServerOffline_All;
    public event EventHandler? Ev_OK_Connection;

    /// <summary>Запуск процесса подключения, в выбор: 1 раз или со спиными</summary>
    public async void Start_Once(int? VpnServerID, bool TryNext)
    {
        _log.LogInformation("Start_Once вызван с VpnServerID={VpnServerID}, TryNext={TryNext}", VpnServerID, TryNext);
        // The caller resumes after the await without a result, so connection state must be read
        // from the events or `AppConfigWPF`.
        await Task.Run(() => MainAction(VpnServerID, TryNext));
        _log.LogInformation("Start_Once завершён");
    }

    /// <summary>Основной метод</summary>
    private void MainAction(int? VpnServerID, bool TryNext)
    {
        // With `TryNext` false, exactly one server is tried and each failure raises
        // `Ev_Err_ServerOffline`. With `TryNext` true, the chosen server is tried without
        // per-failure events and then the whole list is walked. Only when all of them fail is
        // `Ev_Err_ServerOffline_All` raised.
        _log.LogInformation("MainAction начата. VpnServerID={VpnServerID}, TryNext={TryNext}", VpnServerID, TryNext);

        // Проверка Авторизации:
        if (!AppConfigWPF.IsLogined)
        {
            _log.LogWarning("Пользователь не авторизован. Вызов Ev_Err_NoAuth.");
            Ev_Err_NoAuth?.Invoke(this, EventArgs.Empty);
            return;
        }

        // Проверка Наличия серверов
        if (AppDatas_Api.List_VpnServers == null || AppDatas_Api.List_VpnServers.Count == 0)
        {
            _log.LogWarning("Список VPN-серверов пуст. Ev_Err_NotServers.");
            Ev_Err_NotServers?.Invoke(this, EventArgs.Empty);
            return;
        }

        // Поиск указанного сервера
        if (VpnServerID != null)
        {
            // A null `VpnServerID` skips this block and goes straight to the list walk below.
            CVpnServer? server = AppDatas_Api.List_VpnServers.FirstOrDefault(x => x.ID == VpnServerID);
            if (server == null)
            {
                _log.LogWarning("Сервер с ID={VpnServerID} не найден в списке.", VpnServerID);
                // An unknown ID with `TryNext` set is treated as if no ID was given, so the list
                // walk runs.
                if (TryNext == false)
                {
                    Ev_Err_ServerOffline?.Invoke(this, EventArgs.Empty);
                    return;
                }
                else
                    VpnServerID = null;
            }
            else
            {
                // `!TryNext` turns on per-failure events only for a single-server attempt, so a
                // multi-server run does not raise `Ev_Err_ServerOffline` for each dead server.
                bool isConnected = Connect(server, !TryNext);
                if (isConnected)
                {
                    Ev_OK_Connection?.Invoke(server, EventArgs.Empty);
                    return;
                }
                else
                {
                    // No event is raised here, because the failed `Connect` above, called with
                    // events on, has already raised `Ev_Err_ServerOffline`.
                    if (TryNext == false)
                        return;
                }
            }
        }

        // The walk follows list order and includes the server already tried above. For example,
        // with servers [3, 7, 9], ID 7 and `TryNext` true, 7 is tried first and then 3, 7 and 9
        // again.
        foreach (var _vpnsrv in AppDatas_Api.List_VpnServers)
        {
            bool isConnected = Connect(_vpnsrv, false);
            if (isConnected)
            {
                Ev_OK_Connection?.Invoke(_vpnsrv, EventArgs.Empty);
                return;
            }
        }

        // Даже после всей ворот, не соедннить:
        _log.LogError("Не удалось подключиться ни к одному из серверов.");
        // Reached only when `TryNext` was true or no ID was given, and no server in the list
        // connected.
        Ev_Err_ServerOffline_All?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Основной метод коннеста</summary>
    private bool Connect(CVpnServer vpnserver, bool Flag_GenerateEvents)
    {
        // Returns false for a null server without writing a server log or raising any event.
        if (vpnserver is null)
        {
            _log.LogWarning("Connect вызван с vpnserver == null.");
            return false;
        }

        _log.LogDebug("Connect: попытка подключения к серверу ID={ServerID}, тип={TypeID}.", vpnserver.ID, vpnserver.VpnServer_TypeID);
        string s_ServerId = vpnserver.ID.ToString();

        try
        {
            // The attempt is logged by the ID as a string, while `Logs_Error` below takes the int
            // ID and `Name_Ru`.
            _bl_VpnServer_Log.Logs_Start(s_ServerId);
        }
        catch (Exception err)
        {
            _log.LogError(err, "Ошибка при Logs_Start для сервера ID={ServerID}", vpnserver.ID);
        }

        // Set only by the protocol connect calls in the switch. Every check that fails inside a
        // case returns early, so the shared success and failure handling after the switch runs
        // only when a connect call was actually made.
        bool connectionSuccess = false;

        // Type IDs 2, 3 and 4 go through the same steps: config, address parse, reachability
        // check, then connect. Only the config getter and the client used without the tunnel
        // differ.
        switch (vpnserver.VpnServer_TypeID)
        {
            case 2: // Shadowsocks
                {
                    string? s_config = _bl_VpnServers.GetConfig_SS(vpnserver.ID);
                    // An empty or whitespace config counts as a failed server, and no connection
                    // is attempted.
                    if (string.IsNullOrWhiteSpace(s_config))
                    {
                        _log.LogWarning("Пустая конфигурация Shadowsocks для сервера ID={ServerID}.", vpnserver.ID);
                        LogError(vpnserver, Flag_GenerateEvents);
                        return false;
                    }

                    // Разбираемся с Ip и Port:
                    var (isOk, ip, port) = H_Vpn.GetIpAndPort(s_config);
                    // A config from which `H_Vpn.GetIpAndPort` cannot extract an address is
                    // rejected before any network call.
                    if (!isOk)
                    {
                        _log.LogError("Не удалось извлечь IP и порт из конфигурации Shadowsocks.");
                        LogError(vpnserver, Flag_GenerateEvents);
                        return false;
                    }

                    // Проверка подключения есть ли к порту?
                    bool isConnection = BelsaTix.Infos.OsParams.Helpers.H_Connection.CheckConnectionToIpAndPort(ip, port, 2000);
                    // The server's address must answer `CheckConnectionToIpAndPort` with the limit
                    // 2000 before a tunnel or client is started. An unreachable server therefore
                    // fails fast, without setting up a connection.
                    if (!isConnection)
                    {
                        _log.LogWarning("TCP-проверка не прошла для {Ip}:{Port}.", ip, port);
                        LogError(vpnserver, Flag_GenerateEvents);
                        return false;
                    }

                    // Подключение:
                    if (AppConfigWPF.Flag_UseTunnel)
                    {
                        // In tunnel mode every protocol goes through `H_Vpn_SingBox`, along with
                        // the local URL and IP exception lists.
                        List<string> _list_LocalIP_VpnExceprions = AppVars.List_LocalIPVpnExceprions;
                        connectionSuccess = H_Vpn_SingBox.Connect(s_config, AppVars.List_LocalUrlExceprions, _list_LocalIP_VpnExceprions);
                    }
                    else
                        connectionSuccess = H_Vpn_ShadowSocks.Connect(s_config);

                    break;
                }
            case 3: // Vless
                {
                    string? s_config = _bl_VpnServers.GetConfig_Vless(vpnserver.ID);
                    if (string.IsNullOrWhiteSpace(s_config))
                    {
                        _log.LogWarning("Пустая конфигурация Vless для сервера ID={ServerID}.", vpnserver.ID);
                        LogError(vpnserver, Flag_GenerateEvents);
                        return false;
                    }

                    // Разбираемся с Ip и Port:
                    var (isOk, ip, port) = H_Vpn.GetIpAndPort(s_config);
                    if (!isOk)
                    {
                        _log.LogError("Не удалось извлечь IP и порт из конфигурации Vless.");
                        LogError(vpnserver, Flag_GenerateEvents);
                        return false;
                    }

                    // Проверка подключения есть ли к порту?
                    bool isConnection = BelsaTix.Infos.OsParams.Helpers.H_Connection.CheckConnectionToIpAndPort(ip, port, 2000);
                    if (!isConnection)
                    {
                        _log.LogWarning("TCP-проверка не прошла для {Ip}:{Port}.", ip, port);
                        LogError(vpnserver, Flag_GenerateEvents);
                        return false;
                    }

                    // Подключение:
                    if (AppConfigWPF.Flag_UseTunnel)
                    {
                        List<string> _list_LocalIP_VpnExceprions = AppVars.List_LocalIPVpnExceprions;
                        connectionSuccess = H_Vpn_SingBox.Connect(s_config, AppVars.List_LocalUrlExceprions, _list_LocalIP_VpnExceprions);
                    }
                    else
                        connectionSuccess = H_Vpn_Vless.Connect(s_config).Result;
                    // Without the tunnel, Vless uses `H_Vpn_Vless` and blocks this worker thread
                    // on `.Result` until the connect task finishes.
                    break;
                }
            case 4: // Trojan
                {
                    string? s_config = _bl_VpnServers.GetConfig_Trojan(vpnserver.ID);
                    if (string.IsNullOrWhiteSpace(s_config))
                    {
                        _log.LogWarning("Пустая конфигурация Trojan для сервера ID={ServerID}.", vpnserver.ID);
                        LogError(vpnserver, Flag_GenerateEvents);
                        return false;
                    }

                    // Разбираемся с Ip и Port:
                    var (isOk, ip, port) = H_Vpn.GetIpAndPort(s_config);
                    if (!isOk)
                    {
                        _log.LogError("Не удалось извлечь IP и порт из конфигурации Trojan.");
                        LogError(vpnserver, Flag_GenerateEvents);
                        return false;
                    }

                    // Проверка подключения есть ли к порту?
                    bool isConnection = BelsaTix.Infos.OsParams.Helpers.H_Connection.CheckConnectionToIpAndPort(ip, port, 2000);
                    if (!isConnection)
                    {
                        _log.LogWarning("TCP-проверка не прошла для {Ip}:{Port}.", ip, port);
                        LogError(vpnserver, Flag_GenerateEvents);
                        return false;
                    }

                    // Подключение:
                    if (AppConfigWPF.Flag_UseTunnel)
                    {
                        List<string> _list_LocalIP_VpnExceprions = AppVars.List_LocalIPVpnExceprions;
                        connectionSuccess = H_Vpn_SingBox.Connect(s_config, AppVars.List_LocalUrlExceprions, _list_LocalIP_VpnExceprions);
                    }
                    else
                        connectionSuccess = H_Vpn_Vless.Connect(s_config).Result;
                    // Without the tunnel, Trojan configs are also passed to `H_Vpn_Vless.Connect`,
                    // the same as Vless.
                    break;
                }
            // Any type ID other than 2, 3 or 4 is logged as a failed attempt and skipped.
            default:
                _log.LogError("Неподдерживаемый тип сервера (TypeID={TypeID}).", vpnserver.VpnServer_TypeID);
                LogError(vpnserver, Flag_GenerateEvents);
                return false;
        }

        // On success the server is saved both in settings and in `AppConfigWPF`, and the exclusion
        // lists are applied; on failure only the connected ID is cleared.
        if (connectionSuccess)
        {
            _log.LogInformation("Подключение к серверу ID={ServerID} успешно.", vpnserver.ID);
            try
            {
                _bl_VpnServer_Log.Logs_Ok(s_ServerId);
            }
            catch (Exception err)
            {
                _log.LogError(err, "Ошибка при Logs_Ok для сервера ID={ServerID}", vpnserver.ID);
            }

            // Saved under "Servers_LastConnectedVpnServerID" through `Setups.SetIntVal`, so the
            // choice is kept beyond this session.
            new Setups().SetIntVal("Servers_LastConnectedVpnServerID", vpnserver.ID);
            // These are the in-memory values the app reads to know which server and country are
            // currently connected.
            AppConfigWPF.ConnectedVpnServerID = vpnserver.ID;
            AppConfigWPF.ConnectedVpnServerCountry = vpnserver.Country;

            // Обработка АПИ:
            if (AppProps.List_ApiIps != null && AppProps.List_ApiIps.Count > 0)
            {
                // IP lists go to `AppendProxyExlusions` and URL lists to
                // `AppendProxyExlusions_Proxy`. Each list is skipped when it is null or empty.
                H_ExclusionConfig.AppendProxyExlusions(AppProps.List_ApiIps);
            }
            if (AppProps.List_ApiUrls != null && AppProps.List_ApiUrls.Count > 0)
            {
                H_ExclusionConfig.AppendProxyExlusions_Proxy(AppProps.List_ApiUrls);
            }

            // Обработка Фильтров:
            if (AppVars.List_LocalIPVpnExceprions != null && AppVars.List_LocalIPVpnExceprions.Count > 0)
            {
                // The user's local IP and URL exceptions are applied after connecting as well as
                // being passed to sing-box, so they take effect in both modes.
                H_ExclusionConfig.AppendProxyExlusions(AppVars.List_LocalIPVpnExceprions);
            }
            if (AppVars.List_LocalUrlExceprions != null && AppVars.List_LocalUrlExceprions.Count > 0)
            {
                H_ExclusionConfig.AppendProxyExlusions_Proxy(AppVars.List_LocalUrlExceprions);
            }
        }
        else
        {
            // Only this path clears `ConnectedVpnServerID`. The early returns inside the switch
            // leave it as it was.
            _log.LogWarning("Подключение к серверу ID={ServerID} не удалось.", vpnserver.ID);
            AppConfigWPF.ConnectedVpnServerID = null;
            LogError(vpnserver, Flag_GenerateEvents);
        }

        return connectionSuccess;
    }

    /// <summary>
    /// Records a failed attempt and, when asked, raises `Ev_Err_ServerOffline`. The event is raised
    /// even if writing the log threw.
    /// </summary>
    private void LogError(CVpnServer vpnserver, bool Flag_GenerateEvents)
    {
        try
        {
            // An exception from the log call is caught and written to the app log, so a logging
            // failure never hides the connection result.
            _bl_VpnServer_Log.Logs_Error(vpnserver.ID, vpnserver.Name_Ru);
        }
        catch (Exception err)
        {
            _log.LogError(err, "Ошибка при Logs_Error для сервера ID={ServerID}", vpnserver.ID);
        }

        // True only on a single-server attempt, as chosen by `MainAction` passing `!TryNext`.
        if (Flag_GenerateEvents)
            Ev_Err_ServerOffline?.Invoke(this, EventArgs.Empty);
    }
}
