/*
 * Reports VPN connection lifecycle events (start, ok, error and stop) to the server through
 * Api_VPNServer_Log. Each method forwards its arguments to the API. When the call fails, the
 * method logs an error and returns null; otherwise it returns the call's boolean value. Null
 * therefore means the report did not go through.
 */
using Microsoft.Extensions.Logging;
using EVRINO.Belsatix.Busines.Api.v6;
using EVRINO.Belsatix.Common;

namespace EVRINO.Belsatix.Busines;

/// <summary>
/// Логи подключения к серверу.
/// </summary>
public class VPNServer_Log
{
    private readonly Microsoft.Extensions.Logging.ILogger _log;
    private readonly Api_VPNServer_Log bl_api_VPNServer_Log_v6 = new Api_VPNServer_Log();

    /// <summary>
    /// Логи подключения к серверу.
    /// </summary>
    public VPNServer_Log()
    {
        _log = AppLog.CreateLogger(GetType());
        _log.LogTrace("Constructor");
    }

    /// <summary>
    /// Активирован, но подключение ещё не выполнились.
    /// </summary>
    public bool ? Logs_Start(string VpnServerID)
    {
        var R = bl_api_VPNServer_Log_v6.Logs_Start(VpnServerID);
        if (!R.IsSuccess)
        {
            _log.LogError("Ошибка при вызове Logs_Start");
            return null;
        }
        return R.Value;

    }

    /// <summary>
    /// Reports the Ok event for the server, with the same failure handling as Logs_Start; the
    /// server ID is passed as a string.
    /// </summary>
    public bool ? Logs_Ok(string VpnServerID)
    {
        var R = bl_api_VPNServer_Log_v6.Logs_Ok(VpnServerID);
        if (!R.IsSuccess)
        {
            _log.LogError("Ошибка при вызове Logs_Ok");
            return null;
        }
        return R.Value;
    }

    /// <summary>
    /// Была ошибка при запуске vpn.
    /// </summary>
    public bool ? Logs_Error(int VpnServerID, string Name)
    {
        // Unlike the other events, this one takes a numeric server ID together with a Name, and
        // both are passed straight to the API.
        var R = bl_api_VPNServer_Log_v6.Logs_Error(VpnServerID, Name);
        if (!R.IsSuccess)
        {
            _log.LogError("Ошибка при вызове Logs_Error");
            return null;
        }
        return R.Value;
    }

    /// <summary>
    /// Vpn был отключен.
    /// </summary>
    public bool ? Logs_Stop(string VpnServerID)
    {
        var R = bl_api_VPNServer_Log_v6.Logs_Stop(VpnServerID);
        if (!R.IsSuccess)
        {
            _log.LogError("Ошибка при вызове Logs_Stop");
            return null;
        }
        return R.Value;
    }
}
