using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using EVRINO.Belsatix.Common;
using EVRINO.Belsatix.Common.Helpers;

namespace EVRINO.BelsaTix.Infos.Corrections
{
    /// <summary>
    /// Cleanup routines for the Default Chrome profile. Each public method first closes the
    /// browser, then works through both the local and roaming application data folders.
    /// </summary>
    public static class Corr_Browsers_Chrome
    {
        private static readonly ILogger _log = AppLog.CreateLogger(typeof(Corr_Browsers_Chrome));
        private const string const_browser_processname = "chrome";
        /// <summary>
        /// Clears browsing history, media history, favicons, predictor and shortcut data, and the
        /// Sessions folder. Returns false only when the browser could not be closed. Individual
        /// database or folder failures are logged and do not change the result.
        /// </summary>
        public static bool Chrome_History_Del()
        {
            // The browser keeps these databases and folders open and locked while running, so it
            // must be closed before any table or folder is touched.
            if(H_Processes.KillProcessesByName_CloseFirst(const_browser_processname) == false) return false;

            static void Del_History(string folder, string database)
            {
                string path = GoogleChrome_Get_DbPath(folder, database);
                List<string> list_CommandText = new()
                {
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
                };
                Browser_DB_ExecuteCommands(path, list_CommandText);
            }
            static void Del_MediaHistory(string folder, string database)
            {
                string path = GoogleChrome_Get_DbPath(folder, database);
                List<string> list_CommandText = new()
                {
                    "DELETE FROM mediaImage",
                    "DELETE FROM origin",
                    "DELETE FROM playback",
                    "DELETE FROM playbackSession",
                    "DELETE FROM sessionImage"
                };
                Browser_DB_ExecuteCommands(path, list_CommandText);
            }
            static void Del_Favicons(string folder, string database)
            {
                string path = GoogleChrome_Get_DbPath(folder, database);
                List<string> list_CommandText = new()
                {
                    "DELETE FROM favicons",
                    "DELETE FROM favicon_bitmaps",
                    "DELETE FROM icon_mapping"
                };
                Browser_DB_ExecuteCommands(path, list_CommandText);
            }
            static void Del_NetWorkPredictor(string folder, string database)
            {
                string path = GoogleChrome_Get_DbPath(folder, database);
                List<string> list_CommandText = new()
                {
                    "DELETE FROM network_action_predictor"
                };
                Browser_DB_ExecuteCommands(path, list_CommandText);
            }
            static void Del_Shortcuts(string folder, string database)
            {
                string path = GoogleChrome_Get_DbPath(folder, database);
                List<string> list_CommandText = new()
                {
                    "DELETE FROM omni_box_shortcuts"
                };
                Browser_DB_ExecuteCommands(path, list_CommandText);
            }

            // Each database is tried under both the local and the roaming base folder. Whichever
            // one does not exist is skipped without error.
            Del_History(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "History");
            Del_History(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "History");

            Del_MediaHistory(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Media History");
            Del_MediaHistory(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Media History");

            Del_Favicons(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Favicons");
            Del_Favicons(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Favicons");

            Del_NetWorkPredictor(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Network Action Predictor");
            Del_NetWorkPredictor(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Network Action Predictor");

            Del_Shortcuts(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Shortcuts");
            Del_Shortcuts(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Shortcuts");

            Browser_Folder_Del(GoogleChrome_Get_DbPath(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Sessions"));
            Browser_Folder_Del(GoogleChrome_Get_DbPath(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Sessions"));

            return true;
        }
        /// <summary>
        /// Clears cookies, quota records and the site storage folders. It returns false only when
        /// the browser could not be closed.
        /// </summary>
        public static bool Chrome_Cookie_Del()
        {
            if (H_Processes.KillProcessesByName_CloseFirst(const_browser_processname) == false) return false;

            static void Del_Cookies(string folder, string database)
            {
                string path = GoogleChrome_Get_DbPath(folder, database);
                List<string> list_CommandText = new()
                {
                    "DELETE FROM cookies"
                };
                Browser_DB_ExecuteCommands(path, list_CommandText);
            }
            static void Del_QuotaManager(string folder, string database)
            {
                string path = GoogleChrome_Get_DbPath(folder, database);
                List<string> list_CommandText = new()
                {
                    "DELETE FROM OriginInfoTable"
                };
                Browser_DB_ExecuteCommands(path, list_CommandText);
            }

            Del_Cookies(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Cookies");
            Del_Cookies(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Cookies");

            // Cookies are tried both at the profile root and in its Network subfolder, because
            // either file may be the one present. A missing file is skipped.
            Del_Cookies(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Network\\Cookies");
            Del_Cookies(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Network\\Cookies");

            Del_QuotaManager(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "QuotaManager");
            Del_QuotaManager(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "QuotaManager");

            Browser_Folder_Del(GoogleChrome_Get_DbPath(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "File System"));
            Browser_Folder_Del(GoogleChrome_Get_DbPath(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "File System"));

            Browser_Folder_Del(GoogleChrome_Get_DbPath(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "IndexedDB"));
            Browser_Folder_Del(GoogleChrome_Get_DbPath(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "IndexedDB"));

            Browser_Folder_Del(GoogleChrome_Get_DbPath(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Local Storage"));
            Browser_Folder_Del(GoogleChrome_Get_DbPath(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Local Storage"));

            Browser_Folder_Del(GoogleChrome_Get_DbPath(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Service Worker"));
            Browser_Folder_Del(GoogleChrome_Get_DbPath(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Service Worker"));

            Browser_Folder_Del(GoogleChrome_Get_DbPath(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Session Storage"));
            Browser_Folder_Del(GoogleChrome_Get_DbPath(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Session Storage"));

            return true;
        }
        /// <summary>
        /// Deletes the Cache folder and clears favicons, saved logins, shortcuts and reporting
        /// data. The "Login Data" step also removes saved passwords, not only cached content.
        /// </summary>
        public static bool Chrome_Cache_Del()
        {
            if (H_Processes.KillProcessesByName_CloseFirst(const_browser_processname) == false) return false;

            static void Del_Favicons(string folder, string database)
            {
                string path = GoogleChrome_Get_DbPath(folder, database);
                List<string> list_CommandText = new()
                {
                    "DELETE FROM favicons",
                    "DELETE FROM favicon_bitmaps",
                    "DELETE FROM icon_mapping"
                };
                Browser_DB_ExecuteCommands(path, list_CommandText);
            }
            static void Del_LoginData(string folder, string database)
            {
                string path = GoogleChrome_Get_DbPath(folder, database);
                List<string> list_CommandText = new()
                {
                    "DELETE FROM logins"
                };
                Browser_DB_ExecuteCommands(path, list_CommandText);
            }
            static void Del_Shortcuts(string folder, string database)
            {
                string path = GoogleChrome_Get_DbPath(folder, database);
                List<string> list_CommandText = new()
                {
                    "DELETE FROM omni_box_shortcuts"
                };
                Browser_DB_ExecuteCommands(path, list_CommandText);
            }
            static void Del_ReportingAndNEL(string folder, string database)
            {
                string path = GoogleChrome_Get_DbPath(folder, database);
                List<string> list_CommandText = new()
                {
                    "DELETE FROM nel_policies",
                    "DELETE FROM reporting_endpoints",
                    "DELETE FROM reporting_endpoint_groups"
                };
                Browser_DB_ExecuteCommands(path, list_CommandText);
            }

            Browser_Folder_Del(GoogleChrome_Get_DbPath(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Cache"));
            Browser_Folder_Del(GoogleChrome_Get_DbPath(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Cache"));

            Del_Favicons(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Favicons");
            Del_Favicons(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Favicons");

            Del_LoginData(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Login Data");
            Del_LoginData(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Login Data");

            Del_Shortcuts(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Shortcuts");
            Del_Shortcuts(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Shortcuts");

            Del_ReportingAndNEL(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Reporting and NEL");
            Del_ReportingAndNEL(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Reporting and NEL");

            return true;
        }
        /// <summary>
        /// Clears form autofill entries and profiles from the "Web Data" database. It returns false
        /// only when the browser could not be closed.
        /// </summary>
        public static bool Chrome_Fields_Del()
        {
            if (H_Processes.KillProcessesByName_CloseFirst(const_browser_processname) == false) return false;

            static void Del_WebData(string folder, string database)
            {
                string path = GoogleChrome_Get_DbPath(folder, database);
                // If any of these tables is absent from this database, the statements listed after
                // it are not run.
                List<string> list_CommandText = new()
                {
                    "DELETE FROM autofill",
                    "DELETE FROM autofill_model_type_state",
                    "DELETE FROM autofill_profiles",
                    "DELETE FROM autofill_profiles_trash",
                    "DELETE FROM autofill_profile_emails",
                    "DELETE FROM autofill_profile_names",
                    "DELETE FROM autofill_profile_phones",
                    "DELETE FROM autofill_sync_metadata"
                };
                Browser_DB_ExecuteCommands(path, list_CommandText);
            }

            Del_WebData(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Web Data");
            Del_WebData(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Web Data");

            return true;
        }

        /// <summary>
        /// Runs each statement in order on one connection to an existing SQLite file. Returns false
        /// if the file is absent or any statement throws. No transaction wraps the statements, so
        /// the first failure ends the run for this database and earlier deletions stay.
        /// </summary>
        internal static bool Browser_DB_ExecuteCommands(string db_path, List<string> list_CommandText)
        {
            // A missing file is a normal case, since most installs have the profile under only one
            // of the two base folders. This check keeps SQLite from creating a new empty database
            // at that path.
            if (File.Exists(db_path) == false) return false;

            try
            {
                using var connection = new SqliteConnection("Data Source=" + db_path);
                try
                {
                    connection.Open();
                    foreach (string text in list_CommandText)
                    {
                        // Each statement is a separate command. A table that does not exist in this
                        // database version throws here, and the remaining statements in the list are
                        // skipped.
                        var command = new SqliteCommand()
                        {
                            Connection = connection,
                            CommandText = text
                        };
                        command.ExecuteReader();
                    }
                }
                finally
                {
                    connection.Close();
                    // Releasing the pooled connection closes the underlying file handle, so the
                    // browser or a later folder delete is not blocked by a handle this process still
                    // holds open.
                    SqliteConnection.ClearPool(connection);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged at debug level only. None of the public methods check this
                // result, so they still return true.
                _log.LogDebug(ex, ex.Message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Deletes the folder and everything in it if present. A missing folder counts as success.
        /// A locked file makes Directory.Delete throw, which returns false and may leave the folder
        /// partly deleted.
        /// </summary>
        internal static bool Browser_Folder_Del(string path)
        {
            if (Directory.Exists(path))
                try { Directory.Delete(path, true); }
                catch (Exception ex)
                {
                    _log.LogDebug(ex, ex.Message);
                    return false;
                }
            return true;
        }
        private static string GoogleChrome_Get_DbPath(string folder, string database_or_folder) => folder + "\\Google\\Chrome\\User Data\\Default\\" + database_or_folder;
    }
}
