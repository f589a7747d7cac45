/*
 * Counts what the Opera browser has stored in its default profile, under both the local and the
 * roaming application-data folders, for a diagnostic report. Each public method first asks
 * H_Processes to close Opera and returns 0 if that fails. It then adds up per-item results: SQLite
 * databases are opened and their tables counted with COUNT(*), while storage folders are counted
 * by files or measured in bytes. All paths come from Opera_Get_DbPath, and the helpers catch and
 * log their own errors, so a missing or unreadable item adds only what was counted before the
 * failure, or 0. GetDiagnostic bundles three of the counts into one CDiagnostic_Browser.
 */
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;
using System.Data.Common;
using EVRINO.Belsatix.Common;
using EVRINO.Belsatix.Common.Helpers;
using EVRINO.BelsaTix.Infos.Diagnostics.Definitions;
using EVRINO.Units_Core;

namespace EVRINO.BelsaTix.Infos.Diagnostics
{
    public static class Diag_Browsers_Opera
    {

        #region value
        /// <summary>
        /// Used only at debug level, to record exceptions that the helpers catch and turn into zero
        /// or partial counts.
        /// </summary>
        private static readonly ILogger _log = AppLog.CreateLogger(typeof(Diag_Browsers_Opera));
        /// <summary>
        /// Process name passed to the close helper at the start of every public counting method.
        /// </summary>
        private const string const_browser_processname = "opera";
        #endregion

        #region method
        public static CDiagnostic_Browser GetDiagnostic()
        {
            // Object initializers run in the order written, so Cache, then Cookie, then History
            // are computed. Each one calls the close helper on its own, and a failure there zeroes
            // only that one field.
            return new CDiagnostic_Browser
            {
                Cache_Count = Opera_Cache_Get(),
                Cookie_Count = Opera_Cookie_Get(),
                History_Count = Opera_History_Get(),
            };
        }


