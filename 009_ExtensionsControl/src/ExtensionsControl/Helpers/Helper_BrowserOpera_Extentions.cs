/*
 * Turns browser extensions off and on by moving their folders between the profile's Extensions
 * folder and a holding subfolder inside it, and builds display models from each extension's
 * manifest. The folder paths are resolved once, in static fields, when the type is first used, so
 * every instance works on the same folders. The single-extension methods are the ones the model's
 * on/off switch calls. Listing walks from the extension folder to each version folder to its
 * manifest.json, resolves "__MSG_key__" placeholders from the ru locale file or else the en one,
 * and returns one model per version folder that has a manifest. Most failures are written to the
 * console and reported as false or as empty values, not thrown.
 */
using BrowserExtensions.Models;
using BrowserExtensions.Models.Enums;
using Newtonsoft.Json.Linq;

namespace ExtensionsControl.Helpers
{
    public class Helper_BrowserOpera_Extentions
    {

        /// <summary>
        /// Folder names handled by the two list methods, shared by all instances. While it is
        /// empty, neither list method moves anything and both return false.
        /// </summary>
        private static List<string> crx_Disabled_List = new List<string>();
        /// <summary>
        /// Evaluated once, when the type is first used, and empty if the folder did not exist at
        /// that moment. Path.Combine with an empty first part keeps only the later part, so every
        /// path built from this field then becomes relative to the current working directory.
        /// </summary>
        private static string extensionsPath = FindExtensionsPathEnabled() ?? string.Empty;
        private static string disabledFolderName = "belsaTix_Disabled_CRX";
        /// <summary>
        /// The holding folder sits inside the Extensions folder. Static initializers run in textual
        /// order, so extensionsPath and disabledFolderName are already set when this one is built.
        /// </summary>
        private static string disabledFolderPath = Path.Combine(extensionsPath, disabledFolderName);

        /// <summary>
        /// This value is copied into every model that the listing methods build.
        /// </summary>
        private EBrowsers EBrowser = EBrowsers.Opera;
        /// <summary>
        /// Находит путь к папке Extensions в Opera
        /// </summary>
        /// <returns></returns>
        private static string? FindExtensionsPathEnabled()
        {
            // Looks only under the roaming AppData of the current user. Each call repeats the
            // check, unlike the static extensionsPath, which keeps the first result.
            string userProfile = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            string extensionsPath = Path.Combine(userProfile, @"AppData\Roaming\Opera Software\Opera GX Stable\Extensions");

            if (Directory.Exists(extensionsPath))
            {
                Console.WriteLine("Папка Extensions существует по пути: " + extensionsPath);
                return extensionsPath;
            }
            else
            {
                Console.WriteLine("Папка Extensions не найдена по пути: " + extensionsPath);
                return null;
            }
        }

