/*
 * Checks internet reachability by probing well-known public sites through Apis.CheckConnection
 * with a 5-second timeout, and rotates the shared AppProps.ApiUrl after failed API requests.
 * CheckInternet probes one site chosen by index and returns null once the index runs past its
 * list. CheckInternetExtended walks indexes from 0 until a site answers or the list ends.
 * CheckInternetExtendedAsync probes its own list in parallel, and CheckInternetSwitcher picks
 * between the two. LogsFail_AndChangeApi logs a failed request and calls SetNextApiUrl, which
 * stores the next address in AppProps.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using EVRINO.Belsatix.Busines.Common;
using EVRINO.Belsatix.Common;
using EVRINO.BelsaTix.Infos.Diagnostics;

namespace EVRINO.Belsatix.Busines.Helpers;

/// <summary>
/// API хэлпер
/// </summary>
public static class H_Apis
{
    private static readonly Microsoft.Extensions.Logging.ILogger _log = AppLog.CreateLogger(typeof(H_Apis));

    /// <summary>
    /// Сначала проверить стандартным способом, если не получилось, то перебрать варианты
    /// для проверки
    /// </summary>
    /// <returns></returns>
    public static bool ? CheckInternet(int VariantNum = 0)
    {
        try
        {
            // Indexes 0 to 6 select a site; any other index throws NotFiniteNumberException, which
            // the first catch turns into null to mean the list is exhausted. For example, index 7
            // returns null.
            var St = VariantNum switch
            {
                0 => "https://ya.ru",
                1 => "https://www.microsoft.com",
                2 => "https://www.google.com",
                3 => "https://www.amazon.com",
                4 => "https://www.apple.com",
                5 => "https://www.paypal.com",
                6 => "https://www.reddit.com",
                _ => throw new NotFiniteNumberException("Нет такого варианта в списке для тестирования")
            };
            var Apis = new Apis();
            var ConnectionSuccessful = Apis.CheckConnection(Url: St, Timeout: 5000);
            if (!ConnectionSuccessful && _log.IsEnabled(Microsoft.Extensions.Logging.LogLevel.Information))
            {
                _log.LogInformation("{}", "Не удалось подключиться к " + St);
            }
            // true or false here means the site was actually tried; false tells
            // CheckInternetExtended to move on to the next index.
            return ConnectionSuccessful;
        }
        catch (NotFiniteNumberException)
        {
            _log.LogInformation("Список сервисов для подключения исчерпан");
            return null;

        }
        catch (Exception ex)
        {
            // Any other failure is logged and also yields null, so the sequential walk stops
            // instead of trying further sites.
            _log.LogError(ex, "Ошибка при проверке соединения");
        }
        return null;
    }

    /// <summary>
    /// Расширенная версия проверки
    /// </summary>
    /// <returns></returns>
    public static bool CheckInternetExtended()
    {
        int I = 0;
        while (true)
        {
            // Example: index 0 returns false and index 1 returns true, so the method returns true.
            // If all seven sites fail, index 7 yields null and the method returns false.
            var C = CheckInternet(I);
            if (C == null) return false;
            else if (C == true) return true;
            I += 1;
        }
    }

    /// <summary>
    /// Расширенная версия проверки
    /// </summary>
    /// <returns></returns>
    public static bool CheckInternetExtendedAsync()
    {
        var urlsToCheck = new[]
        {
            "https://ya.ru",
            "https://www.google.com",
            "https://www.amazon.com/",
            "https://www.apple.com/",
            "https://www.paypal.com/",
            "https://www.reddit.com/"
        };
        bool success = false;
        object lockObject = new object();

        // Sites are probed concurrently, but Parallel.ForEach returns only after the running
        // iterations finish, so the caller still blocks.
        Parallel.ForEach(urlsToCheck, (url, state) =>
        {
            try
            {
                var Apis = new Apis();
                if (Apis.CheckConnection(Url: url, Timeout: 5000))
                {
                    lock (lockObject)
                    {
                        success = true;
                    }
                    // Stop prevents new iterations from starting once any site answers; probes
                    // already in flight still complete.
                    state.Stop();
                }
                else
                {
                    if (_log.IsEnabled(Microsoft.Extensions.Logging.LogLevel.Information))
                    {
                        _log.LogInformation("{}", "Не удалось подключиться к " + url);
                    }
                }
            }
            catch (Exception ex)
            {
                _log.LogError("{}","Ошибка при проверке соединения с " + url + ": " + ex.Message);
            }
        });

        // Is false only if no probe succeeded, including the case where every probe threw.
        return success;
    }

    /// <summary>
    /// Проверить соединение
    /// </summary>
    /// <returns></returns>
    public static bool CheckInternetSwitcher(bool IsFast)
    {
        if (IsFast)
        {
            return CheckInternetExtendedAsync();
        }
        return CheckInternetExtended();
    }

    /// <summary>
    /// Если будет возвращен false, то список вариантов исчерпан
    /// </summary>
    /// <returns></returns>
    public static bool SetNextApiUrl(int ? DeviceID_NoAuth_Hash = null)
    {
        var Apis = new Apis();
        // GetApiUrl receives the current client ID and the optional hash, and its result replaces
        // the shared AppProps.ApiUrl for all later requests.
        AppProps.ApiUrl = Apis.GetApiUrl(AppProps.ClientID, DeviceID_NoAuth_Hash);
        // Getting this exact address back is treated as the end of the rotation: the candidate
        // list is emptied and false is returned.
        if (AppProps.ApiUrl == "https://api.example/v5")
        {
            AppProps.List_ApiUrls.Clear();
            _log.LogError("Неудачный запрос к API.\tВариантов для перебора не осталось.");
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Лог и пробуем другое API из списка
    /// </summary>
    /// <returns></returns>
    public static bool LogsFail_AndChangeApi(Microsoft.Extensions.Logging.ILogger Log, string Path = "")
    {
        // Path is appended only to the logged URL; it plays no part in choosing the next address.
        Log.LogWarning("Неудачный запрос к API. Пробуем другое АPI # Url='" + AppProps.ApiUrl + Path + "'");
        // Следующий адрес для запроса
        if (!SetNextApiUrl(default))
        {
            Log.LogError("Неудачный запрос к API.\tВариантов для перебора не осталось.");
            return false;
        }
        return true;
    }
}
