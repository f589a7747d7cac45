/*
 * Clears browsing data for the current Windows user's Microsoft Edge and Firefox profiles:
 * history, cookies and site storage, caches and saved logins, and form autofill. Each public
 * method first asks H_Processes to close the browser and gives up if that fails, so nothing is
 * touched while the browser is running. It then empties tables in the profile's SQLite files and
 * deletes or empties profile folders. Edge paths are built directly from a fixed "User
 * Data\Default" location. Firefox paths are resolved through the profile named in installs.ini.
 * Both the local and the roaming AppData roots are tried each time.
 */
using IniParser;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using System.ServiceProcess;
using EVRINO.Belsatix.Common;
using EVRINO.Belsatix.Common.Helpers;

namespace EVRINO.BelsaTix.Infos.Corrections;

// Используемые библиотеки
// https://www.nuget.org/packages/Microsoft.Data.Sqlite/
public class Corr_Browsers_Edge
{
    /// <summary>
    /// Name passed to H_Processes to close Edge; it is the process name without the ".exe"
    /// extension.
    /// </summary>
    private const string const_browser_processname = "msedge";

    /// <summary>
    /// Empties Edge's history-related databases and removes the Sessions folder. It returns false
    /// only when the browser could not be closed; failures of the individual deletions are ignored,
    /// so true does not mean every store was cleared.
    /// </summary>
    public static bool Edge_History_Del()
    {
        // Each local helper builds the profile path for one database and runs its DELETE list
        // through Browser_DB_ExecuteCommands. When the file is missing, the helper returns false
        // and nothing is run.
        bool Del_History(string folder, string database)
        {
            string sqlite_filepath = Edge_Get_DbPath(folder, database);
            // The statements run in list order without a transaction, so the tables emptied before
            // a failing statement stay empty and the statements after it do not run.
            List<string> CommandTexts = [
                "DELETE FROM content_annotations",
                "DELETE FROM context_annotations",
                "DELETE FROM urls",
                "DELETE FROM visit_source",
                "DELETE FROM visits",
                "DELETE FROM visited_links",
                "DELETE FROM segment_usage",
                "DELETE FROM segments",
                "DELETE FROM keyword_search_terms",
                "DELETE FROM downloads_url_chains",
                "DELETE FROM downloads"
            ];
            return Browser_DB_ExecuteCommands(sqlite_filepath, CommandTexts);
        }
        bool Del_MediaHistory(string folder, string database)
        {
            string sqlite_filepath = Edge_Get_DbPath(folder, database);
            List<string> CommandTexts = [
                "DELETE FROM mediaImage",
                "DELETE FROM origin",
                "DELETE FROM playback",
                "DELETE FROM playbackSession",
                "DELETE FROM sessionImage"
            ];
            return Browser_DB_ExecuteCommands(sqlite_filepath, CommandTexts);
        }
        bool Del_Favicons(string folder, string database)
        {
            string sqlite_filepath = Edge_Get_DbPath(folder, database);
            List<string> CommandTexts = [
                "DELETE FROM favicons",
                "DELETE FROM favicon_bitmaps",
                "DELETE FROM icon_mapping"
            ];
            return Browser_DB_ExecuteCommands(sqlite_filepath, CommandTexts);
        }
        bool Del_NetWorkPredictor(string folder, string database)
        {
            string sqlite_filepath = Edge_Get_DbPath(folder, database);
            List<string> CommandTexts = [ "DELETE FROM network_action_predictor" ];
            return Browser_DB_ExecuteCommands(sqlite_filepath, CommandTexts);
        }
        bool Del_Shortcuts(string folder, string database)
        {
            string sqlite_filepath = Edge_Get_DbPath(folder, database);
            List<string> CommandTexts = [ "DELETE FROM omni_box_shortcuts" ];
            return Browser_DB_ExecuteCommands(sqlite_filepath, CommandTexts);
        }

        // Убиваем процессы браузера
        if (!H_Processes.KillProcessesByName_CloseFirst(const_browser_processname)) { return false; }


        // Удаление истории (History)
        Del_History(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "History");
        // The same database name is tried again under the roaming AppData root; whichever root has
        // no such file is skipped by the File.Exists check.
        Del_History(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "History");

        // Удаление "Media History" - История просмотра видео
        Del_MediaHistory(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Media History");
        Del_MediaHistory(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Media History");

        // Удаление иконки сайтов из истории
        Del_Favicons(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Favicons");
        Del_Favicons(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Favicons");

        // Удаление Network Action Predictor - Предиктивный сервис (кэш)
        Del_NetWorkPredictor(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Network Action Predictor");
        Del_NetWorkPredictor(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Network Action Predictor");

        // Удаление Shortcuts - Ярлыки
        Del_Shortcuts(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Shortcuts");
        Del_Shortcuts(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Shortcuts");

        // Удаляем каталог сессии
        Browser_Folder_Del(Edge_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Sessions"));
        // The folder is removed with everything inside it; a missing folder counts as success in
        // Browser_Folder_Del.
        Browser_Folder_Del(Edge_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Sessions"));

        // Reached whenever the browser was closed, whatever the individual deletions returned.
        return true;
    }
    
    /// <summary>
    /// Clears Edge cookies and quota records, then deletes the per-site storage folders. As with
    /// the other public methods, it returns false only when the browser could not be closed.
    /// </summary>
    public static bool Edge_Cookie_Del()
    {
        bool Del_Cookies(string folder, string database)
        {
            string sqlite_filepath = Edge_Get_DbPath(folder, database);
            List<string> CommandTexts = [ "DELETE FROM cookies" ];
            return Browser_DB_ExecuteCommands(sqlite_filepath, CommandTexts);
        }
        bool Del_QuotaManager(string folder, string database)
        {
            string sqlite_filepath = Edge_Get_DbPath(folder, database);
            List<string> CommandTexts = [ "DELETE FROM OriginInfoTable" ];
            return Browser_DB_ExecuteCommands(sqlite_filepath, CommandTexts);
        }

        // Убиваем процессы браузера
        if (!H_Processes.KillProcessesByName_CloseFirst(const_browser_processname)) { return false; }

        // Удаляем Cookies
        Del_Cookies(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Cookies");
        Del_Cookies(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Cookies");
        // Cookies are tried both in the profile root and in its Network subfolder, in both AppData
        // roots, making four attempts; the missing files are skipped.
        Del_Cookies(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Network\\Cookies");
        Del_Cookies(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Network\\Cookies");

        // Удаляем QuotaManager
        Del_QuotaManager(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "QuotaManager");
        Del_QuotaManager(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "QuotaManager");

        // Удаляем каталоги
        Browser_Folder_Del(Edge_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "File System"));
        // Every storage folder is deleted recursively through Browser_Folder_Del, under the local
        // root first and then the roaming root.
        Browser_Folder_Del(Edge_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "File System"));
        Browser_Folder_Del(Edge_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "IndexedDB"));
        Browser_Folder_Del(Edge_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "IndexedDB"));
        Browser_Folder_Del(Edge_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Local Storage"));
        Browser_Folder_Del(Edge_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Local Storage"));
        Browser_Folder_Del(Edge_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Service Worker"));
        Browser_Folder_Del(Edge_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Service Worker"));
        Browser_Folder_Del(Edge_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Session Storage"));
        Browser_Folder_Del(Edge_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Session Storage"));
        return true;
    }

    /// <summary>
    /// Removes Edge's Cache folder and empties the favicon, saved-login, shortcut and Reporting/NEL
    /// tables.
    /// </summary>
    public static bool Edge_Cache_Del()
    {
        bool Del_Favicons(string folder, string database)
        {
            string sqlite_filepath = Edge_Get_DbPath(folder, database);
            List<string> CommandTexts = [
                "DELETE FROM favicons",
                "DELETE FROM favicon_bitmaps",
                "DELETE FROM icon_mapping"
            ];
            return Browser_DB_ExecuteCommands(sqlite_filepath, CommandTexts);
        }
        // Empties the logins table of the "Login Data" database.
        bool Del_LoginData(string folder, string database)
        {
            string sqlite_filepath = Edge_Get_DbPath(folder, database);
            List<string> CommandTexts = [ "DELETE FROM logins" ];
            return Browser_DB_ExecuteCommands(sqlite_filepath, CommandTexts);
        }
        bool Del_Shortcuts(string folder, string database)
        {
            string sqlite_filepath = Edge_Get_DbPath(folder, database);
            List<string> CommandTexts = [ "DELETE FROM omni_box_shortcuts" ];
            return Browser_DB_ExecuteCommands(sqlite_filepath, CommandTexts);
        }
        bool Del_ReportingAndNEL(string folder, string database)
        {
            string sqlite_filepath = Edge_Get_DbPath(folder, database);
            List<string> CommandTexts = [
                "DELETE FROM nel_policies",
                "DELETE FROM reporting_endpoints",
                "DELETE FROM reporting_endpoint_groups"
            ];
            return Browser_DB_ExecuteCommands(sqlite_filepath, CommandTexts);
        }

        // Убиваем процессы браузера
        if (!H_Processes.KillProcessesByName_CloseFirst(const_browser_processname)) { return false; }

        // Удаляем Cache
        Browser_Folder_Del(Edge_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Cache"));
        // Cache is a folder, not a database, so it goes through Browser_Folder_Del rather than the
        // SQL helper.
        Browser_Folder_Del(Edge_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Cache"));

        // Удаление иконки сайтов из истории
        Del_Favicons(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Favicons");
        Del_Favicons(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Favicons");

        // Удаление LoginData - Пароль и данные формы входа 
        Del_LoginData(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Login Data");
        Del_LoginData(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Login Data");

        // Удаляем Shortcuts - Ярлыки
        Del_Shortcuts(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Shortcuts");
        Del_Shortcuts(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Shortcuts");

        // Удаляем Reporting and NEL
        Del_ReportingAndNEL(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Reporting and NEL");
        Del_ReportingAndNEL(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Reporting and NEL");

        return true;
    }

    /// <summary>
    /// Empties Edge's autofill tables in the "Web Data" database.
    /// </summary>
    public static bool Edge_Fields_Del()
    {
        bool Del_WebData(string folder, string database)
        {
            string sqlite_filepath = Edge_Get_DbPath(folder, database);
            // If any of these tables is absent, that statement throws, so the remaining statements
            // in the list are not run and the helper returns false.
            List<string> CommandTexts = [
                "DELETE FROM autofill",
                "DELETE FROM autofill_model_type_state",
                "DELETE FROM autofill_profiles",
                "DELETE FROM autofill_profiles_trash",
                "DELETE FROM autofill_profile_emails",
                "DELETE FROM autofill_profile_names",
                "DELETE FROM autofill_profile_phones",
                "DELETE FROM autofill_profile_usernames",
                "DELETE FROM autofill_sync_metadata"
            ];
            return Browser_DB_ExecuteCommands(sqlite_filepath, CommandTexts);
        }

        // Убиваем процессы браузера
        if (!H_Processes.KillProcessesByName_CloseFirst(const_browser_processname)) { return false; }

        // Удаление данных автозаполнения (Web Data)
        Del_WebData(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Web Data");
        Del_WebData(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Web Data");

        return true;
    }

    #region Helpers

    /// <summary>
    /// Logger shared by the static helpers; failures are written only at Debug level.
    /// </summary>
    private static readonly ILogger _log = AppLog.CreateLogger<Corr_Browsers_Edge>();

    /// <summary>
    /// Opens the SQLite file at db_path and runs each statement on it, one after another. Returns
    /// false if the file does not exist or if any statement, or the open itself, throws.
    /// </summary>
    private static bool Browser_DB_ExecuteCommands(string db_path, List<string> list_CommandText)
    {
        // A missing file returns false before the connection is created.
        if (!File.Exists(db_path)) { return false; }

        try
        {
            using SqliteConnection db = new("Data Source=" + db_path);
            // The inner finally closes the connection and clears its pool even when a statement
            // throws; the outer catch then turns that exception into false.
            try
            {
                db.Open();
                foreach (var CommandText in list_CommandText)
                {
                    SqliteCommand command = new()
                    {
                        Connection = db,
                        CommandText = CommandText
                    };
                    // Each statement is run through ExecuteReader. The DELETEs return no rows, so
                    // the reader is not read.
                    SqliteDataReader result = command.ExecuteReader();
                }
            }
            finally
            {
                db.Close();

                // Microsoft.Data.Sqlite pools connections, so Close alone can leave the file open;
                // clearing the pool releases it.
                SqliteConnection.ClearPool(db);
            }
        }
        catch (Exception ex)
        {
            // The exception is logged with its own message as the format text.
            _log.LogDebug(ex, ex.Message);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Deletes the directory at path with all its contents. It returns true when the directory does
    /// not exist, and false only when the delete throws.
    /// </summary>
    private static bool Browser_Folder_Del(string path)
    {
        if (Directory.Exists(path))
        {
            // Удаляем вложенные каталоги 
            try
            {
                // A delete that throws partway can leave some of the contents already removed.
                Directory.Delete(path, true);
            }
            catch (Exception ex)
            {
                _log.LogDebug(ex, ex.Message);
                return false;
            }
        }
        return true;
    }

    private static string Edge_Get_DbPath(string folder, string database_or_folder)
    {
        string path = folder + @"\Microsoft\Edge\User Data\Default\" + database_or_folder;
        return path;
    }

    #endregion
}

/// <summary>
/// Firefox counterpart of the Edge cleaner; each database path goes through Firefox_Get_DbPath, so
/// only the profile named in installs.ini is touched.
/// </summary>
public static class Corr_Browsers_Firefox
{
    /// <summary>
    /// Name passed to H_Processes to close Firefox before any file is changed.
    /// </summary>
    private const string const_browser_processname = "firefox";

    /// <summary>
    /// Clears places.sqlite history tables and removes session-restore files, first for the roaming
    /// root and then for the local one.
    /// </summary>
    public static bool Firefox_History_Del()
    {
        // A null path from Firefox_Get_DbPath means there is no installs.ini or no Default profile
        // under this root, and that step is skipped.
        static void Del(string folder)
        {
            //Удаление файла "places.sqlite" - SQLITE
            string path_file = Firefox_Get_DbPath(folder: folder, database: "places.sqlite");
            // Even with a path, Browser_DB_ExecuteCommands still skips a places.sqlite that does
            // not exist; its result is ignored.
            if (!string.IsNullOrWhiteSpace(path_file))
            {
                List<string> CommandTexts = [
                    "DELETE FROM moz_places",
                    "DELETE FROM moz_origins",
                    "DELETE FROM moz_historyvisits",
                    "DELETE FROM moz_inputhistory"
                ];
                Browser_DB_ExecuteCommands(db_path: path_file, list_CommandText: CommandTexts);
            }

            //Удаление файла "sessionstore.jsonlz4"
            string path_sessions = Firefox_Get_DbPath(folder: folder, database: "sessionstore.jsonlz4");
            if (!string.IsNullOrWhiteSpace(path_sessions))
            {
                try
                {
                    // File.Delete does not throw for a missing file, so an absent
                    // sessionstore.jsonlz4 passes silently.
                    File.Delete(path_sessions);
                }
                catch (Exception ex)
                {
                    _log.LogDebug(ex, "Ошибка удаления sessionstore: " + ex.Message);
                }
            }

            //Удаление сессий: "sessionstore-backups"
            string path_sess_backups = Firefox_Get_DbPath(folder: folder, database: "sessionstore-backups");
            if (!string.IsNullOrWhiteSpace(path_sess_backups) && Directory.Exists(path_sess_backups))
            {
                try
                {
                    // Only *.jsonlz4 files are deleted and the folder itself is kept. A failure on
                    // one file stops the loop, leaving the later files in place.
                    var files = Directory.GetFiles(path_sess_backups, "*.jsonlz4");
                    foreach (var file in files) { File.Delete(file); }
                }
                catch (Exception ex)
                {
                    _log.LogDebug(ex, "Ошибка удаления sessionstore-backups: " + ex.Message);
                }
            }
        }
        // Убиваем процессы браузера
        if (!H_Processes.KillProcessesByName_CloseFirst(const_browser_processname)) { return false; }
        // The roaming root is done before the local one; the order matters only if both resolve to
        // the same profile.
        Del(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
        Del(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));

        return true;
    }

    /// <summary>
    /// Empties moz_cookies in the resolved profile's cookies.sqlite under both AppData roots.
    /// </summary>
    public static bool Firefox_Cookie_Del()
    {
        static void Del(string folder)
        {
            string path_file = Firefox_Get_DbPath(folder, "cookies.sqlite");
            //Удаление cookies
            if (!string.IsNullOrWhiteSpace(path_file))
            {
                List<string> CommandTexts = [ "DELETE FROM moz_cookies" ];
                Browser_DB_ExecuteCommands(path_file, CommandTexts);
            }
        }

        // Убиваем процессы браузера
        if (!H_Processes.KillProcessesByName_CloseFirst(const_browser_processname)) { return false; }

        Del(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
        Del(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));

        return true;
    }

    /// <summary>
    /// Deletes the files inside every profile folder under both the local and roaming Profiles
    /// directories, keeping the directories themselves and skipping any profile folder whose name
    /// ends in "geolocation". Unlike the other Firefox methods, it does not use installs.ini, so
    /// all profiles are affected, not only the default one.
    /// </summary>
    public static bool Firefox_Cache_Del()
    {
        // Удаляем кэш и файлы в каталогах профилей (кроме каталогов geolocation)
        string folder_1 = "Mozilla\\Firefox\\Profiles";
        // Каталог 1
        string path_local = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), folder_1);
        // Каталог 2
        string path_roaming = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), folder_1);


        // Убиваем процессы браузера
        if (!H_Processes.KillProcessesByName_CloseFirst(const_browser_processname)) { return false; }

        //Удаляем

        if (Directory.Exists(path_local))
        {
            // Only the direct subfolders of Profiles are listed here; each one is treated as a
            // profile.
            var CatalogsToRemove = Directory.GetDirectories(path_local).OfType<string>()
                .ToList();
                // The match ignores case and checks the end of the full path, so
                // "…\abc.GeoLocation" is also kept.
                CatalogsToRemove.RemoveAll(prfl => prfl.ToLowerInvariant().EndsWith(value: "geolocation"));
                CatalogsToRemove.ForEach(path =>
                {
                    // Every file at any depth under the profile is deleted one by one; a file that
                    // fails is logged and the rest continue.
                    Directory.GetFiles(path, "*.*", SearchOption.AllDirectories).ToList().ForEach(file => {
                        try
                        {
                            File.Delete(file);
                        }
                        catch (Exception ex) { _log.LogDebug(ex, ex.Message); }
                    });
                });
        }

        if (Directory.Exists(path_roaming))
        {
            // The roaming side uses the same profile selection and geolocation exclusion as the
            // local side.
            var CatalogsToRemove = Directory.GetDirectories(path_roaming).OfType<string>()
                .ToList();
            CatalogsToRemove.RemoveAll(prfl => prfl.ToLowerInvariant().EndsWith(value: "geolocation"));

            CatalogsToRemove.ForEach(path =>
            {
                // For each subfolder at any depth, every file below it is deleted. The top-level
                // pass below then catches the files in the profile root itself, so every file
                // under the profile is targeted while the folders stay.
                Directory.GetDirectories(path, "*", SearchOption.AllDirectories)
                    .OfType<string>().ToList()
                    .ForEach(dir => {
                        Directory.GetFiles(dir, "*.*", SearchOption.AllDirectories).ToList().ForEach(file => {
                            try
                            {
                                File.Delete(file);
                            }
                            catch (Exception ex) { _log.LogDebug(ex, ex.Message); }
                        });
                    });

                // Удаляем файлы в корневом каталоге (без подкаталогов)
                Directory.GetFiles(path, "*", SearchOption.TopDirectoryOnly).OfType<string>().ToList()
                .ForEach(file =>
                {
                    try
                    {
                        File.Delete(file);
                    }
                    catch (Exception ex) { _log.LogDebug(ex, ex.Message); }
                });
            });
        }
        // Returned regardless of how many files could not be deleted.
        return true;
    }

    /// <summary>
    /// Empties moz_formhistory in the resolved profile's formhistory.sqlite under both AppData
    /// roots.
    /// </summary>
    public static bool Firefox_Fields_Del()
    {
        static void Del(string folder)
        {
            string path_file = Firefox_Get_DbPath(folder, "formhistory.sqlite");
            //Удаление истории форм
            if (!string.IsNullOrWhiteSpace(path_file))
            {
                List<string> CommandTexts = [ "DELETE FROM moz_formhistory" ];
                Browser_DB_ExecuteCommands(path_file, CommandTexts);
            }
        }

        // Убиваем процессы браузера
        if (!H_Processes.KillProcessesByName_CloseFirst(const_browser_processname)) { return false; }

        Del(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
        Del(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));

        return true;
    }

    #region Helpers

    /// <summary>
    /// Logger for the Firefox helpers. The class is static, so the Type-based overload is used
    /// instead of the generic one.
    /// </summary>
    private static readonly ILogger _log = AppLog.CreateLogger(typeof(Corr_Browsers_Firefox));

    /// <summary>
    /// Works the same way as the Edge helper: false for a missing file or on the first exception,
    /// and the connection pool is cleared in finally.
    /// </summary>
    private static bool Browser_DB_ExecuteCommands(string db_path, List<string> list_CommandText)
    {
        if (!File.Exists(db_path)) { return false; }

        try
        {
            using SqliteConnection db = new("Data Source=" + db_path);
            try
            {
                db.Open();
                foreach (var CommandText in list_CommandText)
                {
                    SqliteCommand Command = new()
                    {
                        Connection = db,
                        CommandText = CommandText
                    };
                    SqliteDataReader Result = Command.ExecuteReader(); //Выполняется только SQL-инструкция DELETE
                }
            }
            finally
            {
                db.Close();
                // Releases the pooled handle so the file is not left open after cleanup.
                SqliteConnection.ClearPool(db);
            }
        }
        catch (Exception ex)
        {
            _log.LogDebug(ex, ex.Message);
            return false;
        }
        return true;
    }

    // Получение пути к базе данных
    // Путь к каталогу вычисляется из файла installs.ini
    private static string Firefox_Get_DbPath(string folder, string database)
    {
        // installs.ini sits directly in the Mozilla\Firefox folder under the given AppData root.
        string path = folder + @"\Mozilla\Firefox\installs.ini";

        FileIniDataParser fileIniData = new();
        if (File.Exists(path))
        {
            // Takes the Default value of the first section only. A file with no sections yields
            // null through the ?. operator, and so does a missing key.
            string RELATIVE_PATH = fileIniData.ReadFile(path).Sections.FirstOrDefault()?.Keys["Default"];
            if (RELATIVE_PATH != null)
            {
                // The value uses forward slashes and is relative to the Firefox folder. For
                // example, "Profiles/abc.default" with "places.sqlite" gives
                // "<folder>\Mozilla\Firefox\Profiles\abc.default\places.sqlite".
                RELATIVE_PATH = RELATIVE_PATH.Replace("/", "\\") + "\\" + database;
                return folder + @"\Mozilla\Firefox\" + RELATIVE_PATH;
            }
        }
        // Null tells the callers to skip this root; they test it with IsNullOrWhiteSpace before
        // using the path.
        return null;
    }

    #endregion
}