        /// <summary>
        /// Отключает список расширений
        /// </summary>
        public bool DisableExtensionsList()
        {
            bool moved = false;
            try
            {
                // Создаем временную папку для хранения отключенных расширений, если она не существует
                if (!Directory.Exists(disabledFolderPath))
                {
                    Directory.CreateDirectory(disabledFolderPath);
                    Console.WriteLine("Создание временной папки для хранения отключенных расширений: " + disabledFolderPath);
                }

                // Проходим по каждому расширению из списка
                foreach (string crxName in crx_Disabled_List)
                {
                    // Полный путь к папке расширения
                    string crxPath = Path.Combine(extensionsPath, crxName);

                    // A name with no folder in Extensions is logged and skipped, and it does not
                    // change the result.
                    if (Directory.Exists(crxPath))
                    {
                        // Перемещаем папку расширения в папку отключенных расширений
                        string disabledCrxPath = Path.Combine(disabledFolderPath, crxName);
                        // Directory.Move throws when the destination already exists in the holding
                        // folder. The catch below then returns false, even though entries earlier
                        // in the loop have already been moved and stay moved.
                        Directory.Move(crxPath, disabledCrxPath);
                        Console.WriteLine("Расширение отключено: " + crxName);
                        // Every entry of the list is handled. The result is true when at least
                        // one entry was moved. With an empty list the loop does not run and the
                        // method returns false.
                        moved = true;
                    }
                    else
                    {
                        Console.WriteLine("Расширение не найдено: " + crxName);
                    }
                }
            }
            catch (Exception ex) { Console.WriteLine("Произошла ошибка: " + ex.Message); return false; }

            return moved;
        }
        /// <summary>
        /// Включает список расширений(В рамках действия варианта: "Исключения")
        /// </summary>
        public bool EnableExtensionsList()
        {
            bool restored = false;
            try
            {
                // Проходим по каждому расширению из списка
                foreach (string crxName in crx_Disabled_List)
                {
                    // Полный путь к папке расширения в папке отключенных расширений
                    string disabledCrxPath = Path.Combine(disabledFolderPath, crxName);

                    // Unlike the disable loop, this method never creates the holding folder. If
                    // that folder is missing, each check fails and the method returns false.
                    if (Directory.Exists(disabledCrxPath))
                    {
                        // Перемещаем папку расширения обратно в папку расширений
                        string crxPath = Path.Combine(extensionsPath, crxName);
                        // This throws if a folder with the same name already exists in Extensions.
                        // Entries restored before that stay restored, but the method still returns
                        // false.
                        Directory.Move(disabledCrxPath, crxPath);
                        Console.WriteLine("Расширение включено: " + crxName);
                        // Like the disable loop, every entry found in the holding folder is
                        // restored. Entries that are not found are skipped.
                        restored = true;
                    }
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine("Произошла ошибка при возврате папок: " + ex.Message);
                return false;
            }

            return restored;
        }
        /// <summary>
        /// Отключает одно расширение
        /// </summary>
        /// <param name="Srx"></param>
        /// <returns></returns>
        public bool DisableExtension_One(string Srx)
        {
            // Returns true only when the folder was actually moved. A missing folder and a caught
            // I/O error both give false, so a caller cannot tell the two cases apart.
            try
            {
                // Создаем временную папку для хранения отключенных расширений, если она не существует
                if (!Directory.Exists(disabledFolderPath))
                {
                    // The holding folder is created before the existence check, so a call for an
                    // extension that does not exist still leaves this folder on disk.
                    Directory.CreateDirectory(disabledFolderPath);
                    Console.WriteLine("Создание временной папки для хранения отключенных расширений: " + disabledFolderPath);
                }

                // Полный путь к папке расширения
                string crxPath = Path.Combine(extensionsPath, Srx);

                if (Directory.Exists(crxPath))
                {
                    // Перемещаем папку расширения в папку отключенных расширений
                    string disabledCrxPath = Path.Combine(disabledFolderPath, Srx);
                    // The folder keeps its name inside the holding folder, which is what lets
                    // EnableExtension_One find it again with the same Srx.
                    Directory.Move(crxPath, disabledCrxPath);
                    Console.WriteLine("Расширение отключено: " + Srx);
                    return true;
                }
                else
                {
                    Console.WriteLine("Расширение не найдено: " + Srx);
                    return false;
                }


            }
            catch (Exception ex) { Console.WriteLine("Произошла ошибка: " + ex.Message); return false; }
        }
        /// <summary>
        /// Включает одно расширение
        /// </summary>
        /// <param name="Srx"></param>
        /// <returns></returns>
        public bool EnableExtension_One(string Srx)
        {
            try
            {


                // Полный путь к папке расширения в папке отключенных расширений
                string disabledCrxPath = Path.Combine(disabledFolderPath, Srx);

                // Looks only in the holding folder, so calling this for an extension that is
                // already active logs "not found" and returns false.
                if (Directory.Exists(disabledCrxPath))
                {
                    // Перемещаем папку расширения обратно в папку расширений
                    string crxPath = Path.Combine(extensionsPath, Srx);
                    Directory.Move(disabledCrxPath, crxPath);
                    Console.WriteLine("Расширение включено: " + Srx);
                    return true;
                }
                else
                {
                    Console.WriteLine("Расширение не найдено: " + Srx);
                    return false;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Произошла ошибка при возврате папок: " + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Runs the lookup again at call time, so it sees a folder created or removed after
        /// startup. Null becomes an empty string, which GetFiles treats as no folder.
        /// </summary>
        public string FindExtensionsPathEnabled_Pub()
        {
            return FindExtensionsPathEnabled() ?? string.Empty;
        }
        /// <summary>
        /// Находит путь к папке Extensions в Chrome(не в рамках открытого варианта)
        /// </summary>
        /// <returns></returns>
        private static string? FindExtensionsPathDisabled()
        {
            string userProfile = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            string extensionsPath = Path.Combine(userProfile, @"AppData\Local\Google\Chrome\User Data\Default\Extensions");
            // Path.Combine drops the earlier parts when a later part is rooted. When
            // extensionsPath was found, disabledFolderPath is rooted, so the result is the holding
            // folder itself. Only when extensionsPath is empty does the result stay under the
            // Local AppData path.
            extensionsPath = Path.Combine(extensionsPath, disabledFolderPath);

            if (Directory.Exists(extensionsPath))
            {
                Console.WriteLine("Папка Extensions существует по пути: " + extensionsPath);
                return extensionsPath;
            }
            else
            {
                Console.WriteLine("Папка Extensions не найдена по пути: " + extensionsPath);
                return null;
            }
        }
        /// <summary>
        /// Supplies the folder for GetFiles_Extensions_Disabled, and an empty string makes that
        /// listing empty.
        /// </summary>
        public string FindExtensionsPathDisabled_Pub()
        {
            return FindExtensionsPathDisabled() ?? string.Empty;
        }
        /// <summary>
        /// Возвращает все имена папок расширений в полученном каталоге
        /// </summary>
        /// <param name="Path"></param>
        /// <returns></returns>
        private static List<string> GetFiles(string Path)
        {
            // Укажите путь к папке, которую вы хотите просмотреть
            if (!string.IsNullOrEmpty(Path))
            {
                // Only directory names are collected, not full paths, so callers join them to
                // their own base folder. A null or empty path, or a folder with no subfolders,
                // gives an empty list. A path that does not exist makes GetDirectories throw
                // DirectoryNotFoundException to the caller.
                List<string> responze = new List<string>();
                // Создайте объект DirectoryInfo для выбранной папки
                DirectoryInfo directoryInfo = new DirectoryInfo(Path);

                // Переберите все каталоги в выбранной папке и соберите их имена


                foreach (var directory in directoryInfo.GetDirectories())
                {
                    responze.Add(directory.Name);

                }
                if (responze.Count > 0)
                {
                    return responze;
                }
            }
            return new List<string>();
        }

        /// <summary>
        /// Each name is a direct subfolder of Extensions, and the holding folder itself is among
        /// them once it exists.
        /// </summary>
        public List<string> GetFiles_Extensions_Enabled()
        {
            return GetFiles(FindExtensionsPathEnabled_Pub());
        }
        public List<string> GetFiles_Extensions_Disabled()
        {
            return GetFiles(FindExtensionsPathDisabled_Pub());
        }

        /// <summary>
        /// Walks two levels: each subfolder of an extension folder is taken as a version. A version
        /// yields a model only when one of its files has manifest.json in its path, so an extension
        /// with two version folders gives two models with the same Srx.
        /// </summary>
        public List<Model_BrowserExtension_BE> GetExtensions_Enabled()
        {
            List<Model_BrowserExtension_BE> result = new List<Model_BrowserExtension_BE>();
            foreach (var Srx in GetFiles_Extensions_Enabled())
            {

                // The names came from a fresh path lookup, but this join uses the static
                // extensionsPath. If that was empty when the type was first used, srxPatch is a
                // bare name resolved against the working directory, and this check usually skips
                // it.
                string srxPatch = Path.Combine(extensionsPath, Srx);
                if (Directory.Exists(srxPatch))
                {
                    foreach (var Version in GetFiles(srxPatch))
                    {
                        string VesrionPatch = Path.Combine(srxPatch, Version);
                        GetFiles(VesrionPatch);
                        // Directory.GetFiles lists only the files directly inside the version
                        // folder, in no guaranteed order. The first path that contains
                        // manifest.json is used.
                        var ALLFilesExtention = Directory.GetFiles(VesrionPatch).ToList();
                        string ManifestJson_Expansion = string.Empty;
                        foreach (var file in ALLFilesExtention)
                        {
                            if (file.Contains("manifest.json"))
                            {
                                ManifestJson_Expansion = file;
                                break;
                            }
                        }
                        if (ManifestJson_Expansion != string.Empty)
                        {

                            // This read is outside the try, so an I/O error on the manifest
                            // escapes the whole method. Only parse errors are caught below; they
                            // leave Name and Decriptions empty, and a model is still produced.
                            var jsonData = File.ReadAllText(ManifestJson_Expansion);
                            string Name = string.Empty;
                            string Decriptions = string.Empty;
                            try
                            {
                                JObject jsonObject = JObject.Parse(jsonData);

                                if (jsonObject.ContainsKey("name"))
                                {
                                    Name = jsonObject["name"].ToString();
                                }
                                if (jsonObject.ContainsKey("description"))
                                {
                                    Decriptions = jsonObject["description"].ToString();
                                }

                                Console.WriteLine("Имя: " + Name);
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Ошибка: " + ex.Message);
                            }
                            // For "__MSG_appName__", removing "__MSG_" gives "appName__" and
                            // removing "__" gives "appName". Every other "__" inside the key is
                            // removed as well, so "__MSG_app__name__" becomes "appname".
                            if (Name.Contains("__MSG_"))
                            {
                                string JsonKey_Name = Name.Replace("__MSG_", "");
                                JsonKey_Name = JsonKey_Name.Replace("__", "");
                                // The ru locale file is preferred and the en file is the fallback.
                                // If neither file exists, jsonData still holds the manifest text,
                                // so the key is then looked up among the manifest's own top-level
                                // properties.
                                string MessageToRUI = Path.Combine(VesrionPatch, @"_locales\ru\messages.json");
                                if (File.Exists(MessageToRUI))
                                {
                                    jsonData = File.ReadAllText(MessageToRUI);
                                }
                                else
                                {

                                    MessageToRUI = Path.Combine(VesrionPatch, @"_locales\en\messages.json");
                                    if (File.Exists(MessageToRUI))
                                    {
                                        jsonData = File.ReadAllText(MessageToRUI);
                                    }
                                }

                                try
                                {
                                    JObject jsonObject = JObject.Parse(jsonData);
                                    // Both sides are lowercased and compared with
                                    // OrdinalIgnoreCase, so the key matches regardless of case:
                                    // "appname" finds "appName".
                                    string lowerCaseKey = JsonKey_Name?.ToLower();

                                    if (!string.IsNullOrEmpty(lowerCaseKey))
                                    {
                                        var property = jsonObject.Properties()
                                            .FirstOrDefault(p => string.Equals(p.Name.ToLower(), lowerCaseKey, StringComparison.OrdinalIgnoreCase));

                                        if (property != null)
                                        {
                                            // A locale entry is normally an object, and ToString
                                            // on it gives indented JSON text. The "message" check
                                            // below parses that text again to take out the message
                                            // string.
                                            Name = property.Value.ToString();

                                            if (Name.Contains("\"message\":"))
                                            {
                                                JObject jsonObject_Name = JObject.Parse(Name);
                                                string lowerCaseKey_Name = "message";
                                                var Name_Property = jsonObject_Name.Properties()
                                                    .FirstOrDefault(p => string.Equals(p.Name.ToLower(), lowerCaseKey_Name, StringComparison.OrdinalIgnoreCase));
                                                if (Name_Property != null)
                                                {
                                                    Name = Name_Property.Value.ToString();
                                                }
                                            }
                                        }
                                        else
                                        {
                                            Console.WriteLine("Ключ '" + JsonKey_Name + "' не найден в JSON.");
                                            // An unknown key clears Name, so the model shows an
                                            // empty name instead of the placeholder.
                                            Name = string.Empty;
                                        }
                                    }
                                    else
                                    {
                                        // Reached when nothing stood between the markers:
                                        // "__MSG___" reduces to "". Name then keeps the
                                        // placeholder text unchanged.
                                        Console.WriteLine("Ключ не задан.");
                                    }
                                    Console.WriteLine("Имя: " + Name);
                                    // These calls remove the indented wrapper that an object entry
                                    // shows when it has not already been unpacked above. When Name
                                    // is already plain text, they find nothing to replace.
                                    Name = Name.Replace("{\r\n  \"message\": \"", "");
                                    Name = Name.Replace("\"\r\n}", "");
                                    Console.WriteLine("Имя: " + Name);


                                }
                                catch (Exception ex)
                                {
                                    // A malformed locale file ends up here, and Name keeps
                                    // whatever value it had at the point of failure. If the parse
                                    // itself failed, that is still the placeholder.
                                    Console.WriteLine("Ошибка: " + ex.Message);
                                }

                            }

                            // The description goes through the same steps as the name. The locale
                            // file is read again here, not reused from the name step.
                            if (Decriptions.Contains("__MSG_"))
                            {
                                string JsonKey_Decriptions = Decriptions.Replace("__MSG_", "");
                                JsonKey_Decriptions = JsonKey_Decriptions.Replace("__", "");
                                string MessageToRUI = Path.Combine(VesrionPatch, @"_locales\ru\messages.json");
                                if (File.Exists(MessageToRUI))
                                {
                                    jsonData = File.ReadAllText(MessageToRUI);
                                }
                                else
                                {

                                    MessageToRUI = Path.Combine(VesrionPatch, @"_locales\en\messages.json");
                                    if (File.Exists(MessageToRUI))
                                    {
                                        jsonData = File.ReadAllText(MessageToRUI);
                                    }
                                }

                                try
                                {
                                    JObject jsonObject = JObject.Parse(jsonData);
                                    string lowerCaseKey = JsonKey_Decriptions?.ToLower();

                                    if (!string.IsNullOrEmpty(lowerCaseKey))
                                    {
                                        var property = jsonObject.Properties()
                                            .FirstOrDefault(p => string.Equals(p.Name.ToLower(), lowerCaseKey, StringComparison.OrdinalIgnoreCase));

                                        if (property != null)
                                        {
                                            Decriptions = property.Value.ToString();

                                            if (Decriptions.Contains("\"message\":"))
                                            {
                                                JObject jsonObject_Decriptions = JObject.Parse(Decriptions);
                                                string lowerCaseKey_Decriptions = "message";
                                                var Decriptions_Property = jsonObject_Decriptions.Properties()
                                                    .FirstOrDefault(p => string.Equals(p.Name.ToLower(), lowerCaseKey_Decriptions, StringComparison.OrdinalIgnoreCase));
                                                if (Decriptions_Property != null)
                                                {
                                                    Decriptions = Decriptions_Property.Value.ToString();
                                                }
                                            }
                                        }
                                        else
                                        {
                                            Console.WriteLine("Ключ '" + JsonKey_Decriptions + "' не найден в JSON.");
                                            Decriptions = string.Empty;
                                        }
                                    }
                                    else
                                    {
                                        Console.WriteLine("Ключ не задан.");
                                    }
                                    Console.WriteLine("Описание: " + Decriptions);
                                    Decriptions = Decriptions.Replace("{\r\n  \"message\": \"", "");
                                    Decriptions = Decriptions.Replace("\"\r\n}", "");
                                    Console.WriteLine("Описание: " + Decriptions);


                                }
                                catch (Exception ex)
                                {
                                    Console.WriteLine("Ошибка: " + ex.Message);
                                }


                            }
                            // isEnabled is true because these folders sit in the active Extensions
                            // folder. This lets the switch's "Off" branch call
                            // DisableExtension_One for the model.
                            Model_BrowserExtension_BE responze = new Model_BrowserExtension_BE()
                            {
                                Srx = Srx,
                                Version = Version,
                                Name = Name,
                                Decriptions = Decriptions,
                                Browser = "Opera GX",
                                isEnabled = true,
                                EBrowser = EBrowser,
                            };
                            result.Add(responze);
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Mirrors GetExtensions_Enabled, but lists the folder returned by
        /// FindExtensionsPathDisabled_Pub and reads each entry from the holding folder.
        /// </summary>
        public List<Model_BrowserExtension_BE> GetExtensions_Disabled()
        {
            List<Model_BrowserExtension_BE> result = new List<Model_BrowserExtension_BE>();
            foreach (var Srx in GetFiles_Extensions_Disabled())
            {

                // When extensionsPath was found, the listed folder and disabledFolderPath are the
                // same folder, so each listed name passes this check.
                string srxPatch = Path.Combine(disabledFolderPath, Srx);
                if (Directory.Exists(srxPatch))
                {
                    foreach (var Version in GetFiles(srxPatch))
                    {
                        string VesrionPatch = Path.Combine(srxPatch, Version);
                        GetFiles(VesrionPatch);
                        var ALLFilesExtention = Directory.GetFiles(VesrionPatch).ToList();
                        string ManifestJson_Expansion = string.Empty;
                        foreach (var file in ALLFilesExtention)
                        {
                            if (file.Contains("manifest.json"))
                            {
                                ManifestJson_Expansion = file;
                                break;
                            }
                        }
                        if (ManifestJson_Expansion != string.Empty)
                        {

                            // As in the enabled listing, a read error here ends the whole call,
                            // while a parse error only leaves the texts empty.
                            var jsonData = File.ReadAllText(ManifestJson_Expansion);
                            string Name = string.Empty;
                            string Decriptions = string.Empty;
                            try
                            {
                                JObject jsonObject = JObject.Parse(jsonData);

                                if (jsonObject.ContainsKey("name"))
                                {
                                    Name = jsonObject["name"].ToString();
                                }
                                if (jsonObject.ContainsKey("description"))
                                {
                                    Decriptions = jsonObject["description"].ToString();
                                }

                                Console.WriteLine("Имя: " + Name);
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Ошибка: " + ex.Message);
                            }
                            // Placeholders resolve exactly as in the enabled listing. The locale
                            // folders are looked up inside the version folder that sits in the
                            // holding folder.
                            if (Name.Contains("__MSG_"))
                            {
                                string JsonKey_Name = Name.Replace("__MSG_", "");
                                JsonKey_Name = JsonKey_Name.Replace("__", "");
                                string MessageToRUI = Path.Combine(VesrionPatch, @"_locales\ru\messages.json");
                                if (File.Exists(MessageToRUI))
                                {
                                    jsonData = File.ReadAllText(MessageToRUI);
                                }
                                else
                                {

                                    MessageToRUI = Path.Combine(VesrionPatch, @"_locales\en\messages.json");
                                    if (File.Exists(MessageToRUI))
                                    {
                                        jsonData = File.ReadAllText(MessageToRUI);
                                    }
                                }

                                try
                                {
                                    JObject jsonObject = JObject.Parse(jsonData);
                                    string lowerCaseKey = JsonKey_Name?.ToLower();

                                    if (!string.IsNullOrEmpty(lowerCaseKey))
                                    {
                                        var property = jsonObject.Properties()
                                            .FirstOrDefault(p => string.Equals(p.Name.ToLower(), lowerCaseKey, StringComparison.OrdinalIgnoreCase));

                                        if (property != null)
                                        {
                                            Name = property.Value.ToString();

                                            if (Name.Contains("\"message\":"))
                                            {
                                                JObject jsonObject_Name = JObject.Parse(Name);
                                                string lowerCaseKey_Name = "message";
                                                var Name_Property = jsonObject_Name.Properties()
                                                    .FirstOrDefault(p => string.Equals(p.Name.ToLower(), lowerCaseKey_Name, StringComparison.OrdinalIgnoreCase));
                                                if (Name_Property != null)
                                                {
                                                    Name = Name_Property.Value.ToString();
                                                }
                                            }
                                        }
                                        else
                                        {
                                            Console.WriteLine("Ключ '" + JsonKey_Name + "' не найден в JSON.");
                                            Name = string.Empty;
                                        }
                                    }
                                    else
                                    {
                                        Console.WriteLine("Ключ не задан.");
                                    }
                                    Console.WriteLine("Имя: " + Name);
                                    Name = Name.Replace("{\r\n  \"message\": \"", "");
                                    Name = Name.Replace("\"\r\n}", "");
                                    Console.WriteLine("Имя: " + Name);


                                }
                                catch (Exception ex)
                                {
                                    Console.WriteLine("Ошибка: " + ex.Message);
                                }

                            }

                            if (Decriptions.Contains("__MSG_"))
                            {
                                string JsonKey_Decriptions = Decriptions.Replace("__MSG_", "");
                                JsonKey_Decriptions = JsonKey_Decriptions.Replace("__", "");
                                string MessageToRUI = Path.Combine(VesrionPatch, @"_locales\ru\messages.json");
                                if (File.Exists(MessageToRUI))
                                {
                                    jsonData = File.ReadAllText(MessageToRUI);
                                }
                                else
                                {

                                    MessageToRUI = Path.Combine(VesrionPatch, @"_locales\en\messages.json");
                                    if (File.Exists(MessageToRUI))
                                    {
                                        jsonData = File.ReadAllText(MessageToRUI);
                                    }
                                }

                                try
                                {
                                    JObject jsonObject = JObject.Parse(jsonData);
                                    string lowerCaseKey = JsonKey_Decriptions?.ToLower();

                                    if (!string.IsNullOrEmpty(lowerCaseKey))
                                    {
                                        var property = jsonObject.Properties()
                                            .FirstOrDefault(p => string.Equals(p.Name.ToLower(), lowerCaseKey, StringComparison.OrdinalIgnoreCase));

                                        if (property != null)
                                        {
                                            Decriptions = property.Value.ToString();

                                            if (Decriptions.Contains("\"message\":"))
                                            {
                                                JObject jsonObject_Decriptions = JObject.Parse(Decriptions);
                                                string lowerCaseKey_Decriptions = "message";
                                                var Decriptions_Property = jsonObject_Decriptions.Properties()
                                                    .FirstOrDefault(p => string.Equals(p.Name.ToLower(), lowerCaseKey_Decriptions, StringComparison.OrdinalIgnoreCase));
                                                if (Decriptions_Property != null)
                                                {
                                                    Decriptions = Decriptions_Property.Value.ToString();
                                                }
                                            }
                                        }
                                        else
                                        {
                                            Console.WriteLine("Ключ '" + JsonKey_Decriptions + "' не найден в JSON.");
                                            Decriptions = string.Empty;
                                        }
                                    }
                                    else
                                    {
                                        Console.WriteLine("Ключ не задан.");
                                    }
                                    Console.WriteLine("Описание: " + Decriptions);
                                    Decriptions = Decriptions.Replace("{\r\n  \"message\": \"", "");
                                    Decriptions = Decriptions.Replace("\"\r\n}", "");
                                    Console.WriteLine("Описание: " + Decriptions);


                                }
                                catch (Exception ex)
                                {
                                    Console.WriteLine("Ошибка: " + ex.Message);
                                }


                            }
                            // isEnabled is false here, so the switch's "On" branch calls
                            // EnableExtension_One for this model, which moves the folder back into
                            // Extensions.
                            Model_BrowserExtension_BE responze = new Model_BrowserExtension_BE()
                            {
                                Srx = Srx,
                                Version = Version,
                                Name = Name,
                                Decriptions = Decriptions,
                                Browser = "Opera GX",
                                isEnabled = false,
                                EBrowser = EBrowser,
                            };
                            result.Add(responze);
                        }
                    }
                }
            }
            return result;
        }

    }
}
