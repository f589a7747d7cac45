/*
 * Manages the main database file at the configured path. It checks whether the file exists,
 * recreates it from the database bundled as a WPF pack resource when it is absent, and deletes it.
 * Restore and delete catch their exceptions, log a warning and return false instead of throwing.
 */
using System.IO;
using System.Windows;
using Microsoft.Extensions.Logging;
using EVRINO.Belsatix.Common;

namespace EVRINO.Belsatix.App.Main.Helpers;

public static class H_Database
{
    private static readonly ILogger _log = AppLog.CreateLogger(typeof(H_Database));

    public static bool CheckExist()
    {
        return File.Exists(AppConfig.DatabaseFile);
    }

    /// <summary>
    /// An existing file is left untouched and the method returns true, so it can be called on every
    /// start.
    /// </summary>
    public static bool RestoreDatabase()
    {
        try
        {
            if (File.Exists(AppConfig.DatabaseFile) == false)
            {
                var filePath = "pack://application:,,,/Res/_DB/EntityDatas.dat";
                var resourceUri = new Uri(filePath);
                using (var fileStream = new FileStream(AppConfig.DatabaseFile, FileMode.Create))
                {
                    Application.GetResourceStream(resourceUri).Stream.CopyTo(fileStream);
                }
            }

            return true;
        }
        catch (Exception ex)
        {
            _log.LogWarning(ex, "Не удалось восстановить базу данных.");
            return false;
        }
    }

    /// <summary>
    /// A missing file also counts as success, so true means that no database file is left.
    /// </summary>
    public static bool DeleteDatabase()
    {
        if (File.Exists(AppConfig.DatabaseFile))
        {
            var fileInfo = new FileInfo(AppConfig.DatabaseFile);
            try
            {
                fileInfo.Delete();
                return true;
            }
            catch (Exception ex)
            {
                _log.LogWarning(ex, "Не удалось удалить базу данных.");
                return false;
            }
        }
        else
        {    
            return true;
        }
    }
}
