/*
 * Counts Firefox history rows, cookie rows and cache files, and sums cache bytes, for a browser
 * diagnostic, returning a CDiagnostic_Browser like the Edge counter. Each public method first
 * requires H_Processes.KillProcessesByName_CloseFirst with the Firefox process name to return
 * true. History and cookies are located by reading installs.ini under Roaming and Local AppData to
 * find the default profile folder; COUNT(*) queries then run on places.sqlite or cookies.sqlite
 * through Browser_DB_ExecuteCommands_GetCount. The cache figures instead walk every folder under
 * Mozilla\Firefox\Profiles in both locations, skipping folders whose names end in geolocation. A
 * missing installs.ini, database or Profiles folder adds 0.
 */
using IniParser;
using Microsoft.Extensions.Logging;
using EVRINO.BelsaTix.Infos.Diagnostics.Definitions;
using EVRINO.Belsatix.Common.Helpers;
using EVRINO.Units_Core;

namespace EVRINO.BelsaTix.Infos.Diagnostics
{
    //https://www.foxtonforensics.com/browser-history-examiner/firefox-history-location

    public static class Diag_Browsers_Firefox
    {
        /// <summary>
        /// Used only to log swallowed exceptions at Debug level.
        /// </summary>
        private static readonly Microsoft.Extensions.Logging.ILogger _log = Belsatix.Common.AppLog.CreateLogger(typeof(Diag_Browsers_Firefox));
        private const string const_browser_processname = "firefox";

        #region COUNT

        /// <summary>
        /// The counters run in the order written: cache, cookies, then history. Each one repeats
        /// the process check.
        /// </summary>
        public static CDiagnostic_Browser GetDiagnostic()
        {
            return new CDiagnostic_Browser() { Cache_Count = Firefox_Cache_Get(), Cookie_Count = Firefox_Cookie_Get(), History_Count = Firefox_History_Get() };
        }

        public static int Firefox_History_Get()
        {
            if (!H_Processes.KillProcessesByName_CloseFirst(const_browser_processname))
                return 0;

            int count_total = 0;
            // Each AppData location is resolved separately through its own installs.ini, so the
            // two calls can point at different profile folders.
            count_total += Get(folder: Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
            count_total += Get(folder: Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));

            return count_total;

            int Get(string folder)
            {
                string database_Full = Firefox_Get_DbPath(folder: folder, database: "places.sqlite");
                // A null path from the resolver means no usable installs.ini entry, and it is
                // short-circuited to 0 before any file check.
                return string.IsNullOrEmpty(database_Full) ? 0
                        : Browser_DB_ExecuteCommands_GetCount(db_path: database_Full,
                                list_CommandText: new System.Collections.Generic.List<string>
                                {
                                        "SELECT COUNT(*) FROM moz_places",
                                        "SELECT COUNT(*) FROM moz_origins",
                                        "SELECT COUNT(*) FROM moz_historyvisits",
                                        "SELECT COUNT(*) FROM moz_inputhistory"
                                }
                            );
            }
        }
        public static int Firefox_Cookie_Get()
        {
            if (!H_Processes.KillProcessesByName_CloseFirst(const_browser_processname))
                return 0;

            int count_total = 0;
            count_total += Get(
                folder: Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)
            );
            count_total += Get(
             folder: Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)
            );

            return count_total;

