/*
 * Downloads a remote file to a local path over HTTP and blocks the caller until it finishes.
 * FileDownload first calls CheckFileExists, which sends a HEAD request, and downloads only when
 * that request returns a success status. Each download therefore costs two requests and two
 * HttpClient instances. Both methods log errors and return false instead of throwing.
 */
using EVRINO.Belsatix.Common;
using Microsoft.Extensions.Logging;
using System.IO;
using System.Net.Http;

namespace EVRINO.Belsatix.App.Main.Helpers;

public static class H_Downloader
{
    private static readonly Microsoft.Extensions.Logging.ILogger _log = AppLog.CreateLogger(typeof(H_Downloader));

    /// <summary>
    /// Загрузка файла с origin.
    /// </summary>
    /// <param name="Url">
    /// адрес файла на origin.
    /// </param>
    /// <param name="Destination_FileName">
    /// путь к файлу в локальной директории.
    /// </param>
    public static bool FileDownload(string Url, string Destination_FileName)
    {
        if (CheckFileExists(Url))
        {
            using (HttpClient client = new HttpClient())
            {
                try
                {
                    // The task is waited on through Result, which blocks the calling thread. A
                    // failure surfaces as an AggregateException that the catch below logs.
                    using (var download = client.GetStreamAsync(Url))
                    {
                        // FileMode.Create replaces any file already at the destination path.
                        using (var fileStream = new FileStream(Destination_FileName, FileMode.Create))
                        {
                            download.Result.CopyTo(fileStream);
                            return true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    _log.LogError(ex, "Ошибка скачивания файла " + Url + " в директорию " + Destination_FileName);
                    return false;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Проверка доступности файла на origin
    /// </summary>
    /// <param name="Url">
    /// адрес файла на origin.
    /// </param>
    public static bool CheckFileExists(string Url)
    {
        using (HttpClient client = new HttpClient())
        {
            try
            {
                using (var requestMessage = client.SendAsync(new HttpRequestMessage(HttpMethod.Head, Url)))
                {
                    // Any non-2xx status, such as a 404 or a server that rejects HEAD, counts as
                    // not available.
                    return requestMessage.Result.IsSuccessStatusCode;
                }
            }
            catch (Exception ex)
            {
                _log.LogError(ex, "Ошибка проверки наличия файла " + Url);
                return false;
            }
        }
    }
}
