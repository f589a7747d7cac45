/*
 * Gives the separate logs database the same check, restore and delete steps, using its own bundled
 * resource and logging failures at critical level. The logger is created on first use. If creating
 * it throws, a logger that discards all messages takes its place, so these methods still return
 * false instead of throwing when logging is unavailable.
 */
using EVRINO.Belsatix.Common;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using System.IO;
using System.Windows;

namespace EVRINO.Belsatix.App.Main.Helpers;

public static class H_Database_Logs
{
    private static ILogger? _log;
    private static ILogger Log
    {
        get
        {
            // Creating the logger here, rather than in a static field initializer, keeps a failing
            // AppLog from raising a TypeInitializationException for the whole class.
            if (_log == null)
            {        
                try { 
                    _log = AppLog.CreateLogger(typeof(H_Database_Logs));
                }
                catch(Exception) {
                    _log = new NullLogger<object>();
                }
            }
            return _log;
        }
    }

    public static bool CheckExist()
    {
        return File.Exists(AppConfig.DatabaseFile_Logs);
    }

    public static bool RestoreDatabase()
    {
        try
        {
            if (File.Exists(AppConfig.DatabaseFile_Logs) == false)
            {
                var filePath = "pack://application:,,,/Res/_DB/DatasWork.dat";
                var resourceUri = new Uri(filePath);
                using (var fileStream = new FileStream(AppConfig.DatabaseFile_Logs, FileMode.Create))
                {
                    Application.GetResourceStream(resourceUri).Stream.CopyTo(fileStream);
                }
            }
            // Also reached when the file already existed.
            return true;
        }
        catch (Exception ex)
        {
            Log.LogCritical(ex, "Ошибка при восстановлении БД из ресурсов");
            return false;
        }
    }

    public static bool DeleteDatabase()
    {
        if (File.Exists(AppConfig.DatabaseFile_Logs))
        {
            var fileInfo = new FileInfo(AppConfig.DatabaseFile_Logs);
            try
            {
                fileInfo.Delete();
                return true;
            }
            catch (Exception ex)
            {
                Log.LogCritical(ex, "Ошибка при удалении БД");
                return false;
            }
        }
        else
        {
            // Nothing to delete still counts as success.
            return true;
        }
    }
}
