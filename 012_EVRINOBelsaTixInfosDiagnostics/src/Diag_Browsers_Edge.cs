/*
 * Counts the browsing data that Microsoft Edge keeps in its Default profile, for a browser
 * diagnostic. Each public counter first calls H_Processes.KillProcessesByName_CloseFirst with the
 * Edge process name and returns 0 when that call returns false. Otherwise it builds paths under
 * both Local and Roaming AppData through Edge_Get_DbPath. It then either runs COUNT(*) queries on
 * SQLite files through Browser_DB_ExecuteCommands_GetCount, or counts or sizes folders with the
 * two file helpers. A missing file or folder adds 0 instead of throwing, so each total is the sum
 * of whatever could be read. GetDiagnostic bundles the three counters into one
 * CDiagnostic_Browser.
 */
using Microsoft.Extensions.Logging;
using EVRINO.BelsaTix.Infos.Diagnostics.Definitions;
using EVRINO.Belsatix.Common.Helpers;
using EVRINO.Units_Core;

namespace EVRINO.BelsaTix.Infos.Diagnostics
{
    //https://www.foxtonforensics.com/browser-history-examiner/microsoft-edge-history-location

    public class Diag_Browsers_Edge
    {
        /// <summary>
        /// Used only to record swallowed exceptions at Debug level, so read failures leave no trace
        /// unless that level is enabled.
        /// </summary>
        private static readonly Microsoft.Extensions.Logging.ILogger _log = Belsatix.Common.AppLog.CreateLogger<Diag_Browsers_Edge>();
        /// <summary>
        /// Process name passed to the kill helper at the start of every public counter; files are
        /// opened only after that call returns true.
        /// </summary>
        private const string const_browser_processname = "msedge";

        #region COUNT

        /// <summary>
        /// The object initializer runs the counters in the order written: cache, then cookies, then
        /// history. The process check therefore happens three times, and a false result zeroes only
        /// the count whose call got it.
        /// </summary>
        public static CDiagnostic_Browser GetDiagnostic()
        {
            return new CDiagnostic_Browser() { Cache_Count = Edge_Cache_Get(), Cookie_Count = Edge_Cookie_Get(), History_Count = Edge_History_Get() };
        }

