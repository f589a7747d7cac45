/*
 * Clears Opera browsing data for the current user under the Opera Stable Default profile, working
 * on SQLite databases and on whole folders. Each public method first asks a process helper to stop
 * processes named opera and returns false before touching anything if that fails. It then calls
 * local functions, each run once for the local and once for the roaming application-data folder.
 * These build a path with Opera_Get_DbPath and pass it either to Browser_DB_ExecuteCommands, which
 * empties named tables, or to Browser_Folder_Del, which removes a directory tree. Failures there
 * are logged at debug level and do not change the public method's result.
 */
using Microsoft.Data.Sqlite;
using System;
using System.Collections.Generic;
using System.IO;
using EVRINO.Belsatix.Common;
using EVRINO.Belsatix.Common.Helpers;
using Microsoft.Extensions.Logging;

namespace EVRINO.BelsaTix.Infos.Corrections
{
    /// <summary>
    /// Has only static members, so callers need no instance; the logger and the process name below
    /// are the only shared state.
    /// </summary>
    public class Corr_Browsers_Opera
    {
        /// <summary>
        /// The process name passed to the stop step at the start of all four public methods.
        /// </summary>
        private const string const_browser_processname = "opera";

        /// <summary>
        /// Del Browser History DB
        /// </summary>
        public static bool Opera_History_Del()
        {
            // The browser is stopped first because the databases and folders below are its files;
            // on false the method returns before any deletion is tried.
            if (!H_Processes.KillProcessesByName_CloseFirst(const_browser_processname))
            {
                return false;
            }
            // Every target is tried under both LocalApplicationData and ApplicationData, and a
            // path that exists in neither is skipped without error. The helpers' return values are
            // discarded, so the final true only means the stop step succeeded.
            Del_History(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "History");
            Del_History(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "History");
            Del_MediaHistory(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Media History");
            Del_MediaHistory(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Media History");
            Del_Favicons(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Favicons");
            Del_Favicons(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Favicons");
            Del_NetWorkPredictor(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Network Action Predictor");
            Del_NetWorkPredictor(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Network Action Predictor");
            Del_Shortcuts(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Shortcuts");
            Del_Shortcuts(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Shortcuts");
            Del_Sessions(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Sessions");
            Del_Sessions(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Sessions");
            return true;

            // Empties eleven History tables in list order. If one statement throws, for instance
            // because a table is absent from this database, the statements after it are not run,
            // while tables already emptied stay empty.
            void Del_History(string folder, string database)
            {
                string path = Opera_Get_DbPath(folder, database);
                List<string> list_CommandText = new List<string>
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
            // Same pattern for the Media History database, with five tables.
            void Del_MediaHistory(string folder, string database)
            {
                string path = Opera_Get_DbPath(folder, database);
                List<string> list_CommandText = new List<string>
                {
                    "DELETE FROM mediaImage",
                    "DELETE FROM origin",
                    "DELETE FROM playback",
                    "DELETE FROM playbackSession",
                    "DELETE FROM sessionImage"
                };
                Browser_DB_ExecuteCommands(path, list_CommandText);
            }
            void Del_Favicons(string folder, string database)
            {
                string path = Opera_Get_DbPath(folder, database);
                List<string> list_CommandText = new List<string>
                {
                    "DELETE FROM favicons",
                    "DELETE FROM favicon_bitmaps",
                    "DELETE FROM icon_mapping"
                };
                Browser_DB_ExecuteCommands(path, list_CommandText);
            }
            void Del_NetWorkPredictor(string folder, string database)
            {
                string path = Opera_Get_DbPath(folder, database);
                List<string> list_CommandText = new List<string>
                {
                    "DELETE FROM network_action_predictor"
                };
                Browser_DB_ExecuteCommands(path, list_CommandText);
            }
            void Del_Shortcuts(string folder, string database)
            {
                string path = Opera_Get_DbPath(folder, database);
                List<string> list_CommandText = new List<string>
                {
                    "DELETE FROM omni_box_shortcuts"
                };
                Browser_DB_ExecuteCommands(path, list_CommandText);
            }
            // Sessions is a folder, not a database, so the path from the same builder names a
            // directory that is deleted with everything in it.
            void Del_Sessions(string folder, string database)
            {
                string path = Opera_Get_DbPath(folder, database);
                Browser_Folder_Del(path);
            }
        }

        /// <summary>
        /// Del Opera Cookies
        /// </summary>
        public static bool Opera_Cookie_Del()
        {
            // Same stop step as in the history method; on failure no cookie or storage data is
            // touched.
            if (!H_Processes.KillProcessesByName_CloseFirst(const_browser_processname))
            {
                return false;
            }
            Del_Cookies(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Cookies");
            Del_Cookies(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Cookies");
            // The relative part is appended as given, so both the profile root and its Network
            // subfolder are tried; each existing file has its cookies table emptied.
            Del_Cookies(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Network\Cookies");
            Del_Cookies(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Network\Cookies");

            // QuotaManager is a database with one table emptied; the targets from File System
            // onward are folders removed whole.
            Del_QuotaManager(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "QuotaManager");
            Del_QuotaManager(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "QuotaManager");
            Del_FileSystem(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "File System");
            Del_FileSystem(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "File System");
            Del_IndexDB(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "IndexedDB");
            Del_IndexDB(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "IndexedDB");
            Del_LocalStorage(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Local Storage");
            Del_LocalStorage(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Local Storage");
            Del_ServiceWorker(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Service Worker");
            Del_ServiceWorker(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Service Worker");
            Del_SessionStorage(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Session Storage");
            Del_SessionStorage(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Session Storage");
            return true;

            void Del_Cookies(string folder, string database)
            {
                string path = Opera_Get_DbPath(folder, database);
                List<string> list_CommandText = new List<string>
                {
                    "DELETE FROM cookies",
                };
                Browser_DB_ExecuteCommands(path, list_CommandText);
            }
            void Del_QuotaManager(string folder, string database)
            {
                string path = Opera_Get_DbPath(folder, database);
                List<string> list_CommandText = new List<string>
                {
                    "DELETE FROM OriginInfoTable",
                };
                Browser_DB_ExecuteCommands(path, list_CommandText);
            }
            void Del_FileSystem(string folder, string database)
            {
                string path = Opera_Get_DbPath(folder, database);
                Browser_Folder_Del(path);
            }
            void Del_IndexDB(string folder, string database)
            {
                string path = Opera_Get_DbPath(folder, database);
                Browser_Folder_Del(path);
            }
            void Del_LocalStorage(string folder, string database)
            {
                string path = Opera_Get_DbPath(folder, database);
                Browser_Folder_Del(path);
            }
            void Del_ServiceWorker(string folder, string database)
            {
                string path = Opera_Get_DbPath(folder, database);
                Browser_Folder_Del(path);
            }
            void Del_SessionStorage(string folder, string database)
            {
                string path = Opera_Get_DbPath(folder, database);
                Browser_Folder_Del(path);
            }
        }

        /// <summary>
        /// Del Opera Cache
        /// </summary>
        public static bool Opera_Cache_Del()
        {
            // Same stop step; nothing below runs when it reports failure.
            if (!H_Processes.KillProcessesByName_CloseFirst(const_browser_processname))
            {
                return false;
            }
            Del_Cache(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Cache");
            Del_Cache(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Cache");
            Del_Favicons(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Favicons");
            Del_Favicons(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Favicons");
            // The logins table in Login Data is emptied here, as part of the cache clean-up, not
            // by the cookie method.
            Del_LoginData(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Login Data");
            Del_LoginData(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Login Data");
            Del_Shortcuts(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Shortcuts");
            Del_Shortcuts(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Shortcuts");
            Del_ReportingAndNEL(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Reporting and NEL");
            Del_ReportingAndNEL(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Reporting and NEL");
            return true;

            // The Cache folder is removed as a whole tree rather than file by file.
            void Del_Cache(string folder, string database)
            {
                string path = Opera_Get_DbPath(folder, database);
                Browser_Folder_Del(path);
            }
            // Runs the same three statements as the Favicons function in the history method; the
            // two are separate copies, so editing one leaves the other unchanged.
            void Del_Favicons(string folder, string database)
            {
                string path = Opera_Get_DbPath(folder, database);
                List<string> list_CommandText = new List<string>
                {
                    "DELETE FROM favicons",
                    "DELETE FROM favicon_bitmaps",
                    "DELETE FROM icon_mapping"
                };
                Browser_DB_ExecuteCommands(path, list_CommandText);
            }
            void Del_LoginData(string folder, string database)
            {
                string path = Opera_Get_DbPath(folder, database);
                List<string> list_CommandText = new List<string>
                {
                    "DELETE FROM logins"
                };
                Browser_DB_ExecuteCommands(path, list_CommandText);
            }
            void Del_Shortcuts(string folder, string database)
            {
                string path = Opera_Get_DbPath(folder, database);
                List<string> list_CommandText = new List<string>
                {
                    "DELETE FROM omni_box_shortcuts"
                };
                Browser_DB_ExecuteCommands(path, list_CommandText);
            }
            // Empties the three tables of the Reporting and NEL database, with the usual
            // stop-on-first-failure order.
            void Del_ReportingAndNEL(string folder, string database)
            {
                string path = Opera_Get_DbPath(folder, database);
                List<string> list_CommandText = new List<string>
                {
                    "DELETE FROM nel_policies",
                    "DELETE FROM reporting_endpoints",
                    "DELETE FROM reporting_endpoint_groups"
                };
                Browser_DB_ExecuteCommands(path, list_CommandText);
            }
        }
        /// <summary>
        /// Del Opera autofill form data
        /// </summary>
        public static bool Opera_Fields_Del()
        {
            // Same stop step; on failure autofill data is left as it is.
            if (!H_Processes.KillProcessesByName_CloseFirst(const_browser_processname))
            {
                return false;
            }
            Del_WebData(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Web Data");
            Del_WebData(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Web Data");
            return true;

            // Empties nine tables in Web Data. If autofill_profiles_trash were missing, the
            // statement for it would throw and the five tables after it would keep their rows.
            void Del_WebData(string folder, string database)
            {
                string path = Opera_Get_DbPath(folder, database);
                List<string> list_CommandText = new List<string>
                {
                    "DELETE FROM autofill",
                    "DELETE FROM autofill_model_type_state",
                    "DELETE FROM autofill_profiles",
                    "DELETE FROM autofill_profiles_trash",
                    "DELETE FROM autofill_profile_emails",
                    "DELETE FROM autofill_profile_names",
                    "DELETE FROM autofill_profile_phones",
                    "DELETE FROM autofill_profile_usernames",
                    "DELETE FROM autofill_sync_metadata"
                };
                Browser_DB_ExecuteCommands(path, list_CommandText);
            }
        }

        //                  WORKING METHODS
        private static readonly ILogger _log = AppLog.CreateLogger<Corr_Browsers_Opera>();
        /// <summary>
        /// Runs each statement of the list, in order, against the SQLite file at db_path. Returns
        /// false when the file is absent or when any step throws, and true only when every
        /// statement ran.
        /// </summary>
        private static bool Browser_DB_ExecuteCommands(string db_path, List<string> list_CommandText)
        {
            // A missing file is not logged; it just yields false, which the callers above ignore.
            if (!File.Exists(db_path))
            {
                return false;
            }
            try
            {
                using (SqliteConnection destinationConnection = new("Data Source=" + db_path))
                {
                    try
                    {
                        destinationConnection.Open();
                        foreach (string commandText in list_CommandText)
                        {
                            // A new command is made for each statement on the one open connection.
                            // ExecuteReader runs the DELETE at once, and with no explicit
                            // transaction each statement commits on its own.
                            SqliteCommand theCommand = new()
                            {
                                Connection = destinationConnection,
                                CommandText = commandText
                            };
                            theCommand.ExecuteReader();
                        }
                    }
                    finally
                    {
                        // Close hands the connection back to the pool; the ClearPool call after it
                        // then drops the pooled connection so the file handle is released.
                        destinationConnection.Close();

                        // Free the file so other code can access it before do any other actions
                        SqliteConnection.ClearPool(destinationConnection);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from opening or from any statement ends up here; it is logged at
                // debug level with its message and the method reports false.
                _log.LogDebug(ex, ex.Message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Deletes the directory tree at path. Returns true when the tree is removed or was never
        /// there, and false when the delete throws.
        /// </summary>
        private static bool Browser_Folder_Del(string path)
        {
            // An absent directory counts as success, so a profile without this folder gives true.
            if (Directory.Exists(path))
            {
                try
                {
                    // Recursive delete. If a file inside is locked the call throws, and whatever
                    // was removed before that stays removed.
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
        /// <summary>
        /// Appends the fixed Opera Stable Default profile path and then the relative name. For
        /// example, folder C:\X and name Network\Cookies give C:\X\Opera Software\Opera
        /// Stable\Default\Network\Cookies. The result names either a database file or a folder,
        /// depending on the caller.
        /// </summary>
        private static string Opera_Get_DbPath(string folder, string database_or_folder)
        {
            return folder + @"\Opera Software\Opera Stable\Default\" + database_or_folder;
        }
    }
}
