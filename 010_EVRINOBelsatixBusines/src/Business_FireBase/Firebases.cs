using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using EVRINO.Belsatix.Common;

namespace EVRINO.Belsatix.Business_FireBase;

/// <summary>
/// Список адресов API сервера. It is read as JSON from the address in AppConfig.FB_ApiListUrl
/// (the remote store the list is kept in is not part of the program).
/// </summary>
public class Firebases
{
    private static readonly ILogger _log = AppLog.CreateLogger(typeof(Firebases));

    /// <summary>Последний прочитанный список (null - ещё не прочитан)</summary>
    private CFireBase_ApiUrls? _apiUrls;

    /// <summary>Прочитать список адресов Api</summary>
    /// <returns>Был ли список успешно прочитан</returns>
    public bool UpdateDataFromFirebase()
    {
        var Url = AppConfig.FB_ApiListUrl;
        if (string.IsNullOrWhiteSpace(Url))
        {
            _log.LogWarning("Адрес списка Api не задан");
            return false;
        }

        HttpClient client = new()
        {
            Timeout = TimeSpan.FromMilliseconds(5000)
        };
        try
        {
            var t = client.GetAsync(Url).Result;
            t.EnsureSuccessStatusCode();
            var content = t.Content.ReadAsStringAsync().Result;
            var res = JsonConvert.DeserializeObject<CFireBase_ApiUrls>(content);
            if (res == null) return false;

            _apiUrls = res;
            return true;
        }
        catch (Exception ex)
        {
            _log.LogWarning(ex, "Не удалось получить список адресов Api # " + Url);
            return false;
        }
    }

    /// <summary>Список адресов Api, прочитанный последним (null - если не прочитан)</summary>
    public CFireBase_ApiUrls? GetApiUrls()
    {
        return _apiUrls;
    }
}

/// <summary>
/// Адреса Api: для неавторизованных (по хэшу устройства) и авторизованных (по ClientID) клиентов
/// </summary>
public class CFireBase_ApiUrls
{
    public List<CFireBase_ApiUrl> List_Anon { get; set; } = [];
    public List<CFireBase_ApiUrl> List_Auth { get; set; } = [];
}

/// <summary>
/// Адрес Api и регулярное выражение, которому должен соответствовать идентификатор клиента
/// </summary>
public class CFireBase_ApiUrl
{
    public string ApiUrl { get; set; } = "";
    public string? ApiRegex { get; set; }
}
