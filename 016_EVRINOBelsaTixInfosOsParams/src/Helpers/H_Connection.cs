using System.Net.Sockets;
using Microsoft.Extensions.Logging;
using EVRINO.Belsatix.Common;

namespace EVRINO.BelsaTix.Infos.OsParams.Helpers
{
    /// <summary>
    /// Проверка доступности узла по TCP
    /// </summary>
    public static class H_Connection
    {
        private static readonly ILogger _log = AppLog.CreateLogger(typeof(H_Connection));

        /// <summary>
        /// True when a TCP connection to ip:port opens within timeoutMs; the connection is closed
        /// at once. A refused, failed or late connection gives false.
        /// </summary>
        public static bool CheckConnectionToIpAndPort(string ip, int port, int timeoutMs)
        {
            try
            {
                using var client = new TcpClient();
                using var cts = new CancellationTokenSource(timeoutMs);
                client.ConnectAsync(ip, port, cts.Token).AsTask().GetAwaiter().GetResult();
                return client.Connected;
            }
            catch (Exception ex)
            {
                _log.LogDebug("Нет соединения с {Ip}:{Port} ~ {Message}", ip, port, ex.Message);
                return false;
            }
        }
    }
}
