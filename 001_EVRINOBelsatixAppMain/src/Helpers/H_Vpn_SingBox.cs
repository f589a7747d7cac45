/*
 * Wraps the sing-box kernel calls with logging and exception handling: CheckConnection and
 * Disconnect report the kernel's bool, and Connect stops any live session before starting a new
 * one. Connect calls CheckConnection and Disconnect in that order. It then merges the caller's URL
 * and IP exception lists with the API addresses from AppProps and hands them to SingBox_Kernel.
 * CheckConnection and Disconnect share the static guid_logs id, while each Connect call logs under
 * its own fresh id.
 */
using log4net.Repository.Hierarchy;
using Microsoft.Extensions.Logging;
using System.Net.Http.Json;
using VlessCore;
using EVRINO.Belsatix.Busines;
using EVRINO.Belsatix.Busines.Common;
using EVRINO.Belsatix.Common;
using EVRINO.Belsatix.Others.Sing_Box;
using EVRINO.BelsaTix.Infos.OsParams.Helpers;

namespace EVRINO.Belsatix.App.Main.Helpers
{
    internal static class H_Vpn_SingBox
    {
        private static readonly Microsoft.Extensions.Logging.ILogger _log = EVRINO.Belsatix.Common.AppLog.CreateLogger(typeof(H_Vpn_Vless));
        /// <summary>
        /// Created on first use by CheckConnection or Disconnect and never cleared here, so their
        /// log lines share one id for the whole process.
        /// </summary>
        private static string guid_logs = string.Empty;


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
                // Any exception from the kernel check is logged and turned into false, so callers
                // see "not connected" rather than an error.
                result = SingBox_Kernel.CheckConnection();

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
        public static bool Connect(string ConnectionString, List<string> UrlExceptions = null, List<string> IpExceptions = null)
        {
            // GUID для логов
            string logId = Guid.NewGuid().ToString();

            // Предварительная проверка
            if (string.IsNullOrWhiteSpace(ConnectionString))
            {
                _log.LogWarning("{LogId} - Пустая строка подключения.", logId);
                // Returns before touching any existing connection, so an empty string leaves a
                // running session as it is.
                return false;
            }

            // Определяем тип подключения
            bool isTrojan = ConnectionString.StartsWith("trojan://", StringComparison.OrdinalIgnoreCase);

            // Отладка
            _log.LogDebug("{LogId} - Запрошено подключение. Ядро: {Kernel}.",
                logId, isTrojan ? "sing-box-trojan" : "sing-box");





            try
            {
                // Проверяем подключение
                if (CheckConnection() == true)
                {
                    // отключаем
                    Disconnect();

                    // Отладка
                    _log.LogDebug("{LogId} - Предыдущее подключение отключено.", logId);
                }

                // Берём списки URL/IP
                List<string> urls = (UrlExceptions ?? new List<string>()).ToList();
                List<string> ips = (IpExceptions ?? new List<string>()).ToList();

                // Добавляем URL API
                urls.AddRange(AppProps.List_ApiUrls);

                // Добавляем IP API
                ips.AddRange(AppProps.List_ApiIps);

                if (isTrojan == true)
                {
                    return SingBox_Kernel.Start_Trojan(ConnectionString, urls, ips);
                }
                else
                {
                    return SingBox_Kernel.Start_Trojan(ConnectionString, urls, ips);
                }
            }
            catch (Exception ex)
            {
                // Исключение
                _log.LogCritical(ex, "{LogId} - Ошибка подключения VPN.", logId);

                // Результат
                return false;
            }
        }
        /// <summary>
        /// Stop is not wrapped in try/catch here; when called from Connect, its exceptions are
        /// caught by Connect's own handler.
        /// </summary>
        public static bool Disconnect()
        {
            // Инициализация guid при сбросе
            if (string.IsNullOrWhiteSpace(guid_logs) == true)
            {
                guid_logs = Guid.NewGuid().ToString();
            }

            // Отладка
            _log.LogDebug(guid_logs + " - запуск фукнции отключения Vvpn");

            // Выполнение
            bool result = EVRINO.Belsatix.Others.Sing_Box.SingBox_Kernel.Stop();

            // Проверка
            if (result == true)
            {
                // Отладка
                _log.LogDebug(guid_logs + " - VPN отключен");
            }
            else
            {
                // Отладка
                _log.LogWarning(guid_logs + " - VPN не удалось отключить");
            }

            // Результат
            return result;
        }
    }
}
