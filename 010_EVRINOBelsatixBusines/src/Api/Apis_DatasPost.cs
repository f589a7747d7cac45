/*
 * Sends a synchronous HTTP POST with Input serialized as JSON by System.Net.Http.Json, then reads
 * the reply as a Result_v5 envelope with Newtonsoft.Json and unwraps Data when Status is "OK". The
 * client setup, Basic credentials, v5-to-v6 switch, 401 logout and out-value conventions match the
 * GET helpers. The difference is that the body is parsed for every status other than 401.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text;
using EVRINO.Belsatix.Busines.Api.v5.Models;
using EVRINO.Belsatix.Busines.Common;
using EVRINO.Belsatix.Busines.Helpers;
using EVRINO.Belsatix.Common;

namespace EVRINO.Belsatix.Busines.Api;

internal static class Apis_DatasPost<Input, Output>
{
    public static Output PostData(Input Datas, string Path, bool BasicAuthRequired, out bool IsRequestSuссess, out int? Code, bool Flag_UseV6 = false)
    {
        HttpClient Client = new HttpClient() { Timeout = TimeSpan.FromMilliseconds(5000) };
        Client.DefaultRequestHeaders.Clear();
        Client.DefaultRequestHeaders.ConnectionClose = true;

        if (BasicAuthRequired)
        {
            string Base64Auth = Convert.ToBase64String(Encoding.ASCII.GetBytes($"{AppProps.ClientID}:{AppProps.ClientGuid}"));
            Client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Base64Auth);
        }

        // The Uri is built outside the try block, so a malformed ApiUrl + Path throws to the
        // caller instead of being logged.
        Uri str_Uri = new Uri(AppProps.ApiUrl + Path);
        if (Flag_UseV6)
        {
            str_Uri = new Uri(str_Uri.ToString().Replace("v5", "v6"));
        }

        try
        {
            HttpResponseMessage res = Client.PostAsJsonAsync(str_Uri.ToString(), Datas).Result;

            if (res.StatusCode == HttpStatusCode.Unauthorized)
            {
                AppLog.CreateLogger(typeof(Apis_DatasPost<Input, Output>)).LogCritical("Ошибка авторизации");
                H_Logout.Logout();
                IsRequestSuссess = true;
                Code = null;
                return default;
            }

            // There is no 200 check here. An error status whose body parses as an envelope still
            // yields its Code and IsRequestSuссess true.
            string jsonPayload = res.Content.ReadAsStringAsync().Result;
            JsonSerializerSettings Settings_Serializer = new JsonSerializerSettings() { Error = Serializer_Error };
            Result_v5<Output> Res = JsonConvert.DeserializeObject<Result_v5<Output>>(jsonPayload, Settings_Serializer);

            if (Res != null)
            {
                Code = Res.Code;

                if (Res.Status == "OK")
                {
                    IsRequestSuссess = true;
                    return Res.Data;
                }

                IsRequestSuссess = true;
                return default;
            }

            IsRequestSuссess = true;
            Code = null;
            return default;
        }
        catch (Exception e)
        {
            AppLog.CreateLogger(typeof(Apis_DatasPost<Input, Output>)).LogCritical(e, "Ошибка в Post-запросе");
            IsRequestSuссess = false;
            Code = null;
            return default;
        }
    }

    /// <summary>
    /// This is the same logging-only handler as in the GET class. Json.NET rethrows the unhandled
    /// error, and PostData's catch turns it into default with IsRequestSuссess false.
    /// </summary>
    private static void Serializer_Error(object sender, Newtonsoft.Json.Serialization.ErrorEventArgs e)
    {
        var Logger = AppLog.CreateLogger(typeof(Apis_DatasPost<Input, Output>));
        if (Logger.IsEnabled(LogLevel.Critical))
        {
            Logger.LogCritical("{}", $"Ошибка сериализатора, Аргументы - {e}");
        }
    }
}
