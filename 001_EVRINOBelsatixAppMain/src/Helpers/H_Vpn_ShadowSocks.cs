/*
 * Wraps ShadowSocks_Kernel start, stop and status calls with debug logging; exceptions from the
 * check and start calls are logged and turned into false. The static guid_logs tag is created
 * lazily and shared by CheckConnection and Disconnect, while each Connect call logs under its own
 * fresh tag. Connect first disconnects any live connection before starting a new one.
 */
using Microsoft.Extensions.Logging;
using EVRINO.Belsatix.Common;
using EVRINO.Belsatix.Others.ProxyKiller;

namespace EVRINO.Belsatix.App.Main.Helpers
{
    public class H_Vpn_ShadowSocks
    {
        private static readonly ILogger _log = AppLog.CreateLogger(typeof(H_Vpn_ShadowSocks));

        /// <summary>
        /// Once set, this tag is reused for all later CheckConnection and Disconnect calls in the
        /// process.
        /// </summary>
        private static string guid_logs = string.Empty;

        public static bool CheckConnection()
        {
            if (string.IsNullOrWhiteSpace(guid_logs))
            {
                guid_logs = Guid.NewGuid().ToString();
            }

            _log.LogDebug($"{guid_logs} - Запуск фукнции проверки Vvpn");

            bool t_result;

            try
            {
                t_result = ShadowSocks_Kernel.CheckConnection();
                _log.LogDebug($"{guid_logs} - Функция проверки Vvpn выполнена, результат = '{t_result}'");
            }
            catch (Exception ex)
            {
                _log.LogCritical(ex, $"{guid_logs} - Возникло исключение при проверке Vvpn соединения");
                return false;
            }

            return t_result;
        }

        public static bool Connect(string ConnectionString)
        {
            // This local shadows the static field, so Connect's own lines get a per-call tag while
            // the nested CheckConnection and Disconnect calls log under the shared one.
            string guid_logs = Guid.NewGuid().ToString();
            // Only the length is logged, never the connection string itself; a null string is
            // logged as length 0.
            string xinfo = $"ConnectionStringLength={ConnectionString?.Length ?? 0}";
            _log.LogDebug($"{guid_logs} - Вызвана функция запуска VPN # {xinfo}");

            if (CheckConnection())
            {
                _log.LogDebug($"{guid_logs} - VVpn уже был соединён, запрошено отключение # {xinfo}");
                Disconnect();
                _log.LogDebug($"{guid_logs} - VVpn отключение завершено # {xinfo}");
            }

            try
            {
                return ShadowSocks_Kernel.Start(ConnectionString);

            }
            catch (Exception ex)
            {
                _log.LogCritical(ex, $"{guid_logs} - Возникло исключение при ShadowSocks соединении  # {xinfo}");
                return false;
            }
        }

        public static bool Disconnect()
        {
            if (string.IsNullOrWhiteSpace(guid_logs))
            {
                guid_logs = Guid.NewGuid().ToString();
            }

            _log.LogDebug($"{guid_logs} - запуск фукнции отключения Vvpn");

            // Unlike the check and start calls, Stop is not wrapped in try/catch, so its
            // exceptions reach the caller.
            bool result = ShadowSocks_Kernel.Stop();

            if (result)
            {
                _log.LogDebug($"{guid_logs} - VPN отключен");
            }
            else
            {
                _log.LogWarning($"{guid_logs} - VPN не удалось отключить");
            }

            return result;
        }
    }
}