        /// <summary>
        /// Returns one number summing table rows from five history-related databases plus the files
        /// in the Sessions folder, each read under both application-data roots.
        /// </summary>
        public static int Opera_History_Get()
        {
            int Get_History(string folder, string database)
            {
                string dbPath = Opera_Get_DbPath(folder, database);

                // The eight counts are added together, so the result is total rows across all
                // these tables, not a count of distinct visited pages.
                List<string> commands = new()
                {
                    "SELECT COUNT(*) FROM urls",
                    "SELECT COUNT(*) FROM visit_source",
                    "SELECT COUNT(*) FROM visits",
                    "SELECT COUNT(*) FROM segment_usage",
                    "SELECT COUNT(*) FROM segments",
                    "SELECT COUNT(*) FROM keyword_search_terms",
                    "SELECT COUNT(*) FROM downloads_url_chains",
                    "SELECT COUNT(*) FROM downloads",
                };

                return Browser_DB_ExecuteCommands_GetCount(dbPath, commands);
            }

            int Get_MediaHistory(string folder, string database)
            {
                string dbPath = Opera_Get_DbPath(folder, database);

                List<string> commands = new()
                {
                    "SELECT COUNT(*) FROM mediaImage",
                    "SELECT COUNT(*) FROM origin",
                    "SELECT COUNT(*) FROM playback",
                    "SELECT COUNT(*) FROM playbackSession",
                    "SELECT COUNT(*) FROM sessionImage"
                };

                return Browser_DB_ExecuteCommands_GetCount(dbPath, commands);
            }

            int Get_Favicons(string folder, string database)
            {
                string dbPath = Opera_Get_DbPath(folder, database);

                List<string> commands = new()
                {
                    "SELECT COUNT(*) FROM favicons",
                    "SELECT COUNT(*) FROM favicon_bitmaps",
                    "SELECT COUNT(*) FROM icon_mapping"
                };

                return Browser_DB_ExecuteCommands_GetCount(dbPath, commands);
            }

            int Get_NetWorkPredictor(string folder, string database)
            {
                string dbPath = Opera_Get_DbPath(folder, database);

                List<string> commands = new()
                {
                    "SELECT COUNT(*) FROM network_action_predictor"
                };

                return Browser_DB_ExecuteCommands_GetCount(dbPath, commands);
            }

            int Get_Shortcuts(string folder, string database)
            {
                string dbPath = Opera_Get_DbPath(folder, database);

                List<string> commands = new()
                {
                    "SELECT COUNT(*) FROM omni_box_shortcuts"
                };

                return Browser_DB_ExecuteCommands_GetCount(dbPath, commands);
            }

            // Opera is closed before any file is read. When the helper returns false, the method
            // reports 0 rather than reading anything.
            if (!H_Processes.KillProcessesByName_CloseFirst(const_browser_processname))
            {
                return 0;
            }

            int totalCount = 0;
            // Each database is tried under LocalApplicationData and ApplicationData. Where the
            // profile exists in only one of them, the other path fails the File.Exists check and
            // adds 0.
            totalCount += Get_History(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "History");
            totalCount += Get_History(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "History");
            totalCount += Get_MediaHistory(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Media History");
            totalCount += Get_MediaHistory(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Media History");
            totalCount += Get_Favicons(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Favicons");
            totalCount += Get_Favicons(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Favicons");
            totalCount += Get_NetWorkPredictor(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Network Action Predictor");
            totalCount += Get_NetWorkPredictor(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Network Action Predictor");
            totalCount += Get_Shortcuts(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Shortcuts");
            totalCount += Get_Shortcuts(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Shortcuts");
            // Sessions is a folder, not a database, so its files are counted recursively and the
            // long result is cast to int before adding.
            totalCount += (int)Get_FilesCount(Opera_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Sessions"));
            totalCount += (int)Get_FilesCount(Opera_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Sessions"));
            return totalCount;
        }


        /// <summary>
        /// Sums cookie rows from both the older and the newer cookie database locations,
        /// QuotaManager origin rows, and the file counts of five site-storage folders.
        /// </summary>
        public static int Opera_Cookie_Get()
        {
            int Get_Cookies(string folder, string database)
            {
                string dbPath = Opera_Get_DbPath(folder, database);

                List<string> commands = new()
                {
                    "SELECT COUNT(*) FROM cookies"
                };

                return Browser_DB_ExecuteCommands_GetCount(dbPath, commands);
            }

            int Get_QuotaManager(string folder, string database)
            {
                string dbPath = Opera_Get_DbPath(folder, database);

                List<string> commands = new()
                {
                    "SELECT COUNT(*) FROM OriginInfoTable"
                };

                return Browser_DB_ExecuteCommands_GetCount(dbPath, commands);
            }

            if (!H_Processes.KillProcessesByName_CloseFirst(const_browser_processname))
            {
                return 0;
            }

            int totalCount = 0;
            // Oldest
            totalCount += Get_Cookies(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Cookies");
            // The older Default\Cookies and the newer Default\Network\Cookies are both read, so a
            // profile that has both files contributes rows from each.
            totalCount += Get_Cookies(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Cookies");

            // Newest
            totalCount += Get_Cookies(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Network\Cookies");
            totalCount += Get_Cookies(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Network\Cookies");
            // QuotaManager is read as a database; only its OriginInfoTable is counted.
            totalCount += Get_QuotaManager(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "QuotaManager");
            totalCount += Get_QuotaManager(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "QuotaManager");
            // These storage folders are counted by number of files on disk, recursively, not by
            // the entries stored inside them.
            totalCount += (int)Get_FilesCount(Opera_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "File System"));
            totalCount += (int)Get_FilesCount(Opera_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "File System"));
            totalCount += (int)Get_FilesCount(Opera_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "IndexedDB"));
            totalCount += (int)Get_FilesCount(Opera_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "IndexedDB"));
            totalCount += (int)Get_FilesCount(Opera_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Local Storage"));
            totalCount += (int)Get_FilesCount(Opera_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Local Storage"));
            totalCount += (int)Get_FilesCount(Opera_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Service Worker"));
            totalCount += (int)Get_FilesCount(Opera_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Service Worker"));
            totalCount += (int)Get_FilesCount(Opera_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Session Storage"));
            totalCount += (int)Get_FilesCount(Opera_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Session Storage"));
            return totalCount;
        }


        /// <summary>
        /// Counts the files, in all subfolders, of the Cache folder under both roots, after the
        /// same close-first gate as the other methods.
        /// </summary>
        public static int Opera_Cache_Get()
        {
            if (!H_Processes.KillProcessesByName_CloseFirst(const_browser_processname))
            {
                return 0;
            }

            int totalCount = 0;
            totalCount += (int)Get_FilesCount(Opera_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Cache"));
            totalCount += (int)Get_FilesCount(Opera_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Cache"));
            return totalCount;
        }


        /// <summary>
        /// Adds the byte size of both Cache folders to the row counts from the Favicons, Login
        /// Data, Shortcuts and Reporting and NEL databases, all into one int total.
        /// </summary>
        public static int Opera_Cache_GetBytes()
        {
            int Get_Favicons(string folder, string database)
            {
                string dbPath = Opera_Get_DbPath(folder, database);

                List<string> commands = new()
                {
                    "SELECT COUNT(*) FROM favicons",
                    "SELECT COUNT(*) FROM favicon_bitmaps",
                    "SELECT COUNT(*) FROM icon_mapping"
                };

                return Browser_DB_ExecuteCommands_GetCount(dbPath, commands);
            }
            // Only rows of the logins table are counted; no column values are read.
            int Get_LoginData(string folder, string database)
            {
                string dbPath = Opera_Get_DbPath(folder, database);

                List<string> commands = new()
                {
                    "SELECT COUNT(*) FROM logins"
                };

                return Browser_DB_ExecuteCommands_GetCount(dbPath, commands);
            }

            int Get_Shortcuts(string folder, string database)
            {
                string dbPath = Opera_Get_DbPath(folder, database);

                List<string> commands = new()
                {
                    "SELECT COUNT(*) FROM omni_box_shortcuts"
                };

                return Browser_DB_ExecuteCommands_GetCount(dbPath, commands);
            }

            int Get_ReportingAndNEL(string folder, string database)
            {
                string dbPath = Opera_Get_DbPath(folder, database);

                List<string> commands = new()
                {
                    "SELECT COUNT(*) FROM nel_policies",
                    "SELECT COUNT(*) FROM reporting_endpoints",
                    "SELECT COUNT(*) FROM reporting_endpoint_groups"
                };

                return Browser_DB_ExecuteCommands_GetCount(dbPath, commands);
            }


            // Same gate as the other public methods: nothing is measured unless the close helper
            // returns true.
            if (!H_Processes.KillProcessesByName_CloseFirst(const_browser_processname))
            {
                return 0;
            }

            int totalCount = 0;
            // Caches
            totalCount += (int)Get_DirectorySize(Opera_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Cache"));
            totalCount += (int)Get_DirectorySize(Opera_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Cache"));
            // Favicons and Shortcuts are read again here, separately from Opera_History_Get, so
            // their rows appear in both methods' totals.
            totalCount += Get_Favicons(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Favicons");
            totalCount += Get_Favicons(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Favicons");
            totalCount += Get_LoginData(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Login Data");
            totalCount += Get_LoginData(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Login Data");
            totalCount += Get_Shortcuts(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Shortcuts");
            totalCount += Get_Shortcuts(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Shortcuts");
            totalCount += Get_ReportingAndNEL(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Reporting and NEL");
            totalCount += Get_ReportingAndNEL(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Reporting and NEL");

            return totalCount;
        }
        #endregion


        #region common
        /// <summary>
        /// Opens the SQLite file at db_path, runs each query as a scalar on one connection, and
        /// returns the sum of the positive results. The queries are expected to be COUNT(*)
        /// statements.
        /// </summary>
        private static int Browser_DB_ExecuteCommands_GetCount(string db_path, List<string> list_CommandText)
        {
            int count = 0;

            // Checked before opening because Microsoft.Data.Sqlite's default mode would create an
            // empty database file at a missing path.
            if (!File.Exists(db_path))
            {
                return count;
            }

            try
            {
                using (SqliteConnection conn = new("Data Source=" + db_path))
                {
                    try
                    {
                        conn.Open();
                        // Queries run in list order. For example, results 120, 0 and 45 give 165.
                        // A zero adds nothing, and a null result also adds nothing because the
                        // lifted > comparison with null is false.
                        foreach (string text_query in list_CommandText)
                        {
                            int? count_temp = new SqliteCommand
                            {
                                Connection = conn,
                                CommandText = text_query
                            }
                            .ExecuteScalar().ToInt_Nullable();

                            if (count_temp > 0)
                            {
                                count += count_temp.Value;
                            }
                        }
                    }
                    finally
                    {
                        // Runs even when a query throws, so the connection is closed before the
                        // outer catch logs the error.
                        conn.Close();
                        // Closing alone would leave the pooled connection holding the database
                        // file open. Clearing the pool releases that handle.
                        SqliteConnection.ClearPool(conn);
                    }
                }
            }
            catch (Exception ex)
            {
                // count still holds the totals of the queries that finished before the failing
                // one, and the later queries are skipped. For example, tables A=10, B missing and
                // C=5 give 10.
                _log.LogDebug(ex, ex.Message);
                return count;
            }
            return count;
        }

        /// <summary>
        /// Returns the total length in bytes of all files below folderPath, or 0 when the folder
        /// cannot be walked.
        /// </summary>
        static long Get_DirectorySize(string folderPath)
        {
            long totalSize = 0;

            try
            {
                DirectoryInfo di = new(folderPath);
                // The sum is assigned only after enumeration completes. A missing folder, or an
                // access error partway through the walk, therefore leaves 0 rather than a partial
                // size.
                totalSize = di.EnumerateFiles("*.*", SearchOption.AllDirectories).Sum(fi => fi.Length);
            }
            catch (Exception ex)
            {
                _log.LogDebug(ex, ex.Message);
            }

            return totalSize;
        }

        /// <summary>
        /// Returns how many files lie below folderPath, in all subfolders. The local variable holds
        /// that count despite its name.
        /// </summary>
        static long Get_FilesCount(string folderPath)
        {
            long totalSize = 0;

            try
            {
                DirectoryInfo di = new(folderPath);
                // As in Get_DirectorySize, any exception during enumeration discards the partial
                // count and the method returns 0.
                totalSize = di.EnumerateFiles("*.*", SearchOption.AllDirectories).Count();
            }
            catch (Exception ex)
            {
                _log.LogDebug(ex, ex.Message);
            }
            return totalSize;
        }


        /// <summary>
        /// Joins a root folder with the fixed Opera default-profile path and an item name. For
        /// example, "&lt;AppData&gt;" and @"Network\Cookies" give "&lt;AppData&gt;\Opera
        /// Software\Opera Stable\Default\Network\Cookies". The result is used both for database
        /// files and for folders.
        /// </summary>
        private static string Opera_Get_DbPath(string folder, string database_or_folder)
        {
            return folder + "\\Opera Software\\Opera Stable\\Default\\" + database_or_folder;
        }
        #endregion
    }
}
