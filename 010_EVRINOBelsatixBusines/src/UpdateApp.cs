using Microsoft.Extensions.Logging;
using EVRINO.Belsatix.Busines.Api.v5;
using EVRINO.Belsatix.Busines.Api.v5.Models.Update;
using EVRINO.Belsatix.Common;
using EVRINO.BelsaTix.Infos.Diagnostics;
using EVRINO.BelsaTix.Infos.OsParams;

namespace EVRINO.Belsatix.Busines;

/// <summary>
/// Запросы к апи за инфой об обновленимях в программе
/// </summary>
public class UpdateApp
{
    private readonly Microsoft.Extensions.Logging.ILogger _log;
    private readonly Api_UpdateApp_v5 _api_Update = new Api_UpdateApp_v5();

    /// <summary>
    /// Запросы к апи за инфой об обновленимях в программе
    /// </summary>
    public UpdateApp()
    {
        _log = AppLog.CreateLogger(GetType());
        _log.LogTrace("Constructor");
        _api_Update = new Api_UpdateApp_v5();
    }

    /// <summary>
    /// Проверить последнюю версию на сервере
    /// </summary>
    public Model_Update_LastVersionGet_v5 Update_LastVersion_Get(int? VersionCode)
    {
        // The OS type is always Windows here. VersionCode is passed on unchanged, including null.
        var R = _api_Update.LastVersion_Get((int?)EnumOsTypes.Windows, VersionCode);
        // A failed request returns null without logging. Only success with a null Value is logged.
        if (!R.IsSuccess)
        {
            return null;
        }
        if (R.Value != null)
        {
            return R.Value;
        }
        _log.LogError("Ошибка, запрос Update_LastVersion_Get завершился неуспешно");
        return null;
    }
}
