/*
 * Coordinates VPN connections across three client helpers (Vless, ShadowSocks, SingBox) and the
 * system proxy, using shared static state: AppConfigWPF holds the connected server ID, its country
 * and internet availability, while AppDatas_Api holds the server list and a blacklist of bad
 * servers. NextWorkingServer tears down the current connection with StopVpn and waits for
 * internet. It then blacklists the given server, starts Action_Vpn_Connect on the first server not
 * blacklisted and awaits its outcome events, recursing on failure. CheckVPNAviable probes each
 * server's TCP endpoint, extracted by GetIpAndPort from its config URL, and records availability
 * and latency on the server object.
 */
using Microsoft.Extensions.Logging;
using System.Text.RegularExpressions;
using EVRINO.BelsaTix.Infos.OsParams.Helpers;
using EVRINO.Belsatix.App.Main.Common;
using EVRINO.Belsatix.App.Main.Processes.Actions;
using EVRINO.Belsatix.Busines;
using EVRINO.Belsatix.Busines.Definitions;
using EVRINO.Belsatix.Common;
using EVRINO.Belsatix.Others.ProxyKiller;
using EVRINO.Units_Core;

namespace EVRINO.Belsatix.App.Main.Helpers
{
    public static class H_Vpn
    {
        private static readonly ILogger _log = AppLog.CreateLogger(typeof(H_Vpn));
        /// <summary>
        /// One shared business-log instance, used by both stop methods to record the end of a
        /// session for the server ID being stopped.
        /// </summary>
        private static readonly EVRINO.Belsatix.Busines.VPNServer_Log _bl_VpnServer_Log = new();

