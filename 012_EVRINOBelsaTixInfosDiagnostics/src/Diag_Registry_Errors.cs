/*
 * Reports two kinds of stale registry entries as key/value string pairs. The first kind is value
 * names under the machine-wide SharedDLLs key whose file no longer exists. The second is per-user
 * FileExts subkeys that hold no handler values at all. Both methods open the hive in the view that
 * matches the process bitness and only read from it. GetRegistryErrors_Step1 and Step2 flatten
 * those pairs into DLL paths and key paths, and GetList_SubKeys_ByKey walks a key tree
 * depth-first, collecting string values.
 */
namespace EVRINO.BelsaTix.Infos.Diagnostics
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Microsoft.Win32;
    public static class Diag_Registry_Errors
    {
        // перечень ошибок в файле реестра
        public static List<string> GetRegistryErrors_Step1()
        {
            List<string> result = new List<string>();
            // Each missing-DLL pair carries the DLL path as its value, so this yields one path per
            // missing file.
            return GetErrList_MissingDlls().Select(x => x.Value).ToList();
        }
        public static List<string> GetRegistryErrors_Step2()
        {
            List<string> result = new List<string>();
            // The pairs' values are always empty, so the key path is the part returned.
            return GetErrList_MissingExts().Select(x => x.Key).ToList();
        }

        // перечень "битых" ссылок на библиотеки
        public static List<KeyValuePair<string, string>> GetErrList_MissingDlls()
        {
            // Формат: ключ_реестра, путь_к_dll
            var result = new List<KeyValuePair<string, string>>();
            // Открываем основной ключ SharedDLLs напрямую без прав администратора
            RegistryKey rk_MAIN = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, Environment.Is64BitProcess ? RegistryView.Registry64 : RegistryView.Registry32);
            // OpenSubKey without a writable flag opens the key read-only and returns null when the
            // key is absent, in which case the empty list is returned.
            rk_MAIN = rk_MAIN.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\SharedDLLs");
            if (rk_MAIN != null)
            {
                foreach (string val_name in rk_MAIN.GetValueNames())
                {
                    // The pair key is the full name from ToString, including the
                    // HKEY_LOCAL_MACHINE prefix. The value name itself is used as the file path,
                    // not the value data.
                    KeyValuePair<string, string> keyValuePair = new KeyValuePair<string, string>(rk_MAIN.ToString(), val_name);
                    // File.Exists returns false instead of throwing when a path is invalid,
                    // relative or unreadable, so such entries are reported as missing too.
                    if (!System.IO.File.Exists(val_name))
                    {
                        result.Add(keyValuePair);
                    }
                }
            }
            return result;
        }
        // перечень "битых" ключей
        public static List<KeyValuePair<string, string>> GetErrList_MissingExts()
        {
            var result = new List<KeyValuePair<string, string>>();
            // Открываем ключ FileExts напрямую без прав администратора
            RegistryKey rk_MAIN = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, Environment.Is64BitProcess ? RegistryView.Registry64 : RegistryView.Registry32);
            // Kept as a hive-relative string, so reported entries read like
            // SOFTWARE\...\FileExts\.xyz, without the HKEY_CURRENT_USER prefix.
            string sub_key = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\FileExts";
            rk_MAIN = rk_MAIN.OpenSubKey(sub_key);
            if (rk_MAIN != null)
            {

                string[] subkey_names = rk_MAIN.GetSubKeyNames();
                foreach (string subkey_name in subkey_names)
                {
                    RegistryKey keyEx = null;
                    // Values are summed across OpenWithList, OpenWithProgids and UserChoice, and
                    // an absent subkey adds nothing. For example, .xyz with an empty OpenWithList
                    // totals 0 and is reported, while one OpenWithProgids value makes 1 and keeps
                    // it out.
                    int valueCount = 0;
                    keyEx = rk_MAIN.OpenSubKey(subkey_name + @"\OpenWithList");
                    if (keyEx != null)
                    {
                        valueCount += keyEx.GetValueNames().Length;
                    }
                    keyEx = rk_MAIN.OpenSubKey(subkey_name + @"\OpenWithProgids");
                    if (keyEx != null)
                    {
                        valueCount += keyEx.GetValueNames().Length;
                    }
                    keyEx = rk_MAIN.OpenSubKey(subkey_name + @"\UserChoice");
                    if (keyEx != null)
                    {
                        valueCount += keyEx.GetValueNames().Length;
                    }

                    if (valueCount <= 0)
                    {
                        KeyValuePair<string, string> keyValuePair = new KeyValuePair<string, string>(sub_key + @"\" + subkey_name, "");
                        result.Add(keyValuePair);
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Recurses into each subkey. An OpenSubKey failure, such as denied access, is swallowed,
        /// so that branch is left out instead of stopping the walk.
        /// </summary>
        private static List<string> GetList_SubKeys_ByKey(RegistryKey RegKey)
        {
            var result = new List<string>();
            string[] subkeyNames = RegKey.GetSubKeyNames();
            foreach (string subkey in subkeyNames)
            {
                RegistryKey rg_key2 = null;
                try
                {
                    rg_key2 = RegKey.OpenSubKey(subkey);
                }
                catch
                {
                }
                if (rg_key2 != null)
                {
                    var rg_key2_list = GetList_SubKeys_ByKey(rg_key2);
                    if (rg_key2_list != null && rg_key2_list.Any())
                    {
                        result.AddRange(rg_key2_list);
                    }
                }
                var listRegKeys = RegKey.GetValueNames();
                foreach (var namePar in listRegKeys)
                {
                    var val = RegKey.GetValue(namePar);
                    // Only string-typed values count, and blank ones are dropped; DWORD, binary
                    // and multi-string data are skipped.
                    if (val != null && val is string && !string.IsNullOrWhiteSpace(val.ToString()))
                    {
                        string data_val = val.ToString();
                        if (!string.IsNullOrWhiteSpace(data_val))
                        {
                            result.Add(data_val);
                        }
                    }
                }
            }
            return result;
        }
    }
}
