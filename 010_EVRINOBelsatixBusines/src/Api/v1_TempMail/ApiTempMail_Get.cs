/*
 * Sends a blocking GET to the TempMail API and unwraps the Result_v5 envelope into the typed
 * Output. Each call builds its own HttpClient, optionally with Basic credentials, normalizes the
 * AppProps base URL plus Path, and appends parameter values as path segments. IsRequestSuссess is
 * true when the server answered 200 or 401, and false on a bad URL, any other status or an
 * exception. Code is set only from a parsed 200 body.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System.Net;
using System.Text;
using EVRINO.Belsatix.Busines.Api.v5.Models;
using EVRINO.Belsatix.Busines.Common;
using EVRINO.Belsatix.Busines.Helpers;
using EVRINO.Belsatix.Common;

namespace EVRINO.Belsatix.Busines.Api.v1_TempMail;

/// <summary>
/// Output is the type of the envelope's Data field, chosen per endpoint, such as string, bool or a
/// message list.
/// </summary>
internal static class ApiTempMail_Get<Output>
{
    // простой Get-запрос без токена, но с базовой авторизацией
    public static Output? GetData_TempMail(List<KeyValuePair<string, string>> List_Params, string Path, bool BasicAuthRequired, out bool IsRequestSuссess, out int? Code)
    {
        // A request slower than 5000 ms throws, and the outer catch reports it as a failure.
        var client = new HttpClient { Timeout = TimeSpan.FromMilliseconds(5000) };

        client.DefaultRequestHeaders.Clear();
        client.DefaultRequestHeaders.ConnectionClose = true;

        if (BasicAuthRequired)
        {
            // This is the Basic scheme: the user:password pair is ASCII-encoded, then
            // Base64-encoded into the Authorization header.
            var Creds = Convert.ToBase64String(Encoding.ASCII.GetBytes("TEMPMAIL_USERNAME:TEMPMAIL_PASSWORD"));
            client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", Creds);
        }


        var Request_URL = AppProps.ApiTempMailUrl + Path;

        try
        {
            // Uri parsing rejects a malformed or relative address before any request is sent. The
            // parameters are appended only after this step, so they are not escaped here.
            Request_URL = new Uri(Request_URL).ToString();
        }
        catch (Exception ex)
        {
            var _log = AppLog.CreateLogger(typeof(Apis_DatasGet<Output>));
            _log.LogCritical(ex, "Ошибка в формировании URL в Get-запросе TempMail");
            IsRequestSuссess = false;
            Code = null;
            return default;
        }

        if (List_Params != null && List_Params.Count > 0)
        {
            foreach (var pair in List_Params)
            {
                // Keys are ignored and each value becomes a path segment. For example, Path
                // /Temp_Mail/DeleteMessage with value 7 gives .../Temp_Mail/DeleteMessage/7.
                Request_URL += ($"/{pair.Value}");
            }
        }

        try
        {
            var response = client.GetAsync(Request_URL).Result;

            // A 401 triggers logout and returns no data, but still reports the request as
            // completed with a null code.
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                var _log = AppLog.CreateLogger(typeof(Apis_DatasGet<Output>));
                _log.LogError("Ошибка авторизации");
                H_Logout.Logout();
                IsRequestSuссess = true;
                Code = null;
                return default;
            }

            if (response.StatusCode == HttpStatusCode.OK)
            {
                string Content = response.Content.ReadAsStringAsync().Result;

                var Serializer_Settings = new JsonSerializerSettings()
                {
                    Error = Serializer_Error
                };

                // Code is taken from the envelope whatever its status, but Data is returned only
                // when Status equals "OK".
                Result_v5<Output>? List_Result = JsonConvert.DeserializeObject<Result_v5<Output>>(Content, Serializer_Settings);

                if (List_Result != null)
                {
                    Code = List_Result.Code;

                    if (List_Result.Status == "OK")
                    {
                        IsRequestSuссess = true;
                        return List_Result.Data ?? default;
                    }

                    IsRequestSuссess = true;
                    return default;
                }

                IsRequestSuссess = true;
                Code = null;
                return default;
            }

            var _log2 = AppLog.CreateLogger(typeof(Apis_DatasGet<Output>));
            _log2.LogError($"Ошибка, Статус запроса - {response.StatusCode}");

            IsRequestSuссess = false;
            Code = null;
            return default;
        }
        catch (Exception ex)
        {
            var _log = AppLog.CreateLogger(typeof(Apis_DatasGet<Output>));
            _log.LogCritical(ex, "Ошибка в Get-запросе");

            IsRequestSuссess = false;
            Code = null;
            return default;
        }

        // Logs each deserialization error. It does not mark the error as handled, so Json.NET
        // still throws and the outer catch returns a failure.
        static void Serializer_Error(object? sender, Newtonsoft.Json.Serialization.ErrorEventArgs e)
        {
            var _log = AppLog.CreateLogger(typeof(Apis_DatasGet<Output>));
            if (_log.IsEnabled(Microsoft.Extensions.Logging.LogLevel.Critical))
            {
                _log.LogCritical($"Ошибка сериализатора, Аргументы - {e}");
            }
        }
    }
}
