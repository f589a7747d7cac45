/*
 * Wraps the temp-mail API client. Each method forwards its arguments to Api_TempMail_v1 and
 * unwraps the result into a plain value, returning null when the call reports failure.
 */
using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using EVRINO.Belsatix.Busines.Api.v1_TempMail;
using EVRINO.Belsatix.Busines.Api.v1_TempMail.Models;
using EVRINO.Belsatix.Common;
using EVRINO.BelsaTix.Infos.Diagnostics;

namespace EVRINO.Belsatix.Busines;

/// <summary>
/// Одноразовая почта с хранением сообщений
/// </summary>
public class TempMail
{
    private readonly Microsoft.Extensions.Logging.ILogger _log;
    private readonly Api_TempMail_v1 _api_TempMail = new Api_TempMail_v1();

    /// <summary>
    /// Одноразовая почта с хранением сообщений
    /// </summary>
    public TempMail()
    {
        _log = AppLog.CreateLogger(GetType());
        _log.LogTrace("Constructor");
        _api_TempMail = new Api_TempMail_v1();
    }

    /// <summary>
    /// Получить новый емаил адрес
    /// </summary>
    /// <param name="ClientID"></param>
    /// <returns></returns>
    public string TempMail_GetNewEMail(int? ClientID)
    {
        var R = _api_TempMail.TempMail_GetNewEMail(ClientID);
        // A failed call returns null without logging; only a successful call that carries a null
        // value is logged as an error.
        if (!R.IsSuccess)
        {
            return null;
        }
        if (R.Value != null)
        {
            return R.Value;
        }
        _log.LogError("Ошибка, запрос TempMail_GetNewEMail завершился неуспешно");
        return null;
    }

    /// <summary>
    /// Получить список сообщений
    /// </summary>
    /// <param name="Email"></param>
    /// <param name="Flag_New"></param>
    /// <returns></returns>
    public List<Model_TempMail_Message_v1> TempMail_GetMessages(string Email, bool Flag_New = false)
    {
        var R = _api_TempMail.TempMail_GetMessages(Email, Flag_New);
        if (!R.IsSuccess)
        {
            return null;
        }
        if (R.Value != null)
        {
            return R.Value;
        }
        _log.LogError("Ошибка, запрос TempMail_GetMessages завершился неуспешно");
        return null;
    }

    /// <summary>
    /// Удалить одно сообщение
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    public bool? TempMail_DeleteMessage(string ID)
    {
        // A null, empty or whitespace ID returns null without calling the API, so null covers both
        // bad input and a failed request.
        if (string.IsNullOrWhiteSpace(ID))
            return null;
        var R = _api_TempMail.TempMail_DeleteMessage(ID);
        if (!R.IsSuccess)
        {
            return null;
        }
        // Unlike the other two methods, a successful result's Value is passed through without a
        // null check or a log entry.
        return R.Value;
    }
}
