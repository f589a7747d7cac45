/*
 * Exposes three TempMail endpoints as typed calls. Each one builds a fixed path and a parameter
 * list, calls ApiTempMail_Get with Basic auth turned on, and wraps the returned data and success
 * flag in a CResult.
 */
using EVRINO.Belsatix.Busines.Api.v1_TempMail.Models;
using EVRINO.Belsatix.Busines.Api.v5.Models;
using EVRINO.Belsatix.Busines.Definitions._Results;
using EVRINO.Belsatix.Common;

namespace EVRINO.Belsatix.Busines.Api.v1_TempMail;

/// <summary>
/// Вызов методов TempMail 
/// </summary>
internal class Api_TempMail_v1
{
    private readonly Microsoft.Extensions.Logging.ILogger _log;

    public Api_TempMail_v1()
    {
        _log = AppLog.CreateLogger(GetType());
    }

    /// <summary>
    /// Получить TempMail Email по ClientID
    /// </summary>
    public CResult<string?> TempMail_GetNewEMail(int? ClientID)
    {
        var Path = "/Temp_Mail/GetNewEmail_ByClientID";

        var List_Params = new List<KeyValuePair<string, string>>();

        // With no ClientID, the bare path is requested. With 42, the request goes to
        // /Temp_Mail/GetNewEmail_ByClientID/42.
        if (ClientID.HasValue) List_Params.Add(new KeyValuePair<string, string>("ClientID", ClientID.Value.ToString()));

        var Response = ApiTempMail_Get<string>.GetData_TempMail(List_Params, Path, true, out var IsRequestSuссess, out var Code);

        return new CResult<string?>(IsRequestSuссess) { Value = Response };
    }

    /// <summary>
    /// Получить все письма по TempMail Email (Или только новые)
    /// </summary>
    public CResult<List<Model_TempMail_Message_v1>?> TempMail_GetMessages(string? Email, bool Flag_New = false)
    {
        var Path = "/Temp_Mail/GetMessages_ByTempEmail";

        var List_Params = new List<KeyValuePair<string, string>>();

        if (Flag_New)
        {
            Email += "/1";
            Email = Email.Replace("@", "%40");
        }

        // The "/1" check drops the segment when Email was null or empty, so the bare path is
        // requested.
        if (!string.IsNullOrEmpty(Email) && Email != "/1") List_Params.Add(new KeyValuePair<string, string>("Email:", Email));

        var Response = ApiTempMail_Get<List<Model_TempMail_Message_v1>?>.GetData_TempMail(List_Params, Path, true, out var IsRequestSuссess, out var Code);

        return new CResult<List<Model_TempMail_Message_v1>?>(IsRequestSuссess) { Value = Response };
    }


    /// <summary>
    /// Удалить письмо по TempMail Email
    /// </summary>
    public CResult<bool> TempMail_DeleteMessage(string? ID)
    {
        var Path = "/Temp_Mail/DeleteMessage";

        var List_Params = new List<KeyValuePair<string, string>>();

        if (ID != null) List_Params.Add(new KeyValuePair<string, string>("MessageID:", ID));

        // Value is false both on failure and when Status is not OK, so read it together with the
        // success flag.
        var Response = ApiTempMail_Get<bool>.GetData_TempMail(List_Params, Path, true, out var IsRequestSuссess, out var Code);

        return new CResult<bool>(IsRequestSuссess) { Value = Response };
    }
}
