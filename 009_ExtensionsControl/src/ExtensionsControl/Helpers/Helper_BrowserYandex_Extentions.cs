/*
 * Manages Yandex Browser extensions under the user profile's AppData path by moving folders: an
 * extension is disabled by moving its id folder from the Extensions directory into a subfolder of
 * it, and enabled by moving it back. The Extensions path is resolved once at type initialization,
 * and the disabled folder path is built from it, so every instance shares these static paths.
 * Listing methods walk id and version subfolders, read each version's manifest.json, and resolve
 * "__MSG_" placeholders in name and description from the ru or en locale file, yielding one model
 * per version whose isEnabled depends on which folder was scanned. Operations report status on the
 * console, and the move methods return false rather than throw, while the listing methods let
 * file-system errors outside their parse blocks propagate.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BrowserExtensions.Models;
using BrowserExtensions.Models.Enums;


namespace ExtensionsControl.Helpers
{
    /// <summary>
    /// Instances hold only the EBrowser tag. All paths and the folder-name list are static and
    /// shared, so moving folders through one instance changes what every other instance lists.
    /// </summary>
    public class Helper_BrowserYandex_Extentions
    {
        /// <summary>
        /// Folder names (extension ids) that the two list methods move. Nothing here adds to it, so
        /// with an empty list DisableExtensionsList only makes sure the disabled folder exists, and
        /// both list methods return false.
        /// </summary>
        private static List<string> crx_Disabled_List = new List<string>();

        /// <summary>
        /// Builds the fixed Yandex Extensions path under the user profile and returns it only if
        /// the directory exists, otherwise null. It logs the result on every call.
        /// </summary>
        private static string? FindExtensionsPathEnabled()
        {
            // The path is fixed to the Default profile; other profile folders are not looked at.
            string initialPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile),
            @"AppData\Local\Yandex\YandexBrowser\User Data\Default\Extensions");

            if (Directory.Exists(initialPath))
            {
                Console.WriteLine($"Папка Extensions существует по пути: {initialPath}");
                return initialPath;
            }
            else
            {
                Console.WriteLine($"Папка Extensions не найдена по пути: {initialPath}");
            }

            return null;
        }

        /// <summary>
        /// Evaluated once, when the type is first used. Static initializers run in text order, so
        /// this must stay above disabledFolderPath. When the folder is missing this becomes empty,
        /// and later Path.Combine calls then resolve names relative to the process's current
        /// directory.
        /// </summary>
        private static string extensionsPath = FindExtensionsPathEnabled() ?? string.Empty;

        // Папка для отключенных расширений
        private static string disabledFolderName = "belsaTix_Disabled_CRX"; // Имя папки для отключенных расширений
        /// <summary>
        /// Depends on extensionsPath already being set. If this were declared before it,
        /// extensionsPath would still be null and Path.Combine would throw during type
        /// initialization. With Extensions at ...\Default\Extensions, this is
        /// ...\Default\Extensions\belsaTix_Disabled_CRX, so the disabled folder lives inside the
        /// Extensions folder itself.
        /// </summary>
        private static string disabledFolderPath = Path.Combine(extensionsPath, disabledFolderName);



        /// <summary>
        /// Перемещает указанные папки в отключенную папку.
        /// </summary>
        public bool DisableExtensionsList()
        {
            // Becomes true once at least one folder is moved, so the result means "something
            // moved", not "everything moved". Names that are not found are only logged.
            bool moved = false;
            try
            {
                // Создание отключенных папок
                if (!Directory.Exists(disabledFolderPath))
                {
                    // Directory.Move needs the target's parent to exist, so this folder is created
                    // before any move.
                    Directory.CreateDirectory(disabledFolderPath);
                    Console.WriteLine($"Создание временной папки для хранения отключенных расширений: {disabledFolderPath}");
                }

                foreach (var folder in crx_Disabled_List)
                {
                    string currentPath = Path.Combine(extensionsPath, folder);
                    if (Directory.Exists(currentPath))
                    {
                        string targetPath = Path.Combine(disabledFolderPath, folder);
                        // Directory.Move throws if targetPath already exists, for example when the
                        // same id was disabled earlier and a new copy has appeared since. The
                        // catch then ends the whole loop.
                        Directory.Move(currentPath, targetPath);
                        Console.WriteLine($"Расширение отключено: {folder}");
                        moved = true;
                    }
                    else
                    {
                        Console.WriteLine($"Расширение не найдено: {folder}");
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Произошла ошибка: {ex.Message}");
                // Any exception returns false even if earlier folders in the list were already
                // moved, so the result alone does not show that some moves happened.
                return false;
            }

            return moved;
        }

        /// <summary>
        /// Reverse of DisableExtensionsList: moves each listed name from the disabled folder back
        /// into extensionsPath. Names not present there are skipped without logging, and no folder
        /// is created.
        /// </summary>
        public bool EnableExtensionsList()
        {
            // True when at least one folder was restored.
            bool restored = false;
            try
            {
                // Возврат всех отключенных папок в исходное состояние
                foreach (var folder in crx_Disabled_List)
                {
                    string disabledPath = Path.Combine(disabledFolderPath, folder);
                    if (Directory.Exists(disabledPath))
                    {
                        string originalPath = Path.Combine(extensionsPath, folder);
                        // Throws if the original path already exists; the catch below turns that
                        // into false.
                        Directory.Move(disabledPath, originalPath);
                        Console.WriteLine($"Расширение включено: {folder}");
                        restored = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Произошла ошибка при возврате папок: {ex.Message}");
                // As in the disable case, false here can follow a partial restoration.
                return false;
            }

            return restored;
        }

        /// <summary>
        /// Moves one id folder, named by Srx, into the disabled folder. Returns true only if that
        /// move happened; a missing source folder or any exception gives false.
        /// </summary>
        public bool DisableExtension_One(string Srx)
        {
            try
            {
                // Создание отключенных папок
                if (!Directory.Exists(disabledFolderPath))
                {
                    Directory.CreateDirectory(disabledFolderPath);
                    Console.WriteLine($"Создание временной папки для хранения отключенных расширений: {disabledFolderPath}");
                }

                // With an empty extensionsPath, both this path and the disabled path are relative
                // to the process's current directory.
                string currentPath = Path.Combine(extensionsPath, Srx);
                if (Directory.Exists(currentPath))
                {
                    string targetPath = Path.Combine(disabledFolderPath, Srx);
                    // Fails if Srx is already in the disabled folder; the exception is caught and
                    // reported as false.
                    Directory.Move(currentPath, targetPath);
                    Console.WriteLine($"Расширение отключено: {Srx}");
                    return true;
                }
                else
                {
                    Console.WriteLine($"Расширение не найдено: {Srx}");
                    return false;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Произошла ошибка: {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// Moves Srx back from the disabled folder into extensionsPath. Returns false when it is
        /// not in the disabled folder, when the destination already exists, or on any other error.
        /// </summary>
        public bool EnableExtension_One(string Srx)
        {
            try
            {
                string disabledPath = Path.Combine(disabledFolderPath, Srx);
                if (Directory.Exists(disabledPath))
                {
                    string originalPath = Path.Combine(extensionsPath, Srx);
                    // The folder returns under its original name, so this exactly undoes
                    // DisableExtension_One.
                    Directory.Move(disabledPath, originalPath);
                    Console.WriteLine($"Расширение включено: {Srx}");
                    return true;
                }
                else
                {
                    Console.WriteLine($"Расширение не найдено: {Srx}");
                    return false;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Произошла ошибка при возврате папок: {ex.Message}");
                return false;
            }
        }



        /// <summary>
        /// Runs the directory check again on every call instead of using the cached extensionsPath,
        /// so it reflects the disk now and logs each time. A null from the finder becomes an empty
        /// string.
        /// </summary>
        public string FindExtensionsPathEnabled_Pub()
        {
            // The null-forgiving operator only silences the compiler warning; a null result still
            // reaches the check below.
            string res = FindExtensionsPathEnabled()!;
            if (string.IsNullOrEmpty(res))
            {
                return string.Empty;
            }
            else
            {
                return res;
            }
        }




        /// <summary>
        /// Returns the disabled-folder path if that directory exists, otherwise null, and logs
        /// either way.
        /// </summary>
        private static string? FindExtensionsPathDisabled()
        {
            string initialPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile),
                     @"AppData\Local\Google\Chrome\User Data\Default\Extensions");

            // When extensionsPath was found, disabledFolderPath is rooted, and Path.Combine then
            // returns it alone, so the Chrome path above drops out and the result is the Yandex
            // disabled folder. The Chrome path prefixes the bare folder name only when
            // extensionsPath was empty.
            initialPath = Path.Combine(initialPath, disabledFolderPath);

            if (Directory.Exists(initialPath))
            {
                Console.WriteLine($"Папка Extensions существует по пути: {initialPath}");
                return initialPath;
            }
            else
            {
                Console.WriteLine($"Папка Extensions не найдена по пути: {initialPath}");
            }

            return null;
        }

        /// <summary>
        /// Empty string when the disabled folder does not exist, which makes GetFiles return an
        /// empty list without touching the disk.
        /// </summary>
        public string FindExtensionsPathDisabled_Pub()
        {
            string res = FindExtensionsPathDisabled()!;
            if (string.IsNullOrEmpty(res))
            {
                return string.Empty;
            }
            else
            {
                return res;
            }
        }



        /// <summary>
        /// Returns the names, not full paths, of the immediate subdirectories of the given path, in
        /// the order DirectoryInfo returns them; files are not included. Null or empty input gives
        /// an empty list. A non-empty path that does not exist makes GetDirectories throw, and
        /// nothing here catches it.
        /// </summary>
        private static List<string> GetFiles(string Path)
        {
            if (!string.IsNullOrEmpty(Path))
            {
                List<string> info = new List<string>();
                var dirInfo1 = new DirectoryInfo(Path);
                //Current Directory
                foreach (var dir1 in dirInfo1.GetDirectories())
                {
                    info.Add(dir1.Name);
                }

                // The count check only chooses between this list and a fresh empty one; with zero
                // subdirectories both are empty.
                if (info.Count > 0)
                {
                    return info;
                }
            }

            return new List<string>();
        }

        /// <summary>
        /// Extension id folders currently in the Yandex Extensions directory. The disabled folder,
        /// being inside it, is listed as well.
        /// </summary>
        public List<string> GetFiles_Extensions_Enabled()
        {
            return GetFiles(FindExtensionsPathEnabled_Pub()!);
        }

        /// <summary>
        /// Id folders inside the disabled folder; empty until that folder has been created.
        /// </summary>
        public List<string> GetFiles_Extensions_Disabled()
        {
            return GetFiles(FindExtensionsPathDisabled_Pub()!);
        }


        /// <summary>
        /// Expects the layout Extensions\&lt;id&gt;\&lt;version&gt;\manifest.json and returns one
        /// model per version folder that has a manifest, so an id with two version folders yields
        /// two entries. Errors from listing directories or reading a manifest are not caught and
        /// end the whole call.
        /// </summary>
        public List<Model_BrowserExtension_BE> GetExtensions_Enabled()
        {

            List<Model_BrowserExtension_BE> exs = new List<Model_BrowserExtension_BE>();
            // Items are id folder names. The disabled folder appears among them, and its children
            // are then treated as versions, which produce an entry only if a manifest file sits
            // directly inside one of them.
            List<string> filesVersion = GetFiles_Extensions_Enabled();

            foreach (var itemV in filesVersion)
            {
                // Combines with the cached extensionsPath, while the list came from a fresh
                // lookup. A name that does not resolve under this path fails the Exists check and
                // is skipped.
                string _path_Extensions_Name = Path.Combine(extensionsPath, itemV);
                if (Directory.Exists(_path_Extensions_Name))
                {
                    List<string> files_Versions = GetFiles(_path_Extensions_Name!);
                    foreach (var versionItem in files_Versions)
                    {
                        string _Version_path_Extensions_Name = Path.Combine(_path_Extensions_Name, versionItem);

                        var aa = GetFiles(_Version_path_Extensions_Name);

                        // Directory.GetFiles returns full paths, so the match below tests the
                        // whole path text, and the first path in enumeration order that contains
                        // "manifest.json" wins.
                        List<string> drs = Directory.GetFiles(_Version_path_Extensions_Name).ToList();
                        var _Version_file_path_Manifest_Path = string.Empty;
                        foreach (var item in drs)
                        {
                            // Contains matches substrings, so a file such as "manifest.json.bak"
                            // would also qualify if it were listed first.
                            if (item.Contains("manifest.json"))
                            {
                                _Version_file_path_Manifest_Path = item;
                                break;
                            }
                        }

                        // Without a manifest, no model is created for this version.
                        if (_Version_file_path_Manifest_Path != string.Empty)
                        {
                            // Read outside the try, so an unreadable file propagates out of the
                            // method.
                            string jsonManifest = File.ReadAllText(_Version_file_path_Manifest_Path);

                            string nam = string.Empty;
                            string desc = string.Empty;

                            // A malformed manifest is only logged. nam and desc stay empty, and
                            // the entry is still added below.
                            try
                            {
                                // Парсинг JSON
                                JObject jsonObj = JObject.Parse(jsonManifest);

                                // Получение значения по ключу
                                if (jsonObj.ContainsKey("name"))
                                {
                                    // A non-string value is stored as its JSON text through
                                    // ToString.
                                    nam = jsonObj["name"]!.ToString()!;
                                }

                                if (jsonObj.ContainsKey("description"))
                                {
                                    desc = jsonObj["description"]!.ToString()!;
                                }

                                Console.WriteLine($"Имя: {nam}");
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine($"Ошибка: {ex.Message}");
                            }


                            // Localized manifests store a placeholder such as "__MSG_appName__"
                            // instead of the text; it is looked up in a locale messages file.
                            if (nam.Contains("__MSG_"))
                            {
                                // The two Replace calls strip the markers: "__MSG_appName__"
                                // becomes "appName__" and then "appName". Any other "__" inside
                                // the key is removed too, so "__MSG_app__name__" gives "appname".
                                string _namKeyMSG = nam.Replace("__MSG_", "");
                                _namKeyMSG = _namKeyMSG.Replace("__", "");
                                // Russian messages are tried first, then English. The path is
                                // built with backslash separators.
                                string _localesFile = Path.Combine(_Version_path_Extensions_Name, "_locales" + '\\' + "ru" + '\\' + "messages.json");

                                if (File.Exists(_localesFile))
                                {
                                    jsonManifest = File.ReadAllText(_localesFile);
                                }
                                else
                                {
                                    // If neither file exists, jsonManifest still holds the
                                    // manifest text. The key is then searched among the manifest's
                                    // own top-level properties, and when it is not found nam is
                                    // cleared.
                                    _localesFile = Path.Combine(_Version_path_Extensions_Name, "_locales" + '\\' + "en" + '\\' + "messages.json");
                                    if (File.Exists(_localesFile))
                                    {
                                        jsonManifest = File.ReadAllText(_localesFile);
                                    }
                                }

                                // Parses whichever text jsonManifest now holds: the locale file,
                                // or the manifest again if no locale file was found.
                                try
                                {
                                    // Парсинг JSON
                                    JObject jsonObj = JObject.Parse(jsonManifest);

                                    // Все перведения
                                    string lowerCaseKey = _namKeyMSG?.ToLower();
                                    // An empty key comes from a bare placeholder such as
                                    // "__MSG___", which strips to "". In that case nam keeps its
                                    // placeholder text.
                                    if (!string.IsNullOrEmpty(lowerCaseKey))
                                    {
                                        // Property names are compared case-insensitively, so
                                        // "AppName" in messages.json matches the key "appname".
                                        // The first match in document order is used.
                                        JProperty matchedProperty = jsonObj.Properties().FirstOrDefault(
                                                     p => string.Equals(p.Name.ToLower(), lowerCaseKey, StringComparison.OrdinalIgnoreCase));

                                        if (matchedProperty != null)
                                        {
                                            nam = matchedProperty.Value!.ToString()!;
                                            // Each message entry is an object like {"message":
                                            // "..."}. Its ToString is indented JSON containing
                                            // "\"message\":", so it is parsed again to pull out
                                            // the message value. A plain string value skips this
                                            // step.
                                            if (nam.Contains("\"message\":"))
                                            {
                                                // Throws if the text is not an object. The catch
                                                // below logs that, leaving nam as the raw entry text
                                                // and skipping the Replace cleanup.
                                                JObject jsonMessageObj = JObject.Parse(nam);
                                                string lowerCaseKey_Name = "message";

                                                JProperty matchedMessageProperty = jsonMessageObj.Properties().FirstOrDefault(
                                                     p => string.Equals(p.Name.ToLower(), lowerCaseKey_Name, StringComparison.OrdinalIgnoreCase));

                                                if (matchedMessageProperty != null)
                                                {
                                                    nam = matchedMessageProperty.Value!.ToString()!;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            Console.WriteLine($"Ключ '{_namKeyMSG}' не найден в JSON.");
                                            // A key missing from the messages file clears nam
                                            // instead of leaving the raw placeholder.
                                            nam = string.Empty;
                                        }
                                    }
                                    else
                                    {
                                        Console.WriteLine("Ключ не задан.");
                                    }

                                    Console.WriteLine($"Имя: {nam}");
                                    // Strips the indented {"message": "..."} wrapper text when the
                                    // value is still in that form. These patterns only match CRLF
                                    // line breaks and two-space indentation.
                                    nam = nam.Replace("{\r\n  \"message\": \"", "");
                                    nam = nam.Replace("\"\r\n}", "");
                                    Console.WriteLine($"Имя: {nam}");

                                }
                                catch (Exception ex)
                                {
                                    Console.WriteLine($"Ошибка: {ex.Message}");
                                }

                            }

                            // Same lookup as for nam, applied to the description with its own key,
                            // and the locale file is read again. Errors here are only logged and
                            // leave desc as it was at that point.
                            if (desc.Contains("__MSG_"))
                            {
                                string _descKeyMSG = desc.Replace("__MSG_", "");
                                _descKeyMSG = _descKeyMSG.Replace("__", "");
                                string _localesFile = Path.Combine(_Version_path_Extensions_Name, "_locales" + '\\' + "ru" + '\\' + "messages.json");

                                if (File.Exists(_localesFile))
                                {
                                    jsonManifest = File.ReadAllText(_localesFile);
                                }
                                else
                                {
                                    _localesFile = Path.Combine(_Version_path_Extensions_Name, "_locales" + '\\' + "en" + '\\' + "messages.json");
                                    if (File.Exists(_localesFile))
                                    {
                                        jsonManifest = File.ReadAllText(_localesFile);
                                    }
                                }

                                try
                                {
                                    // Парсинг JSON
                                    JObject jsonObj = JObject.Parse(jsonManifest);

                                    // Все перведения
                                    string lowerCaseKey = _descKeyMSG?.ToLower();
                                    if (!string.IsNullOrEmpty(lowerCaseKey))
                                    {
                                        JProperty matchedProperty = jsonObj.Properties().FirstOrDefault(
                                                     p => string.Equals(p.Name.ToLower(), lowerCaseKey, StringComparison.OrdinalIgnoreCase));

                                        if (matchedProperty != null)
                                        {
                                            desc = matchedProperty.Value!.ToString()!;

                                            if (desc.Contains("\"message\":"))
                                            {
                                                JObject jsonMessageObj = JObject.Parse(desc);
                                                string lowerCaseKey_Decriptions = "message";

                                                JProperty matchedMessageProperty = jsonMessageObj.Properties().FirstOrDefault(
                                                     p => string.Equals(p.Name.ToLower(), lowerCaseKey_Decriptions, StringComparison.OrdinalIgnoreCase));

                                                if (matchedMessageProperty != null)
                                                {
                                                    desc = matchedMessageProperty.Value!.ToString()!;
                                                }
                                            }

                                        }
                                        else
                                        {
                                            Console.WriteLine($"Ключ '{_descKeyMSG}' не найден в JSON.");
                                            desc = string.Empty;
                                        }
                                    }
                                    else
                                    {
                                        Console.WriteLine("Ключ не задан.");
                                    }

                                    Console.WriteLine($"Описание: {desc}");
                                    desc = desc.Replace("{\r\n  \"message\": \"", "");
                                    desc = desc.Replace("\"\r\n}", "");
                                    Console.WriteLine($"Описание: {desc}");
                                }
                                catch (Exception ex)
                                {
                                    Console.WriteLine($"Ошибка: {ex.Message}");
                                }

                            }

                            // isEnabled is true because the entry was found in the active
                            // Extensions folder. Srx is the id folder name and Version is the
                            // version folder name.
                            Model_BrowserExtension_BE m = new Model_BrowserExtension_BE()
                            {
                                Srx = itemV,
                                Version = versionItem,
                                Name = nam,
                                Decriptions = desc,
                                Browser = "Yandex Browser",
                                isEnabled = true,
                                EBrowser = EBrowser,
                            };

                            exs.Add(m);
                        }

                    }
                }
            }


            // Empty when the Extensions folder is missing or holds no id folder with a version
            // that has a manifest.
            return exs;
        }


        /// <summary>
        /// Same walk as GetExtensions_Enabled, but rooted at disabledFolderPath and producing
        /// entries with isEnabled false. Keep both in step when changing the parsing.
        /// </summary>
        public List<Model_BrowserExtension_BE> GetExtensions_Disabled()
        {

            List<Model_BrowserExtension_BE> exs = new List<Model_BrowserExtension_BE>();
            // Empty list when the disabled folder does not exist yet.
            List<string> filesVersion = GetFiles_Extensions_Disabled();

            foreach (var itemV in filesVersion)
            {
                // Ids are resolved under disabledFolderPath, the same folder the list was read
                // from.
                string _path_Extensions_Name = Path.Combine(disabledFolderPath, itemV);
                if (Directory.Exists(_path_Extensions_Name))
                {
                    List<string> files_Versions = GetFiles(_path_Extensions_Name!);
                    foreach (var versionItem in files_Versions)
                    {
                        string _Version_path_Extensions_Name = Path.Combine(_path_Extensions_Name, versionItem);

                        var aa = GetFiles(_Version_path_Extensions_Name);

                        List<string> drs = Directory.GetFiles(_Version_path_Extensions_Name).ToList();
                        var _Version_file_path_Manifest_Path = string.Empty;
                        foreach (var item in drs)
                        {
                            if (item.Contains("manifest.json"))
                            {
                                _Version_file_path_Manifest_Path = item;
                                break;
                            }
                        }

                        if (_Version_file_path_Manifest_Path != string.Empty)
                        {
                            string jsonManifest = File.ReadAllText(_Version_file_path_Manifest_Path);

                            string nam = string.Empty;
                            string desc = string.Empty;

                            try
                            {
                                // Парсинг JSON
                                JObject jsonObj = JObject.Parse(jsonManifest);

                                // Получение значения по ключу
                                if (jsonObj.ContainsKey("name"))
                                {
                                    nam = jsonObj["name"]!.ToString()!;
                                }

                                if (jsonObj.ContainsKey("description"))
                                {
                                    desc = jsonObj["description"]!.ToString()!;
                                }

                                Console.WriteLine($"Имя: {nam}");
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine($"Ошибка: {ex.Message}");
                            }


                            // Placeholder resolution is identical to the enabled walk: the ru
                            // messages file, then en, a case-insensitive key match, and extraction
                            // of the message value.
                            if (nam.Contains("__MSG_"))
                            {
                                string _namKeyMSG = nam.Replace("__MSG_", "");
                                _namKeyMSG = _namKeyMSG.Replace("__", "");
                                string _localesFile = Path.Combine(_Version_path_Extensions_Name, "_locales" + '\\' + "ru" + '\\' + "messages.json");

                                if (File.Exists(_localesFile))
                                {
                                    jsonManifest = File.ReadAllText(_localesFile);
                                }
                                else
                                {
                                    _localesFile = Path.Combine(_Version_path_Extensions_Name, "_locales" + '\\' + "en" + '\\' + "messages.json");
                                    if (File.Exists(_localesFile))
                                    {
                                        jsonManifest = File.ReadAllText(_localesFile);
                                    }
                                }

                                try
                                {
                                    // Парсинг JSON
                                    JObject jsonObj = JObject.Parse(jsonManifest);

                                    // Все перведения
                                    string lowerCaseKey = _namKeyMSG?.ToLower();
                                    if (!string.IsNullOrEmpty(lowerCaseKey))
                                    {
                                        JProperty matchedProperty = jsonObj.Properties().FirstOrDefault(
                                                     p => string.Equals(p.Name.ToLower(), lowerCaseKey, StringComparison.OrdinalIgnoreCase));

                                        if (matchedProperty != null)
                                        {
                                            nam = matchedProperty.Value!.ToString()!;
                                            if (nam.Contains("\"message\":"))
                                            {
                                                JObject jsonMessageObj = JObject.Parse(nam);
                                                string lowerCaseKey_Name = "message";

                                                JProperty matchedMessageProperty = jsonMessageObj.Properties().FirstOrDefault(
                                                     p => string.Equals(p.Name.ToLower(), lowerCaseKey_Name, StringComparison.OrdinalIgnoreCase));

                                                if (matchedMessageProperty != null)
                                                {
                                                    nam = matchedMessageProperty.Value!.ToString()!;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            Console.WriteLine($"Ключ '{_namKeyMSG}' не найден в JSON.");
                                            nam = string.Empty;
                                        }
                                    }
                                    else
                                    {
                                        Console.WriteLine("Ключ не задан.");
                                    }

                                    Console.WriteLine($"Имя: {nam}");
                                    nam = nam.Replace("{\r\n  \"message\": \"", "");
                                    nam = nam.Replace("\"\r\n}", "");
                                    Console.WriteLine($"Имя: {nam}");

                                }
                                catch (Exception ex)
                                {
                                    Console.WriteLine($"Ошибка: {ex.Message}");
                                }

                            }

                            // Same resolution for the description, with its own key and its own
                            // read of the locale file.
                            if (desc.Contains("__MSG_"))
                            {
                                string _descKeyMSG = desc.Replace("__MSG_", "");
                                _descKeyMSG = _descKeyMSG.Replace("__", "");
                                string _localesFile = Path.Combine(_Version_path_Extensions_Name, "_locales" + '\\' + "ru" + '\\' + "messages.json");

                                if (File.Exists(_localesFile))
                                {
                                    jsonManifest = File.ReadAllText(_localesFile);
                                }
                                else
                                {
                                    _localesFile = Path.Combine(_Version_path_Extensions_Name, "_locales" + '\\' + "en" + '\\' + "messages.json");
                                    if (File.Exists(_localesFile))
                                    {
                                        jsonManifest = File.ReadAllText(_localesFile);
                                    }
                                }

                                try
                                {
                                    // Парсинг JSON
                                    JObject jsonObj = JObject.Parse(jsonManifest);

                                    // Все перведения
                                    string lowerCaseKey = _descKeyMSG?.ToLower();
                                    if (!string.IsNullOrEmpty(lowerCaseKey))
                                    {
                                        JProperty matchedProperty = jsonObj.Properties().FirstOrDefault(
                                                     p => string.Equals(p.Name.ToLower(), lowerCaseKey, StringComparison.OrdinalIgnoreCase));

                                        if (matchedProperty != null)
                                        {
                                            desc = matchedProperty.Value!.ToString()!;

                                            if (desc.Contains("\"message\":"))
                                            {
                                                JObject jsonMessageObj = JObject.Parse(desc);
                                                string lowerCaseKey_Decriptions = "message";

                                                JProperty matchedMessageProperty = jsonMessageObj.Properties().FirstOrDefault(
                                                     p => string.Equals(p.Name.ToLower(), lowerCaseKey_Decriptions, StringComparison.OrdinalIgnoreCase));

                                                if (matchedMessageProperty != null)
                                                {
                                                    desc = matchedMessageProperty.Value!.ToString()!;
                                                }
                                            }

                                        }
                                        else
                                        {
                                            Console.WriteLine($"Ключ '{_descKeyMSG}' не найден в JSON.");
                                            desc = string.Empty;
                                        }
                                    }
                                    else
                                    {
                                        Console.WriteLine("Ключ не задан.");
                                    }

                                    Console.WriteLine($"Описание: {desc}");
                                    desc = desc.Replace("{\r\n  \"message\": \"", "");
                                    desc = desc.Replace("\"\r\n}", "");
                                    Console.WriteLine($"Описание: {desc}");
                                }
                                catch (Exception ex)
                                {
                                    Console.WriteLine($"Ошибка: {ex.Message}");
                                }

                            }

                            // isEnabled is false because the id folder sits in the disabled
                            // folder. The Browser text and EBrowser tag match those of the enabled
                            // entries.
                            Model_BrowserExtension_BE m = new Model_BrowserExtension_BE()
                            {
                                Srx = itemV,
                                Version = versionItem,
                                Name = nam,
                                Decriptions = desc,
                                Browser = "Yandex Browser",
                                isEnabled = false,
                                EBrowser = EBrowser,
                            };

                            exs.Add(m);
                        }

                    }
                }
            }


            // Empty when the disabled folder is absent or holds no version folder with a manifest.
            return exs;
        }


        /// <summary>
        /// Per-instance tag copied into every model this class builds. It starts as Yandex, and
        /// nothing here reassigns it.
        /// </summary>
        EBrowsers EBrowser = EBrowsers.Yandex;
        
    }
}