        public static int Edge_History_Get()
        {
            // Reading goes ahead only when this returns true; otherwise the result is 0 rather
            // than a partial total.
            if (!H_Processes.KillProcessesByName_CloseFirst(const_browser_processname))
                return 0;

            int count_total = 0;
            // Each database name is tried under both Local and Roaming AppData. A file that is
            // absent in one location contributes 0, while a file present in both locations is
            // counted twice.
            count_total += Get_History(folder: Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), database: "History");
            count_total += Get_History(folder: Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), database: "History");
            count_total += Get_MediaHistory(folder: Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), database: "Media History");
            count_total += Get_MediaHistory(folder: Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), database: "Media History");
            count_total += Get_Favicons(folder: Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), database: "Favicons");
            count_total += Get_Favicons(folder: Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), database: "Favicons");
            count_total += Get_NetWorkPredictor(folder: Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), database: "Network Action Predictor");
            count_total += Get_NetWorkPredictor(folder: Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), database: "Network Action Predictor");
            count_total += Get_Shortcuts(folder: Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), database: "Shortcuts");
            count_total += Get_Shortcuts(folder: Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), database: "Shortcuts");

            // Sessions is measured as a recursive count of its files, not as database rows; the
            // long result is cast to int before it is added.
            count_total += (int)Get_FilesCount(Edge_Get_DbPath(folder: Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), database_or_folder: "Sessions"));
            count_total += (int)Get_FilesCount(Edge_Get_DbPath(folder: Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), database_or_folder: "Sessions"));

            return count_total;

            // Local helper that sums the COUNT(*) of every listed table in the History database.
            // For example, urls=120, visits=300 and the other tables at 0 give 420.
            int Get_History(string folder, string database)
            {
                string database_Full = Edge_Get_DbPath(folder: folder, database_or_folder: database);
                // If one of these tables is missing, its query throws, so the later tables in the
                // list are skipped, but the counts already added are kept by the runner.
                return Browser_DB_ExecuteCommands_GetCount(db_path: database_Full,
                list_CommandText: new System.Collections.Generic.List<string>
                    {
                            "SELECT COUNT(*) FROM urls",
                            "SELECT COUNT(*) FROM visit_source",
                            "SELECT COUNT(*) FROM visits",
                            "SELECT COUNT(*) FROM segment_usage",
                            "SELECT COUNT(*) FROM segments",
                            "SELECT COUNT(*) FROM keyword_search_terms",

                            "SELECT COUNT(*) FROM downloads_url_chains",
                            "SELECT COUNT(*) FROM downloads",
                    }
                );
            }

            // Local helper that sums the rows of the five media tables in the Media History
            // database, in the same way.
            int Get_MediaHistory(string folder, string database)
            {
                string database_Full = Edge_Get_DbPath(folder: folder, database_or_folder: database);
                return Browser_DB_ExecuteCommands_GetCount(db_path: database_Full,
                    list_CommandText: new System.Collections.Generic.List<string>
                    {
                            "SELECT COUNT(*) FROM mediaImage",
                            "SELECT COUNT(*) FROM origin",
                            "SELECT COUNT(*) FROM playback",
                            "SELECT COUNT(*) FROM playbackSession",
                            "SELECT COUNT(*) FROM sessionImage"
                    }
                );
            }

            // Local helper that sums the rows of the three icon tables in the Favicons database.
            int Get_Favicons(string folder, string database)
            {
                string database_Full = Edge_Get_DbPath(folder: folder, database_or_folder: database);
                return Browser_DB_ExecuteCommands_GetCount(db_path: database_Full,
                    list_CommandText: new System.Collections.Generic.List<string>
                    {
                            "SELECT COUNT(*) FROM favicons",
                            "SELECT COUNT(*) FROM favicon_bitmaps",
                            "SELECT COUNT(*) FROM icon_mapping"
                    }
                );
            }

            // Local helper that counts the rows of the single network_action_predictor table.
            int Get_NetWorkPredictor(string folder, string database)
            {
                string database_Full = Edge_Get_DbPath(folder: folder, database_or_folder: database);
                return Browser_DB_ExecuteCommands_GetCount(db_path: database_Full,
                    list_CommandText: new System.Collections.Generic.List<string>
                    {
                            "SELECT COUNT(*) FROM network_action_predictor"
                    }
                );
            }

            // Local helper that counts the rows of omni_box_shortcuts. A separate copy of it
            // exists inside Edge_Cache_GetBytes.
            int Get_Shortcuts(string folder, string database)
            {
                string database_Full = Edge_Get_DbPath(folder: folder, database_or_folder: database);
                return Browser_DB_ExecuteCommands_GetCount(db_path: database_Full,
                    list_CommandText: new System.Collections.Generic.List<string>
                    {
                            "SELECT COUNT(*) FROM omni_box_shortcuts"
                    }
                );
            }
        }
        /// <summary>
        /// Totals cookie rows, QuotaManager origins, and the file counts of several site-storage
        /// folders, across both AppData locations.
        /// </summary>
        public static int Edge_Cookie_Get()
        {
            // Same gate as in the history counter: if the helper returns false, the result is 0
            // and nothing is read.
            if (!H_Processes.KillProcessesByName_CloseFirst(const_browser_processname))
                return 0;

            int count_total = 0;
            count_total += Get_Cookies(folder: Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), database: "Cookies");
            count_total += Get_Cookies(folder: Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), database: "Cookies");
            // Cookies are looked for both at the profile root and in its Network subfolder. All
            // four paths are queried, and whichever ones exist are added.
            count_total += Get_Cookies(folder: Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), database: @"Network\Cookies");
            count_total += Get_Cookies(folder: Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), database: @"Network\Cookies");
            count_total += Get_QuotaManager(folder: Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), database: "QuotaManager");//Данные Web SQL — любые веб-страницы
            count_total += Get_QuotaManager(folder: Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), database: "QuotaManager");

            // From here on, the storage folders are measured as recursive file counts. A folder
            // that does not exist adds 0 through the helper's catch.
            count_total += (int)Get_FilesCount(Edge_Get_DbPath(folder: Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), database_or_folder: "File System"));//Данные Файловой системы - HTML (Web) Apps
            count_total += (int)Get_FilesCount(Edge_Get_DbPath(folder: Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), database_or_folder: "File System"));
            count_total += (int)Get_FilesCount(Edge_Get_DbPath(folder: Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), database_or_folder: "IndexedDB"));//Данные AppCache - HTML (Web) Apps
            count_total += (int)Get_FilesCount(Edge_Get_DbPath(folder: Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), database_or_folder: "IndexedDB"));
            count_total += (int)Get_FilesCount(Edge_Get_DbPath(folder: Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), database_or_folder: "Local Storage"));//Данные DOM Storage - HTML5 Policy
            count_total += (int)Get_FilesCount(Edge_Get_DbPath(folder: Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), database_or_folder: "Local Storage"));
            count_total += (int)Get_FilesCount(Edge_Get_DbPath(folder: Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), database_or_folder: "Service Worker"));//Данные простаивают - фоновые службы Javascript
            count_total += (int)Get_FilesCount(Edge_Get_DbPath(folder: Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), database_or_folder: "Service Worker"));
            count_total += (int)Get_FilesCount(Edge_Get_DbPath(folder: Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), database_or_folder: "Session Storage"));//данные простаивают - HTML5 Session Cookies
            count_total += (int)Get_FilesCount(Edge_Get_DbPath(folder: Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), database_or_folder: "Session Storage"));

            return count_total;

            // Local helper that counts the rows of the cookies table in the database at the given
            // relative path.
            int Get_Cookies(string folder, string database)
            {
                string database_Full = Edge_Get_DbPath(folder: folder, database_or_folder: database);
                return Browser_DB_ExecuteCommands_GetCount(db_path: database_Full,
                    list_CommandText: new System.Collections.Generic.List<string>
                    {
                            "SELECT COUNT(*) FROM cookies"
                    }
                );
            }

            // Local helper that counts the rows of OriginInfoTable in the QuotaManager database.
            int Get_QuotaManager(string folder, string database)
            {
                string database_Full = Edge_Get_DbPath(folder: folder, database_or_folder: database);
                return Browser_DB_ExecuteCommands_GetCount(db_path: database_Full,
                    list_CommandText: new System.Collections.Generic.List<string>
                    {
                            "SELECT COUNT(*) FROM OriginInfoTable"
                    }
                );
            }
        }
        /// <summary>
        /// Cache is measured only as a recursive file count of the Default profile's Cache folder,
        /// in both AppData locations.
        /// </summary>
        public static int Edge_Cache_Get()
        {
            if (!H_Processes.KillProcessesByName_CloseFirst(const_browser_processname))
                return 0;

            int count_total = 0;

            count_total += (int)Get_FilesCount(Edge_Get_DbPath(folder: Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), database_or_folder: "Cache"));
            count_total += (int)Get_FilesCount(Edge_Get_DbPath(folder: Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), database_or_folder: "Cache"));

            return count_total;
        }

        #endregion

        #region CACHE

        /// <summary>
        /// Adds the recursive byte size of both Cache folders to the COUNT(*) row totals of the
        /// Favicons, Login Data, Shortcuts and Reporting and NEL databases. The local helpers below
        /// supply those row totals, and the process gate is the same as for the counters.
        /// </summary>
        public static int Edge_Cache_GetBytes()
        {
            if (!H_Processes.KillProcessesByName_CloseFirst(const_browser_processname))
                return 0;

            int bytes = 0;

            bytes += (int)Get_DirectorySize(Edge_Get_DbPath(folder: Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), database_or_folder: "Cache"));
            bytes += (int)Get_DirectorySize(Edge_Get_DbPath(folder: Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), database_or_folder: "Cache"));

            // These local helpers are separate from those inside Edge_History_Get, although the
            // Favicons and Shortcuts table lists match theirs.
            bytes += Get_Favicons(folder: Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), database: "Favicons");
            bytes += Get_Favicons(folder: Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), database: "Favicons");

            bytes += Get_LoginData(folder: Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), database: "Login Data");
            bytes += Get_LoginData(folder: Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), database: "Login Data");

            bytes += Get_Shortcuts(folder: Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), database: "Shortcuts");
            bytes += Get_Shortcuts(folder: Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), database: "Shortcuts");

            bytes += Get_ReportingAndNEL(folder: Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), database: "Reporting and NEL");
            bytes += Get_ReportingAndNEL(folder: Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), database: "Reporting and NEL");

            return bytes;

            int Get_Favicons(string folder, string database)
            {
                string database_Full = Edge_Get_DbPath(folder: folder, database_or_folder: database);
                return Browser_DB_ExecuteCommands_GetCount(db_path: database_Full,
                    list_CommandText: new System.Collections.Generic.List<string>
                    {
                            "SELECT COUNT(*) FROM favicons",
                            "SELECT COUNT(*) FROM favicon_bitmaps",
                            "SELECT COUNT(*) FROM icon_mapping"
                    }
                );
            }

            // Local helper that counts the rows of the logins table in the Login Data database.
            int Get_LoginData(string folder, string database)
            {
                string database_Full = Edge_Get_DbPath(folder: folder, database_or_folder: database);
                return Browser_DB_ExecuteCommands_GetCount(db_path: database_Full,
                    list_CommandText: new System.Collections.Generic.List<string>
                    {
                            "SELECT COUNT(*) FROM logins"
                    }
                );
            }

            int Get_Shortcuts(string folder, string database)
            {
                string database_Full = Edge_Get_DbPath(folder: folder, database_or_folder: database);
                return Browser_DB_ExecuteCommands_GetCount(db_path: database_Full,
                    list_CommandText: new System.Collections.Generic.List<string>
                    {
                            "SELECT COUNT(*) FROM omni_box_shortcuts",
                    }
                );
            }

            // Local helper that sums the rows of the NEL policy table and the two reporting
            // endpoint tables.
            int Get_ReportingAndNEL(string folder, string database)
            {
                string database_Full = Edge_Get_DbPath(folder: folder, database_or_folder: database);
                return Browser_DB_ExecuteCommands_GetCount(db_path: database_Full,
                    list_CommandText: new System.Collections.Generic.List<string>
                    {
                            "SELECT COUNT(*) FROM nel_policies",
                            "SELECT COUNT(*) FROM reporting_endpoints",
                            "SELECT COUNT(*) FROM reporting_endpoint_groups",
                    }
                );
            }
        }

        #endregion

        #region funcs

        /// <summary>
        /// Opens the SQLite file at db_path, runs each statement in list order, and adds every
        /// positive scalar result to the total. A missing file returns 0 without opening a
        /// connection. Any exception, whether on opening or from a query against an absent table,
        /// is logged at Debug, and the total so far is returned, which skips the remaining
        /// statements. For example, results of 5 and 7 followed by a failing query give 12. Each
        /// statement is expected to return a single numeric value such as COUNT(*).
        /// </summary>
        private static int Browser_DB_ExecuteCommands_GetCount(string db_path, List<string> list_CommandText)
        {
            int COUNT = 0;

            if (!File.Exists(db_path))
                return COUNT;

            try
            {
                using (Microsoft.Data.Sqlite.SqliteConnection connection = new Microsoft.Data.Sqlite.SqliteConnection($"Data Source={db_path}"))
                {
                    try
                    {
                        connection.Open();
                        foreach (string CommandText in list_CommandText)
                        {
                            // ExecuteScalar yields the first column of the first row. Its int?
                            // conversion is added only when it is non-null and above zero, so null
                            // and zero results leave the total unchanged.
                            int? c = new Microsoft.Data.Sqlite.SqliteCommand { Connection = connection, CommandText = CommandText }.ExecuteScalar().ToInt_Nullable();
                            if (c != null && c > 0)
                                COUNT += c.Value;
                        }
                    }
                    finally
                    {
                        // Runs even when a query throws, so the connection is closed and its pool
                        // cleared before the outer catch logs the error.
                        connection.Close();
                        Microsoft.Data.Sqlite.SqliteConnection.ClearPool(connection); //releasing db file for deletion
                    }
                }
            }
            catch (Exception exc)
            {
                _log.LogDebug(exc, exc.Message);

                return COUNT;
            }
            return COUNT;
        }

        /// <summary>
        /// Sums the lengths of all files below folderPath, recursively. A missing folder or any
        /// error during enumeration is logged and yields 0. The result is assigned only after Sum
        /// completes, so a partial sum is never returned.
        /// </summary>
        private static long Get_DirectorySize(string folderPath)
        {
            long folderSize = 0;

            try
            {
                folderSize = new DirectoryInfo(folderPath).EnumerateFiles("*.*", SearchOption.AllDirectories).Sum(fi => fi.Length);
            }
            catch (Exception exc)
            {
                _log.LogDebug(exc, exc.Message);
            }

            return folderSize;
        }

        /// <summary>
        /// Counts all files below folderPath, recursively, with the same error handling as
        /// Get_DirectorySize: any failure gives 0. The variable name notwithstanding, the value is
        /// a file count.
        /// </summary>
        private static long Get_FilesCount(string folderPath)
        {
            long folderSize = 0;

            try
            {
                folderSize = new DirectoryInfo(folderPath).EnumerateFiles("*.*", SearchOption.AllDirectories).Count();
            }
            catch (Exception exc)
            {
                _log.LogDebug(exc, exc.Message);
            }

            return folderSize;
        }

        /// <summary>
        /// Builds a path inside Edge's Default profile only; other Edge profiles are never
        /// addressed. For example, if folder is the Local AppData path L, then "Network\Cookies"
        /// gives L\Microsoft\Edge\User Data\Default\Network\Cookies. The separators are
        /// backslashes.
        /// </summary>
        private static string Edge_Get_DbPath(string folder, string database_or_folder)
        {
            //https://www.foxtonforensics.com/browser-history-examiner/microsoft-edge-history-location
            return $@"{folder}\Microsoft\Edge\User Data\Default\{database_or_folder}";
        }

        #endregion
    }
}