        public static (bool status, string ip, int port) GetIpAndPort(string VlessUrl)
        {
            string ip = null;
            int? port = null;
            
            string t_data = null;
            Match match = Regex.Match(VlessUrl, @"\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}:\d{1,5}");
            if (match.Success)
            {
                t_data = match.Value;
            }

            if (string.IsNullOrWhiteSpace(t_data)) { _log.LogWarning($"data не имеет никакого содержимого"); return (false, string.Empty, 0); }

            var array = t_data.Split(":", StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            if (!(array.Length < 2))
            {
                ip = array[0];
                // Yields null when the text is not a valid int; the check below turns that into a
                // failure result.
                port = EVRINO_Convert.ToInt_Nullable(array[1]);
            }

            if (
                string.IsNullOrWhiteSpace(ip)
                ||
                port == null
                )
            {
                _log.LogWarning($"ip или port не имеет никакого содержимого");
                return (false, string.Empty, 0);
            }

            return (true, ip, port.Value);
        }

        public static bool CheckActiveConnection()
        { 
            // Short-circuit OR: helpers are queried in order and querying stops at the first that
            // reports a live connection.
            bool result = H_Vpn_Vless.CheckConnection() || H_Vpn_ShadowSocks.CheckConnection() || H_Vpn_SingBox.CheckConnection() ;
            return result;
        }

        /// <summary>
        /// Получением следующий сервер для подключения
        /// </summary>
        /// <param name="VpnServerID">ID предыдущего сервера</param>
        /// <param name="IgnoreVPN">Игнорировать проверку (включена ли функция VPN)</param>
        /// <returns>Ссылку на сервер, null если нет серверов</returns>
        public static async Task<CVpnServer> NextWorkingServer(int VpnServerID, bool IgnoreVPN = false)
        {
            _log.LogInformation($"Начало NextWorkingServer. VpnServerID: {VpnServerID}, IgnoreVPN: {IgnoreVPN}, Текущий подключенный сервер: {AppConfigWPF.ConnectedVpnServerID}");

            // Proceeds only when something is connected or the caller forces it; the recursive
            // retry below passes true because StopVpn has already cleared ConnectedVpnServerID by
            // then.
            if (AppConfigWPF.ConnectedVpnServerID != null || IgnoreVPN)
			{
				// Остановка VPN соединения перед подключением к другому серверу
				
				if (AppDatas_Api.List_VpnServers == null || AppDatas_Api.List_VpnServers.Count == 0)
				{
					_log.LogWarning("Список VPN серверов пуст или равен null. Нет серверов для подключения.");
					return null;
				}

				_log.LogInformation("Всего серверов в списке: {ServerCount}", AppDatas_Api.List_VpnServers.Count);

				_log.LogInformation("Остановка VPN соединения...");
                // Must run before the lookup and blacklisting below; it disconnects every client
                // and clears the connected ID and country.
                StopVpn();
				
                // Добавляем ожидание интернет-соединения если его нет
                try
                {
                    _log.LogInformation("Ожидание интернет-соединения...");
                    await WaitForInternetConnection();
                    _log.LogInformation("Интернет-соединение восстановлено");
                }
                catch (OperationCanceledException)
                {
                    _log.LogWarning("Таймаут ожидания интернет-соединения. Прерывание операции.");
                    return null;
                }
                catch (Exception ex)
                {
                    _log.LogError(ex, "Ошибка при ожидании интернет-соединения");
                    return null;
                }

				// Определение текущего сервера по VpnServerID (не по ConnectedVpnServerID,
				// т.к. StopVpn сбрасывает ConnectedVpnServerID в null)
				CVpnServer currentServer = AppDatas_Api.List_VpnServers?.FirstOrDefault(x => x.ID == VpnServerID);
				
				if (currentServer != null)
				{
					_log.LogInformation("Добавление сервера в черный список: ID={ServerId}, Country={Country}", 
						currentServer.ID, currentServer.Country);
					// List.Add does not check for an existing entry, so the same server may appear
					// more than once; filtering below compares by ID, so repeats do not change the
					// outcome.
					AppDatas_Api.List_BadVpnServers.Add(currentServer);
				}
				else
				{
					_log.LogWarning("Сервер с ID={ServerId} не найден в списке доступных серверов", VpnServerID);
				}

				// Создаем копию списка серверов 
				List<CVpnServer> availableServers = new List<CVpnServer>(AppDatas_Api.List_VpnServers);
				_log.LogInformation("Создана копия списка серверов. Изначально доступно: {Count} серверов", availableServers.Count);

				// Удаляем все серверы, ID которых найдены в черном списке
				if (AppDatas_Api.List_BadVpnServers?.Count > 0)
				{
					// Holds the count before filtering so the log can report how many were
					// removed, e.g. 5 servers with 2 blacklisted leaves 3 and logs 2 removed.
					int removedCount = availableServers.Count;
					availableServers.RemoveAll(x => AppDatas_Api.List_BadVpnServers.Any(b => b.ID == x.ID));
					_log.LogInformation("Удалены серверы из черного списка. Осталось доступных: {Count} (удалено: {RemovedCount})", 
						availableServers.Count, removedCount - availableServers.Count);
				}

				// Если после добавления проблемного сервера список доступных серверов становится пустым,
				// очищаем черный список (сбрасываем статус всех серверов)
				if (availableServers.Count == 0)
				{
					_log.LogWarning("Не осталось доступных серверов после фильтрации черного списка. Очистка черного списка.");
					// Returns without trying any server, so the next call starts again with an
					// empty blacklist and the full server list.
					AppDatas_Api.List_BadVpnServers?.Clear();
					return null;
				}

				// Подключение к следующему серверу из списка доступных
				_log.LogInformation($"Попытка подключения к первому доступному серверу из {availableServers.Count} доступных");
				// Bridges the event-based Action_Vpn_Connect into an awaitable result: success
				// completes it with a server, and each of the four error events completes it with
				// null.
				TaskCompletionSource<CVpnServer> tcs = new TaskCompletionSource<CVpnServer>();

				var action = new Action_Vpn_Connect();
				_log.LogInformation("Создан экземпляр Action_Vpn_Connect");

				// Every handler calls this before completing the task, so later events from the
				// same action no longer reach these local handlers.
				void Cleanup()
				{
					_log.LogDebug("Очистка подписок на события");
					action.Ev_OK_Connection -= OnConnectionSuccess;
					action.Ev_Err_NoAuth -= OnNoAuth;
					action.Ev_Err_NotServers -= OnNotServers;
					action.Ev_Err_ServerOffline -= OnServerOffline;
					action.Ev_Err_ServerOffline_All -= OnServerOfflineAll;
				}

				void OnConnectionSuccess(object sender, EventArgs e)
				{
					_log.LogInformation("Событие: Успешное подключение к VPN серверу");
					Cleanup();
					// availableServers содержит все серверы кроме проблемного,
					// первый из них — сервер, к которому фактически подключились
					var connectedServer = availableServers.FirstOrDefault();
					if (connectedServer != null)
					{
						_log.LogInformation($"Подключение успешно. Сервер: ID={connectedServer.ID}, Country={connectedServer.Country}");
					}
					tcs.SetResult(connectedServer);
				}

				void OnNoAuth(object sender, EventArgs e)
				{
					_log.LogWarning("Событие: Ошибка аутентификации при подключении к VPN");
					Cleanup();
					tcs.SetResult(null);
				}

				void OnNotServers(object sender, EventArgs e)
				{
					_log.LogWarning("Событие: Нет доступных серверов для подключения");
					Cleanup();
					tcs.SetResult(null);
				}

				void OnServerOffline(object sender, EventArgs e)
				{
					_log.LogWarning("Событие: VPN сервер недоступен (offline)");
					Cleanup();
					tcs.SetResult(null);
				}

				void OnServerOfflineAll(object sender, EventArgs e)
				{
					_log.LogWarning("Событие: Все VPN серверы недоступны (offline)");
					Cleanup();
					tcs.SetResult(null);
				}

				// Subscriptions are made before Start_Once so that an event raised during the
				// start call is not missed.
				action.Ev_OK_Connection += OnConnectionSuccess;
				action.Ev_Err_NoAuth += OnNoAuth;
				action.Ev_Err_NotServers += OnNotServers;
				action.Ev_Err_ServerOffline += OnServerOffline;
				action.Ev_Err_ServerOffline_All += OnServerOfflineAll;
				_log.LogInformation("Подписка на события Action_Vpn_Connect выполнена");

				// Берем следующий сервер из отфильтрованного списка
				var firstAvailableServer = availableServers.FirstOrDefault();
				if (firstAvailableServer != null)
				{
					_log.LogInformation($"Запуск подключения к серверу: ID={firstAvailableServer.ID}, Country={firstAvailableServer.Country}");
					action.Start_Once(firstAvailableServer.ID, false);
				}
				else
				{
					_log.LogError("Не удалось получить первый доступный сервер для подключения");
					tcs.SetResult(null);
				}

				_log.LogInformation("Ожидание результата подключения...");
				// No timeout is applied here; completion depends on the action raising one of the
				// five subscribed events.
				var result = await tcs.Task;

				if (result != null)
				{
					_log.LogInformation("Подключение успешно установлено. Установка страны: " + result.Country);
					// Only the country is set here; the connected ID is not assigned in this
					// method.
					AppConfigWPF.ConnectedVpnServerCountry = result.Country;
					return result;
				}
				else
				{
					_log.LogWarning("Подключение к текущему серверу не удалось. Попытка подключения к следующему серверу...");

					// Если не удалось подключиться - пробуем следующий сервер
					int? nextServerId = availableServers.FirstOrDefault()?.ID;
					CVpnServer? serverResult;
					if (nextServerId != null)
					{
						_log.LogInformation($"Рекурсивный вызов NextWorkingServer с новым ServerID: {nextServerId}");
						serverResult = await NextWorkingServer(nextServerId.Value, true);
					}
					else
					{
						_log.LogWarning("Нет следующего сервера для попытки подключения");
						serverResult = null;
					}

					return serverResult;
				}
			}
			_log.LogInformation("Не выполняется условие для переключения сервера (не подключены и IgnoreVPN=false)");
			_log.LogInformation("Завершение NextWorkingServer с результатом: null");
			return null;
        }

        /// <summary>
        /// Интелектуальное ожидание доступности интернет-соединения с таймаутом
        /// </summary>
        private static async Task WaitForInternetConnection()
        {
            // Polls the shared InetAviable flag once a second for at most 30 seconds.
            const int timeoutMs = 30000; // 30 секунд таймаут
            const int checkIntervalMs = 1000; // проверка каждую секунду
            var cts = new System.Threading.CancellationTokenSource(timeoutMs);
            
            while (!cts.IsCancellationRequested)
            {
                if (AppConfigWPF.InetAviable)
                {
                    return; // интернет доступен
                }
                
                // When the token's timeout elapses during this delay, the cancellation surfaces as
                // an OperationCanceledException subtype, which the caller handles the same as the
                // explicit throw after the loop.
                await Task.Delay(checkIntervalMs, cts.Token);
            }
            
            throw new OperationCanceledException("Timeout waiting for internet connection");
        }

        /// <summary>
        /// Проверка VPN серверов на доступность.
        /// </summary>
        public static void CheckVPNAviable()
        {
            //если интернет выключен, то не будем проверять VPN т.к. у нас нет точи возможности это проверить.
            if (AppConfigWPF.InetAviable)
            {
                // Skips probing entirely when internet is down, leaving every server's previous
                // Flag_isAviable and PingTime unchanged.
                var vpnServer_bl = new EVRINO.Belsatix.Busines.VpnServers();

                if(AppDatas_Api.List_VpnServers == null || AppDatas_Api.List_VpnServers.Count == 0)
				{
					return;
				}

				foreach (var vpnServer in AppDatas_Api.List_VpnServers)
                {
                    string url;
                    // Type IDs 2, 3 and 4 select the ShadowSocks, Vless and Trojan config getter;
                    // servers of any other type are left untouched. All three branches apply the
                    // same probe-and-record steps.
                    switch (vpnServer.VpnServer_TypeID)
                    {
                        case 2:
                            url = vpnServer_bl.GetConfig_SS(vpnServer.ID);
                            if (!string.IsNullOrWhiteSpace(url))
                            {
                                var (status, ip, port) = GetIpAndPort(url);
                                // PingTime is the wall-clock duration of the blocking TCP connect
                                // check in milliseconds, so servers are probed one after another
                                // and each can take up to AppConsts.Timeout_TcpConnection.
                                var start = DateTime.Now;
                                var result = H_Connection.CheckConnectionToIpAndPort(ip, port, AppConsts.Timeout_TcpConnection);
                                var end = DateTime.Now;

                                if (result)
                                {
                                    vpnServer.Flag_isAviable = true;
                                    vpnServer.PingTime = (int)(end - start).TotalMilliseconds;
                                }
                                else
                                {
                                    vpnServer.Flag_isAviable = false;
                                    vpnServer.PingTime = 0;
                                }
                            }
                            else
                            {
                                // A server without a config URL is marked unavailable with zero
                                // latency, the same as a failed probe.
                                vpnServer.Flag_isAviable = false;
                                vpnServer.PingTime = 0;
                            }

                            break;
                        case 3:
                            url = vpnServer_bl.GetConfig_Vless(vpnServer.ID);
                            if (!string.IsNullOrWhiteSpace(url))
                            {
                                var (status, ip, port) = GetIpAndPort(url);
                                var start = DateTime.Now;
                                var result = H_Connection.CheckConnectionToIpAndPort(ip, port, AppConsts.Timeout_TcpConnection);
                                var end = DateTime.Now;
                                if (result)
                                {
                                    vpnServer.Flag_isAviable = true;
                                    vpnServer.PingTime = (int)(end - start).TotalMilliseconds;
                                }
                                else
                                {
                                    vpnServer.Flag_isAviable = false;
                                    vpnServer.PingTime = 0;
                                }
                            }
                            else
                            {
                                vpnServer.Flag_isAviable = false;
                                vpnServer.PingTime = 0;
                            }
                            break;
                        case 4:
                            url = vpnServer_bl.GetConfig_Trojan(vpnServer.ID);
                            if (!string.IsNullOrWhiteSpace(url))
                            {
                                var (status, ip, port) = GetIpAndPort(url);
                                var start = DateTime.Now;
                                var result = H_Connection.CheckConnectionToIpAndPort(ip, port, AppConsts.Timeout_TcpConnection);
                                var end = DateTime.Now;
                                if (result)
                                {
                                    vpnServer.Flag_isAviable = true;
                                    vpnServer.PingTime = (int)(end - start).TotalMilliseconds;
                                }
                                else
                                {
                                    vpnServer.Flag_isAviable = false;
                                    vpnServer.PingTime = 0;
                                }
                            }
                            else
                            {
                                vpnServer.Flag_isAviable = false;
                                vpnServer.PingTime = 0;
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        public static void StopVpn()
        {
            // Session end is logged first, while ConnectedVpnServerID is still set; a failure
            // there is logged and does not stop the teardown.
            if (AppConfigWPF.ConnectedVpnServerID != null)
            {
                int serverId = AppConfigWPF.ConnectedVpnServerID.Value;
                _log.LogInformation("Остановка VPN для сервера ID={ServerId}. Логирование Logs_Stop.", serverId);
                try
                {
                    _bl_VpnServer_Log.Logs_Stop(serverId.ToString());
                }
                catch (Exception ex)
                {
                    _log.LogError(ex, "Ошибка при вызове Logs_Stop для сервера ID={ServerId}", serverId);
                }
            }
            else
            {
                _log.LogDebug("Нет активного VPN-соединения для остановки.");
            }

            // Each client is disconnected only if it reports an active connection, and the system
            // proxy is removed only if one is set.
            if (H_Vpn_Vless.CheckConnection())
            {
                H_Vpn_Vless.Disconnect();
            }

            if (H_Vpn_ShadowSocks.CheckConnection())
            {
                H_Vpn_ShadowSocks.Disconnect();
            }

            if (H_Vpn_SingBox.CheckConnection())
            {
                H_Vpn_SingBox.Disconnect();
            }

            if (H_ProxyKiller.CheckSysProxy())
            { 
                H_ProxyKiller.KillSysProxy();
            }

            // The shared connection state is cleared last, after all clients have been stopped.
            AppConfigWPF.ConnectedVpnServerCountry = null;
            AppConfigWPF.ConnectedVpnServerID = null;
        }

		/// <summary>
		/// Принудительная остановка всех VPN процессов и системного прокси
		/// без предварительной проверки активных соединений.
		/// </summary>
		public static void StopVpn_Forced()
		{
			if (AppConfigWPF.ConnectedVpnServerID != null)
			{
				int previousServerId = AppConfigWPF.ConnectedVpnServerID.Value;
				_log.LogInformation("Принудительная остановка VPN для сервера ID={ServerId}. Логирование Logs_Stop.", previousServerId);
				try
				{
					_bl_VpnServer_Log.Logs_Stop(previousServerId.ToString());
				}
				catch (Exception ex)
				{
					_log.LogError(ex, "Ошибка при вызове Logs_Stop для сервера ID={ServerId}", previousServerId);
				}
			}

			// Disconnect is called on every client and the proxy is killed regardless of their
			// current state.
			H_Vpn_Vless.Disconnect();
			H_Vpn_ShadowSocks.Disconnect();
			H_ProxyKiller.KillSysProxy();
			H_Vpn_SingBox.Disconnect();

			AppConfigWPF.ConnectedVpnServerID = null;
			AppConfigWPF.ConnectedVpnServerCountry = null;
		}
    }
}
