/*
 * Drives one static VlessKernel: it checks whether its proxy is enabled, connects either by VPN
 * server id or by a raw connection string, and disables the proxy. Both Connect overloads first
 * call CheckConnection and, if a session is live, Disconnect. They then generate a profile from
 * the connection string, enable the proxy, and return a fresh CheckConnection as the outcome. The
 * id overload also looks the server up in AppDatas_Api.List_VpnServers, fetches its vless config,
 * and probes the server's TCP port before touching the kernel.
 */
using log4net.Repository.Hierarchy;
using Microsoft.Extensions.Logging;
using VlessCore;
using VlessCore.Models;
using EVRINO.BelsaTix.Infos.OsParams.Helpers;
using EVRINO.Belsatix.App.Main.Common;
using EVRINO.Belsatix.Busines;
using EVRINO.Belsatix.Busines.Definitions;
using EVRINO.Belsatix.Common;

namespace EVRINO.Belsatix.App.Main.Helpers
{
    internal static class H_Vpn_Vless
    {
        private static readonly Microsoft.Extensions.Logging.ILogger _log = EVRINO.Belsatix.Common.AppLog.CreateLogger(typeof(H_Vpn_Vless));
        /// <summary>
        /// Shared log id for CheckConnection, Disconnect and Connect(string); it is set only when
        /// empty and never cleared here.
        /// </summary>
        private static string guid_logs = string.Empty;
        /// <summary>
        /// A single kernel for all calls, so the state IsEnabled reports is the one EnableProxy and
        /// DisableProxy change.
        /// </summary>
        private static readonly VlessKernel kernel = new VlessKernel();