            // Same resolution as the history helper, but for cookies.sqlite, and it counts only
            // moz_cookies.
            int Get(string folder)
            {
                string database_Full = Firefox_Get_DbPath(folder: folder, database: "cookies.sqlite");
                return string.IsNullOrWhiteSpace(database_Full) ? 0
                    : Browser_DB_ExecuteCommands_GetCount(db_path: database_Full,
                        list_CommandText: new System.Collections.Generic.List<string>
                        {
                            "SELECT COUNT(*) FROM moz_cookies"
                        }
                    );
            }
        }
        /// <summary>
        /// Unlike history and cookies, the cache count ignores installs.ini and counts files in
        /// every profile subfolder of both AppData locations, not only the default profile.
        /// Exceptions from these directory enumerations are not caught in this method.
        /// </summary>
        public static int Firefox_Cache_Get()
        {
            if (!H_Processes.KillProcessesByName_CloseFirst(const_browser_processname))
                return 0;

            int count = 0;

            // Путь к папке профиля Firefox
            string profilesPath_local = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), $@"Mozilla\Firefox\Profiles");
            string profilesPath_roaming = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), $@"Mozilla\Firefox\Profiles");

            if (Directory.Exists(profilesPath_local))
            {
                // Folders whose names end in geolocation, compared case-insensitively, are removed
                // before any counting. For example, Profiles\abc.geolocation is skipped.
                System.Collections.Generic.List<string> list = Directory.GetDirectories(profilesPath_local).OfType<string>().ToList();
                list.RemoveAll(prfl => prfl.ToLowerInvariant().EndsWith(@"geolocation"));
                list.ForEach(
                    path =>
                    {
                        // Each Local AppData profile is counted recursively in a single call.
                        count += Directory.GetFiles(path: path, searchPattern: "*.*", searchOption: SearchOption.AllDirectories).Length;
                    }
                );
            }

            if (Directory.Exists(profilesPath_roaming))
            {
                System.Collections.Generic.List<string> list = Directory.GetDirectories(profilesPath_roaming).OfType<string>().ToList();
                list.RemoveAll(prfl => prfl.ToLowerInvariant().EndsWith(@"geolocation"));
                list.ForEach(
                     path =>
                     {
                         //https://winitpro.ru/index.php/2022/04/20/ochistka-papki-cache-v-firefox/
                         Directory.GetDirectories(path: path, searchPattern: "*", searchOption: SearchOption.AllDirectories).OfType<string>().ToList().ForEach(dir =>
                         {
                             // The outer search visits every subfolder, so only the files
                             // directly in each one are counted here.
                             count += Directory.GetFiles(path: dir, searchPattern: "*.*", searchOption: SearchOption.TopDirectoryOnly).Length;
                         });
                         // Adds the files that sit directly in the profile folder, which the
                         // subfolder walk above does not visit. The two steps together cover every
                         // file below the profile.
                         count += Directory.GetFiles(path: path, searchPattern: "*", searchOption: SearchOption.TopDirectoryOnly).Length;
                     }
                );
            }

            return count;
        }

        #endregion

        #region CACHE

        /// <summary>
        /// Sums file sizes with the same profile selection and folder walk as Firefox_Cache_Get.
        /// Each FileInfo read has its own try, so a file that vanishes or cannot be read is logged
        /// and skipped without losing the rest of the sum.
        /// </summary>
        public static int Firefox_Cache_GetBytes()
        {
            if (!H_Processes.KillProcessesByName_CloseFirst(const_browser_processname))
                return 0;

            int bytes = 0;

            // Путь к папке профиля Firefox
            string profilesPath_local = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), $@"Mozilla\Firefox\Profiles");
            string profilesPath_roaming = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), $@"Mozilla\Firefox\Profiles");

            if (Directory.Exists(profilesPath_local))
            {
                System.Collections.Generic.List<string> list = Directory.GetDirectories(profilesPath_local).OfType<string>().ToList();
                list.RemoveAll(prfl => prfl.ToLowerInvariant().EndsWith(@"geolocation"));
                list.ForEach(
                    path =>
                    {
                        // Local AppData profiles are enumerated recursively, and each file's
                        // length is added as it is read.
                        Directory.GetFiles(path: path, searchPattern: @"*.*", searchOption: SearchOption.AllDirectories).ToList().ForEach(
                            file =>
                            {
                                try
                                {
                                    bytes += (int)new FileInfo(file).Length;
                                }
                                catch (Exception exc)
                                {
                                    _log.LogDebug(exc, exc.Message);
                                }
                            }
                        );
                    }
                );
            }

            if (Directory.Exists(profilesPath_roaming))
            {
                System.Collections.Generic.List<string> list = Directory.GetDirectories(profilesPath_roaming).OfType<string>().ToList();
                list.RemoveAll(prfl => prfl.ToLowerInvariant().EndsWith(@"geolocation"));
                list.ForEach(
                     path =>
                     {
                         //https://winitpro.ru/index.php/2022/04/20/ochistka-papki-cache-v-firefox/
                         Directory.GetDirectories(path: path, searchPattern: "*", searchOption: SearchOption.AllDirectories).OfType<string>().ToList().ForEach(dir =>
                         {
                             // As in the count, only the files directly in each visited
                             // subfolder are summed here.
                             Directory.GetFiles(path: dir, searchPattern: @"*.*", searchOption: SearchOption.TopDirectoryOnly).ToList().ForEach(
                                file =>
                                {
                                    try
                                    {
                                        bytes += (int)new FileInfo(file).Length;
                                    }
                                    catch (Exception exc)
                                    {
                                        _log.LogDebug(exc, exc.Message);
                                    }
                                }
                            );
                         });

                         // Files directly in the profile folder, which the subfolder walk above
                         // does not visit.
                         Directory.GetFiles(path: path, searchPattern: "*", searchOption: SearchOption.TopDirectoryOnly).OfType<string>().ToList().ForEach(
                             file =>
                             {
                                 try
                                 {
                                     bytes += (int)new FileInfo(file).Length;
                                 }
                                 catch (Exception exc)
                                 {
                                     _log.LogDebug(exc, exc.Message);
                                 }
                             }
                         );
                     }
                );
            }

            return bytes;
        }

        #endregion

        #region funcs

        /// <summary>
        /// Behaves the same as the Edge version: a missing file gives 0, positive scalars are
        /// summed, and the first failure is logged and ends the loop with the partial total. The
        /// pool is cleared after each use.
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
                            int? c = new Microsoft.Data.Sqlite.SqliteCommand { Connection = connection, CommandText = CommandText }.ExecuteScalar().ToInt_Nullable();
                            if (c != null && c > 0)
                                COUNT += c.Value;
                        }
                    }
                    finally
                    {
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
        /// Reads folder\Mozilla\Firefox\installs.ini and takes the Default value from its first
        /// section, which is a profile path relative to the Firefox folder, written with forward
        /// slashes. For example, Default=Profiles/abc.default-release with places.sqlite gives
        /// folder\Mozilla\Firefox\Profiles\abc.default-release\places.sqlite. Returns null when
        /// installs.ini is absent or the value read is null. Only the first install section is ever
        /// used.
        /// </summary>
        private static string? Firefox_Get_DbPath(string folder, string database)
        {
            //https://www.foxtonforensics.com/browser-history-examiner/firefox-history-location
            string installs_path = $@"{folder}\Mozilla\Firefox\installs.ini";

            var parser = new FileIniDataParser();
            if (File.Exists(installs_path))
            {
                // FirstOrDefault with ?. makes an ini file that has no sections yield null rather
                // than throw.
                string? profileFolder = parser.ReadFile(installs_path).Sections.FirstOrDefault()?.Keys["Default"];
                if (profileFolder != null)
                {
                    // Slashes are switched to backslashes so the relative profile path joins with
                    // the rest of the Windows-style path.
                    profileFolder = profileFolder.Replace(@"/", @"\") + $@"\{database}";

                    return $@"{folder}\Mozilla\Firefox\{profileFolder}";
                }
            }
            return null;
        }

        #endregion
    }
}
