using System;
using System.Collections.Generic;
using EVRINO.Belsatix.Common.Helpers;

namespace EVRINO.BelsaTix.Infos.Corrections
{
    /// <summary>
    /// Cleanup routines for the Default profile of the Yandex browser, in the same steps as
    /// Corr_Browsers_Chrome and through its database and folder helpers: each public method closes
    /// the browser first and returns false only when it could not be closed.
    /// </summary>
    public static class Corr_Browsers_Yandex
    {
        private const string const_browser_processname = "browser";
        public static bool Yandex_History_Del()
        {
            if(H_Processes.KillProcessesByName_CloseFirst(const_browser_processname) == false) return false;

            static void Del_History(string folder, string database)
            {
                string path = Yandex_Get_DbPath(folder, database);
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
                Corr_Browsers_Chrome.Browser_DB_ExecuteCommands(path, list_CommandText);
            }
            static void Del_MediaHistory(string folder, string database)
            {
                string path = Yandex_Get_DbPath(folder, database);
                List<string> list_CommandText = new()
                {
                    "DELETE FROM mediaImage",
                    "DELETE FROM origin",
                    "DELETE FROM playback",
                    "DELETE FROM playbackSession",
                    "DELETE FROM sessionImage"
                };
                Corr_Browsers_Chrome.Browser_DB_ExecuteCommands(path, list_CommandText);
            }
            static void Del_Favicons(string folder, string database)
            {
                string path = Yandex_Get_DbPath(folder, database);
                List<string> list_CommandText = new()
                {
                    "DELETE FROM favicons",
                    "DELETE FROM favicon_bitmaps",
                    "DELETE FROM icon_mapping"
                };
                Corr_Browsers_Chrome.Browser_DB_ExecuteCommands(path, list_CommandText);
            }
            static void Del_NetWorkPredictor(string folder, string database)
            {
                string path = Yandex_Get_DbPath(folder, database);
                List<string> list_CommandText = new()
                {
                    "DELETE FROM network_action_predictor"
                };
                Corr_Browsers_Chrome.Browser_DB_ExecuteCommands(path, list_CommandText);
            }
            static void Del_Shortcuts(string folder, string database)
            {
                string path = Yandex_Get_DbPath(folder, database);
                List<string> list_CommandText = new()
                {
                    "DELETE FROM omni_box_shortcuts"
                };
                Corr_Browsers_Chrome.Browser_DB_ExecuteCommands(path, list_CommandText);
            }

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

            Corr_Browsers_Chrome.Browser_Folder_Del(Yandex_Get_DbPath(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Sessions"));
            Corr_Browsers_Chrome.Browser_Folder_Del(Yandex_Get_DbPath(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Sessions"));

            return true;
        }
        public static bool Yandex_Cookie_Del()
        {
            if (H_Processes.KillProcessesByName_CloseFirst(const_browser_processname) == false) return false;

            static void Del_Cookies(string folder, string database)
            {
                string path = Yandex_Get_DbPath(folder, database);
                List<string> list_CommandText = new()
                {
                    "DELETE FROM cookies"
                };
                Corr_Browsers_Chrome.Browser_DB_ExecuteCommands(path, list_CommandText);
            }
            static void Del_QuotaManager(string folder, string database)
            {
                string path = Yandex_Get_DbPath(folder, database);
                List<string> list_CommandText = new()
                {
                    "DELETE FROM OriginInfoTable"
                };
                Corr_Browsers_Chrome.Browser_DB_ExecuteCommands(path, list_CommandText);
            }

            Del_Cookies(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Cookies");
            Del_Cookies(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Cookies");

            Del_Cookies(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Network\\Cookies");
            Del_Cookies(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Network\\Cookies");

            Del_QuotaManager(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "QuotaManager");
            Del_QuotaManager(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "QuotaManager");

            Corr_Browsers_Chrome.Browser_Folder_Del(Yandex_Get_DbPath(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "File System"));
            Corr_Browsers_Chrome.Browser_Folder_Del(Yandex_Get_DbPath(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "File System"));

            Corr_Browsers_Chrome.Browser_Folder_Del(Yandex_Get_DbPath(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "IndexedDB"));
            Corr_Browsers_Chrome.Browser_Folder_Del(Yandex_Get_DbPath(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "IndexedDB"));

            Corr_Browsers_Chrome.Browser_Folder_Del(Yandex_Get_DbPath(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Local Storage"));
            Corr_Browsers_Chrome.Browser_Folder_Del(Yandex_Get_DbPath(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Local Storage"));

            Corr_Browsers_Chrome.Browser_Folder_Del(Yandex_Get_DbPath(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Service Worker"));
            Corr_Browsers_Chrome.Browser_Folder_Del(Yandex_Get_DbPath(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Service Worker"));

            Corr_Browsers_Chrome.Browser_Folder_Del(Yandex_Get_DbPath(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Session Storage"));
            Corr_Browsers_Chrome.Browser_Folder_Del(Yandex_Get_DbPath(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Session Storage"));

            return true;
        }
        public static bool Yandex_Cache_Del()
        {
            if (H_Processes.KillProcessesByName_CloseFirst(const_browser_processname) == false) return false;

            static void Del_Favicons(string folder, string database)
            {
                string path = Yandex_Get_DbPath(folder, database);
                List<string> list_CommandText = new()
                {
                    "DELETE FROM favicons",
                    "DELETE FROM favicon_bitmaps",
                    "DELETE FROM icon_mapping"
                };
                Corr_Browsers_Chrome.Browser_DB_ExecuteCommands(path, list_CommandText);
            }
            static void Del_LoginData(string folder, string database)
            {
                string path = Yandex_Get_DbPath(folder, database);
                List<string> list_CommandText = new()
                {
                    "DELETE FROM logins"
                };
                Corr_Browsers_Chrome.Browser_DB_ExecuteCommands(path, list_CommandText);
            }
            static void Del_Shortcuts(string folder, string database)
            {
                string path = Yandex_Get_DbPath(folder, database);
                List<string> list_CommandText = new()
                {
                    "DELETE FROM omni_box_shortcuts"
                };
                Corr_Browsers_Chrome.Browser_DB_ExecuteCommands(path, list_CommandText);
            }
            static void Del_ReportingAndNEL(string folder, string database)
            {
                string path = Yandex_Get_DbPath(folder, database);
                List<string> list_CommandText = new()
                {
                    "DELETE FROM nel_policies",
                    "DELETE FROM reporting_endpoints",
                    "DELETE FROM reporting_endpoint_groups"
                };
                Corr_Browsers_Chrome.Browser_DB_ExecuteCommands(path, list_CommandText);
            }

            Corr_Browsers_Chrome.Browser_Folder_Del(Yandex_Get_DbPath(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Cache"));
            Corr_Browsers_Chrome.Browser_Folder_Del(Yandex_Get_DbPath(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Cache"));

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
        public static bool Yandex_Fields_Del()
        {
            if (H_Processes.KillProcessesByName_CloseFirst(const_browser_processname) == false) return false;

            static void Del_WebData(string folder, string database)
            {
                string path = Yandex_Get_DbPath(folder, database);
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
                Corr_Browsers_Chrome.Browser_DB_ExecuteCommands(path, list_CommandText);
            }

            Del_WebData(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Web Data");
            Del_WebData(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Web Data");

            return true;
        }

        private static string Yandex_Get_DbPath(string folder, string database_or_folder) => folder + "\\Yandex\\YandexBrowser\\User Data\\Default\\" + database_or_folder;
    }
}
