using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using EVRINO.Belsatix.Busines.Api.v5;
using EVRINO.Belsatix.Busines.Definitions;
using EVRINO.Belsatix.Common;

namespace EVRINO.Belsatix.Busines;

/// <summary>
/// Класс для работы с версиями приложения из списка версий.
/// </summary>
public class Versions
{
    private readonly Microsoft.Extensions.Logging.ILogger _log;
    private readonly Api_Versions_v5 _api_Versions_v5;

    /// <summary>
    /// Класс для работы с версиями приложения из списка версий.
    /// </summary>
    public Versions()
    {
        _log = AppLog.CreateLogger(GetType());
        _api_Versions_v5 = new Api_Versions_v5();
    }

    /// <summary>
    /// Получает информацию о версии приложения из API.
    /// </summary>
    public CVersion ? GetVersionInfo()
    {
        // A failed request returns null without logging.
        var R = _api_Versions_v5.GetVersionInfo();
        if (!R.IsSuccess)
        {
            return null;
        }

        if (R.Value != null)
        {
            // Missing lists and strings become empty rather than null, so callers can iterate
            // DownloadUrls and read FileHash or Version without null checks. VersionNum and
            // Flag_isForce are copied as is.
            return new CVersion
            {
                VersionNum = R.Value.VerNum,
                DownloadUrls = R.Value.DownloadUrls ?? new List<string>(),
                FileHash = R.Value.FileHash ?? string.Empty,
                Flag_isForce = R.Value.Flag_isForce,
                Version = R.Value.Version ?? string.Empty
            };
        }

        // Reached only when the request succeeded but returned no value.
        _log.LogError("Не удалось получить данные о версии.");
        return null;
    }
}