        public static bool CheckConnection()
        {
            // Инициализация guid при сбросе
            if (string.IsNullOrWhiteSpace(guid_logs) == true)
            {
                guid_logs = Guid.NewGuid().ToString();
            }

            // Отладка
            _log.LogDebug(guid_logs + " - Запуск фукнции проверки Vvpn");

            // Выполнения
            bool result;
            try
            {
                // Blocks the calling thread on the async IsEnabled; Result wraps any failure in an
                // AggregateException, which the catch below logs and turns into false.
                result = kernel.IsEnabled().Result;

                // Отладка
                _log.LogDebug($"{guid_logs} - Функция проверки Vvpn выполнена, результат = '{result}'");
            }
            catch (Exception ex)
            {
                // Исключение
                _log.LogCritical(ex, guid_logs + " - Возникло исключение при проверке Vvpn соединения");

                // Результат
                return false;
            }

            // Результат
            return result;
        }
        /// <summary>
        /// Returns false at once when the server is missing or not of type id 3, has no config, or
        /// its port does not answer; an empty list sets result false and falls through. Exceptions
        /// from GetConfig_Vless, GetIpAndPort or the TCP probe are outside the try and fault the
        /// returned task.
        /// </summary>
        public static async Task<bool> Connect(int VpnServerID)
        {
            // Инициализация guid при сбросе
            string guid_logs = Guid.NewGuid().ToString();

            // Информация о том, какие данные были переданы в метод
            string loginfo = $"VpnServerID='{VpnServerID}'";

            // Отладка
            _log.LogDebug(guid_logs + " - Вызвана функция запуска VPN # " + loginfo);

            // проверка подключения
            if (H_Vpn_Vless.CheckConnection())
            {
                // Отладка
                _log.LogDebug(guid_logs + " - VVpn уже был соединён, запрошено отключение # " + loginfo);

                // Отключаем
                H_Vpn_Vless.Disconnect();

                // Отладка
                _log.LogDebug(guid_logs + " - VVpn отключение завершено # " + loginfo);
            }

            // запускаем 
            bool result = false;
            if (AppDatas_Api.List_VpnServers != null && AppDatas_Api.List_VpnServers.Count > 0)
            {
                // Получение сервиса из списка
                CVpnServer vpnServer = AppDatas_Api.List_VpnServers.Where(x => x.ID == VpnServerID).FirstOrDefault();

                // Проверка сервера и его типа
                if (vpnServer != null && vpnServer.VpnServer_TypeID == 3)
                {
                    // Получение строки соединения
                    string connection = new VpnServers().GetConfig_Vless(vpnServer.ID);

                    // Проверка
                    if (connection != null)
                    {
                        // получаем информацию о сервере из конфига vless 
                        (bool successm, string ip, int port) = H_Vpn.GetIpAndPort(connection);

                        // быстрая проверка на соединение
                        bool tcp_success = H_Connection.CheckConnectionToIpAndPort(ip, port, AppConsts.Timeout_TcpConnection);
                        // An unreachable port ends the call here, before any config is generated,
                        // even though the old session has already been stopped above.
                        if (!tcp_success)
                        {
                            _log.LogInformation(guid_logs + " - Не удалось подключиться к порту Vvpn # " + loginfo);
                            return false;
                        }

                        // соединяемся    
                        try
                        {
                            // Подключение
                            ProfileItem profile = await kernel.GenerateConfig(connection);

                            // Проверка
                            if (profile == null)
                            {
                                // GenerateConfig returned no profile, so EnableProxy is skipped
                                // and the call reports failure.
                                _log.LogInformation(guid_logs + " - Не удалось создать профиль Vvpn # " + loginfo);
                                return false;
                            }

                            // Подключение прокси
                            await kernel.EnableProxy();

                            // Повторная проверка подключения
                            result = CheckConnection();
                        }
                        catch (Exception ex)
                        {
                            // Исключение
                            _log.LogCritical(ex, guid_logs + " - Возникло исключение при Vvpn соединении  # " + loginfo);

                            // Отмена
                            result = false;
                        }
                    }
                    else
                    {
                        _log.LogWarning(guid_logs + " - Не удалось получить строку соединения к Vvpn # " + loginfo);
                        return false;
                    }
                }
                else
                {
                    // Reached both when no server has this ID and when the match's type id is not
                    // 3.
                    _log.LogWarning(guid_logs + " - Списко серверов VPN не пуст, но среди серверов нет Vvpn # " + loginfo);
                    return false;
                }
            }
            else
            {
                // This branch falls through to the final return instead of returning at once; the
                // outcome is the same false.
                _log.LogWarning(guid_logs + " - Списко серверов VPN Пуст # " + loginfo);
                result = false;
            }

            // Result 
            return result;
        }
        /// <summary>
        /// Same sequence as the id overload, minus the server lookup and TCP probe; the string
        /// itself is masked as *** in every log line.
        /// </summary>
        public static async Task<bool> Connect(string ConnectionString)
        {
            // Информация о том, какие данные были переданы в метод
            string loginfo = "ConnectionString='***' ";

            // Отладка
            _log.LogDebug(loginfo);

            // Отладка
            _log.LogDebug(guid_logs + " - Вызвана функция запуска VPN # " + loginfo);

            // проверка подключения
            if (H_Vpn_Vless.CheckConnection())
            {
                // Отладка
                _log.LogDebug(guid_logs + " - VVpn уже был соединён, запрошено отключение # " + loginfo);

                // Отключаем
                H_Vpn_Vless.Disconnect();

                // Отладка
                _log.LogDebug(guid_logs + " - VVpn отключение завершено # " + loginfo);
            }

            // соединяемся    
            try
            {
                // Подключение
                ProfileItem profile = await kernel.GenerateConfig(ConnectionString);

                // Проверка
                if (profile == null)
                {
                    _log.LogInformation(guid_logs + " - Не удалось создать профиль Vvpn # " + loginfo);
                    return false;
                }

                // Подключение прокси
                await kernel.EnableProxy();

                // Повторная проверка подключения
                return CheckConnection();
            }
            catch (Exception ex)
            {
                // Исключение
                _log.LogCritical(ex, guid_logs + " - Возникло исключение при Vvpn соединении  # " + loginfo);

                // Отмена
                return false;
            }
        }


        /// <summary>
        /// Blocks until DisableProxy has finished, so Connect goes on only after it; exceptions are
        /// logged here and do not reach callers.
        /// </summary>
        public static void Disconnect()
        {
            // Инициализация guid при сбросе
            if (String.IsNullOrWhiteSpace(guid_logs) == true)
            {
                guid_logs = Guid.NewGuid().ToString();
            }

            // Отладка
            _log.LogDebug(guid_logs + " - запуск фукнции отключения Vvpn");

            // Выполнение
            try
            {
                // Task.Run starts DisableProxy off the caller's synchronization context before
                // blocking, so its continuations never need to resume on the thread this call is
                // holding.
                Task.Run(() => kernel.DisableProxy()).GetAwaiter().GetResult();

                // Отладка
                _log.LogDebug(guid_logs + " - VPN отключен");
            }
            catch (Exception ex)
            {
                // Исключение
                _log.LogCritical(ex, guid_logs + " - Возникло исключение при отключении Vvpn");
            }
        }
    }
}
