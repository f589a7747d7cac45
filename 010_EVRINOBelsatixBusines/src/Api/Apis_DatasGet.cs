/*
 * Sends synchronous HTTP GET requests to the configured API and turns the JSON reply into a typed
 * result, reporting the outcome through two out values. GetData expects the body to be a Result_v5
 * envelope and unwraps its Data when Status is "OK", while the GetData_Raw overloads deserialize
 * the body directly as Output. Each request builds its own HttpClient with a 5-second timeout and
 * Connection: close, optionally adds Basic credentials from AppProps, checks the URL through Uri,
 * appends query parameters, then blocks on the response. A 401 calls H_Logout.Logout(), and other
 * non-200 statuses, URL errors and exceptions return default with IsRequestSuссess false.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using EVRINO.Belsatix.Busines.Api.v5.Models;
using EVRINO.Belsatix.Busines.Common;
using EVRINO.Belsatix.Busines.Helpers;
using EVRINO.Belsatix.Common;

namespace EVRINO.Belsatix.Busines.Api;

internal static class Apis_DatasGet<Output>
{
    /// <summary>
    /// IsRequestSuссess is true whenever a response was received and handled (a 401, or a 200 whose
    /// envelope is null or has any Status), and false on URL, status or transport failure. Code is
    /// filled only from a non-null envelope.
    /// </summary>
    public static Output GetData(List<KeyValuePair<string, string>> List_Params, string Path, bool BasicAuthRequired, out bool IsRequestSuссess, out int? Code, bool Flag_UseV6 = false)
    {
        HttpClient Client = new HttpClient() { Timeout = TimeSpan.FromMilliseconds(5000) };
        Client.DefaultRequestHeaders.Clear();
        Client.DefaultRequestHeaders.ConnectionClose = true;

        if (BasicAuthRequired)
        {
            // The credentials are "ClientID:ClientGuid", encoded as ASCII bytes and then Base64,
            // and sent as the Basic Authorization header.
            string Base64Auth = Convert.ToBase64String(Encoding.ASCII.GetBytes($"{AppProps.ClientID}:{AppProps.ClientGuid}"));
            Client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Base64Auth);
        }

        string str_Uri = AppProps.ApiUrl + Path;
        if (Flag_UseV6)
        {
            // Replace swaps every "v5" in the whole URL, so ".../api/v5/items" becomes
            // ".../api/v6/items". A URL without "v5" is left unchanged.
            str_Uri = str_Uri.Replace("v5", "v6");
        }

        try
        {
            // Passing the string through Uri rejects a malformed or relative URL before any
            // request is sent. That case is logged and returns default with Code null.
            str_Uri = new Uri(str_Uri).ToString();
        }
        catch (Exception e)
        {
            AppLog.CreateLogger(typeof(Apis_DatasGet<Output>)).LogCritical(e, "Ошибка в формировании URL в Get-запросе");
            IsRequestSuссess = false;
            Code = null;
            return default;
        }

        // Parameters are concatenated without escaping, and each one is prefixed with "&", so
        // [("a","1"),("b","2")] appends "?&a=1&b=2". A null or empty list adds no "?".
        if (List_Params != null && List_Params.Count > 0)
        {
            str_Uri += "?";
            foreach (KeyValuePair<string, string> KeyValue in List_Params)
            {
                str_Uri += "&" + KeyValue.Key + "=" + KeyValue.Value;
            }
        }

        try
        {
            // .Result blocks the calling thread. A timeout after 5000 ms or a network error
            // surfaces as an exception, which the catch below handles.
            HttpResponseMessage res = Client.GetAsync(str_Uri).Result;

            if (res.StatusCode == HttpStatusCode.Unauthorized)
            {
                AppLog.CreateLogger(typeof(Apis_DatasGet<Output>)).LogError("Ошибка авторизации");
                // After logging out, the call still reports IsRequestSuссess true, so callers see
                // a completed request with default data and a null Code.
                H_Logout.Logout();
                IsRequestSuссess = true;
                Code = null;
                return default;
            }

            if (res.StatusCode == HttpStatusCode.OK)
            {
                string jsonstr = res.Content.ReadAsStringAsync().Result;
                JsonSerializerSettings Settings_Serializer = new JsonSerializerSettings() { Error = Serializer_Error };
                Result_v5<Output> Res = JsonConvert.DeserializeObject<Result_v5<Output>>(jsonstr, Settings_Serializer);

                if (Res != null)
                {
                    // Code is copied from the envelope even when Status is not "OK", so callers
                    // can inspect the server's code while receiving default data.
                    Code = Res.Code;

                    if (Res.Status == "OK")
                    {
                        IsRequestSuссess = true;
                        return Res.Data;
                    }
                    else
                    {
                        IsRequestSuссess = true;
                        return default;
                    }
                }
                else
                {
                    IsRequestSuссess = true;
                    Code = null;
                    return default;
                }
            }

            AppLog.CreateLogger(typeof(Apis_DatasGet<Output>)).LogError("{}", $"Ошибка, статус запроса - {res.StatusCode}");
            IsRequestSuссess = false;
            Code = null;
            return default;
        }
        catch (Exception e)
        {
            AppLog.CreateLogger(typeof(Apis_DatasGet<Output>)).LogCritical(e, "Ошибка в Get-запросе");
            IsRequestSuссess = false;
            Code = null;
            return default;
        }
    }

    public static Output GetData_Raw(List<KeyValuePair<string, string>> List_Params, string Path, bool BasicAuthRequired, out bool IsRequestSuссess, out int? Code)
    {
        // Prepends AppProps.ApiUrl to Path and delegates to the full overload. Unlike GetData,
        // this path has no v6 switch.
        return GetData_Raw(AppProps.ApiUrl + Path, List_Params, Path, BasicAuthRequired, out IsRequestSuссess, out Code);
    }

    public static Output GetData_Raw(string Url, List<KeyValuePair<string, string>> List_Params, string Path, bool BasicAuthRequired, out bool IsRequestSuссess, out int? Code)
    {
        HttpClient Client = new HttpClient() { Timeout = TimeSpan.FromMilliseconds(5000) };
        Client.DefaultRequestHeaders.Clear();
        Client.DefaultRequestHeaders.ConnectionClose = true;

        if (BasicAuthRequired)
        {
            string Base64Auth = Convert.ToBase64String(Encoding.ASCII.GetBytes($"{AppProps.ClientID}:{AppProps.ClientGuid}"));
            Client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Base64Auth);
        }

        string str_Uri = Url;
        try
        {
            str_Uri = (new Uri(Url)).ToString();
        }
        catch
        {
            AppLog.CreateLogger(typeof(Apis_DatasGet<Output>)).LogCritical("Ошибка в формировании URL в GetData_Raw-запросе");
            IsRequestSuссess = false;
            Code = null;
            return default;
        }

        if (List_Params != null && List_Params.Count > 0)
        {
            str_Uri += "?";
            foreach (KeyValuePair<string, string> KeyValue in List_Params)
            {
                str_Uri += "&" + KeyValue.Key + "=" + KeyValue.Value;
            }
        }

        try
        {
            HttpResponseMessage res = Client.GetAsync(str_Uri).Result;

            if (res.StatusCode == HttpStatusCode.Unauthorized)
            {
                AppLog.CreateLogger(typeof(Apis_DatasGet<Output>)).LogError("Ошибка авторизации");
                H_Logout.Logout();
                IsRequestSuссess = true;
                Code = null;
                return default;
            }

            if (res.StatusCode == HttpStatusCode.OK)
            {
                string jsonstr = res.Content.ReadAsStringAsync().Result;
                JsonSerializerSettings Settings_Serializer = new JsonSerializerSettings() { Error = Serializer_Error };
                // There is no envelope here: the whole body is deserialized as Output, so Code is
                // always null on this path.
                Output Res = JsonConvert.DeserializeObject<Output>(jsonstr, Settings_Serializer);

                if (Res != null)
                {
                    Code = null;
                    IsRequestSuссess = true;
                    return Res;
                }
                else
                {
                    IsRequestSuссess = true;
                    Code = null;
                    return default;
                }
            }

            AppLog.CreateLogger(typeof(Apis_DatasGet<Output>)).LogError("{}", $"Ошибка, статус запроса - {res.StatusCode}");
            IsRequestSuссess = false;
            Code = null;
            return default;
        }
        catch (Exception e)
        {
            AppLog.CreateLogger(typeof(Apis_DatasGet<Output>)).LogCritical(e, "Ошибка в Get-запросе");
            IsRequestSuссess = false;
            Code = null;
            return default;
        }
    }

    /// <summary>
    /// Only logs the Json.NET error at Critical level. Because e.ErrorContext.Handled is never set,
    /// Json.NET rethrows the error, and the caller's catch returns default with IsRequestSuссess
    /// false.
    /// </summary>
    private static void Serializer_Error(object sender, Newtonsoft.Json.Serialization.ErrorEventArgs e)
    {
        var Logger = AppLog.CreateLogger(typeof(Apis_DatasGet<Output>));
        if (Logger.IsEnabled(LogLevel.Critical))
        {
            Logger.LogCritical("{}", $"Ошибка сериализатора, Аргументы - {e}");
        }
    }
}
