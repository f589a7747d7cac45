/*
 * Manages Firefox extensions per profile by scanning the Profiles folder under the user's roaming
 * application data and treating each child folder that has an "extensions" entry as a profile.
 * Disabling moves an .xpi archive into a side folder inside that profile's extensions folder, and
 * enabling moves it back. Listing copies each archive into a scratch info folder that is wiped on
 * every call, renames it to .zip and extracts it. It then reads name, description and version from
 * manifest.json and resolves __MSG_ placeholders from the ru or en locale files. The static
 * extensionsPath is fixed once, while the listing helpers re-read the Profiles folder on each
 * call.
 */
using BrowserExtensions.Models;
using BrowserExtensions.Models.Enums;
using Newtonsoft.Json.Linq;
using System.IO.Compression;

namespace ExtensionsControl.Helpers
{
    /// <summary>
    /// Apart from the browser tag, all state is in static fields and on disk, so every instance
    /// works on the same folders.
    /// </summary>
    public class Helper_BrowserFirefox_Extentions
    {
        /// <summary>
        /// Resolved once, when the type is first used, and prints the found or not found message at
        /// that point. If the Profiles folder is missing, the value is an empty string, and the
        /// enable and disable paths built from it then resolve relative to the current working
        /// directory.
        /// </summary>
        static string extensionsPath = FindExtensionsPathProfiles() ?? string.Empty;
        /// <summary>
        /// Subfolder inside each profile's extensions folder. DisableExtension_One moves archives
        /// into it and GetExtensions_Disabled reads from it, so both depend on this one name.
        /// </summary>
        static string disabledFolderName = "belsaTix_Disabled_CRX";
        /// <summary>
        /// Scratch folder name for copied and unpacked archives. Each listing call deletes it with
        /// all its contents and recreates it, so nothing stored in it survives the next call.
        /// </summary>
        static string infoFolderName = "belsaTix_Info_CRX";
        /// <summary>
        /// Copied into every model the listing methods build, so callers can tell which browser a
        /// record came from.
        /// </summary>
        BrowserExtensions.Models.Enums.EBrowsers EBrowser = BrowserExtensions.Models.Enums.EBrowsers.Firefox;

        /// <summary>
        /// Ищет папку Profiles в папке пользователя.
        /// </summary>
        /// <returns>Путь к папке Profiles, если найдена; иначе null.</returns>
        private static string FindExtensionsPathProfiles()
        {
            string fullPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile),
            "AppData\\Roaming\\Mozilla\\Firefox\\Profiles");

            // Проверяем, существует ли указанный путь на жестком диске
            if (Directory.Exists(fullPath))
            {
                // Runs on every call, and the listing methods call this repeatedly through
                // GetBrowserProfiles, so the message prints many times per listing.
                Console.WriteLine($"Папка Profiles существует по пути: {fullPath}");
                return fullPath;
            }
            else
            {
                Console.WriteLine($"Папка Profiles не найдена по пути: {fullPath}");
                // Callers test this null with IsNullOrEmpty, and the static field initializer
                // turns it into an empty string.
                return null;
            }
        }

        /// <summary>
        /// Returns the bare names of the Profiles children that look like profiles. The list is
        /// empty when the Profiles folder is missing or no child qualifies.
        /// </summary>
        private static List<string> GetBrowserProfiles()
        {
            List<string> result = new List<string>();
            // Reads the disk again instead of using the static field, so a Profiles folder created
            // after the type was loaded is still found here.
            string? UserProfile = FindExtensionsPathProfiles();

            if (!string.IsNullOrEmpty(UserProfile))
            {
                // Only the immediate children of the Profiles folder are considered as candidate
                // profiles.
                var root = new DirectoryInfo(UserProfile);

                foreach (var directory in root.GetDirectories())
                {
                    bool isProfileFlag = false;
                    // Re-opens the same child folder so its own children can be listed. Combining
                    // the root with the child's string form gives that folder whether the string
                    // is a bare name or a full path.
                    DirectoryInfo fullPath = new DirectoryInfo(Path.Combine(UserProfile, directory.ToString()));
                    // The test is a substring match on each grandchild's string form, so any entry
                    // whose text contains "extensions" marks the parent as a profile. The loop
                    // keeps running after the first hit, which does not change the result.
                    foreach (var directory1 in fullPath.GetDirectories())
                    {
                        if (directory1.ToString().Contains("extensions"))
                        {
                            isProfileFlag = true;
                        }
                    }

                    if (isProfileFlag)
                    {
                        // Stores the bare folder name, such as abc123.default, which later becomes
                        // the profile argument and the Profile value of the models.
                        result.Add(directory.Name);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Maps a profile folder name to its extensions folder: with root R and Dir abc.default it
        /// returns R\abc.default\extensions. It does not check that the folder exists, and it
        /// returns an empty string when the root is missing.
        /// </summary>
        private static string? GetBrowserProfiles(string? Dir)
        {
            string? fullPath = FindExtensionsPathProfiles();
            if (!string.IsNullOrEmpty(fullPath))
            {
                return Path.Combine(fullPath, Dir, "extensions");
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Collects the extensions folder path of every detected profile, in the order
        /// GetBrowserProfiles returns them. Both listing methods walk exactly these folders.
        /// </summary>
        private static List<string> GetPathToExtensions()
        {
            List<string> result = new List<string>();

            List<string>? lst = GetBrowserProfiles();
            if (lst != null)
            {
                // With no profiles the result stays empty, and the listing methods then return
                // empty lists without touching the disk further.
                if (lst.Count > 0)
                {
                    foreach (string profile in lst)
                    {
                        string? fullPath = GetBrowserProfiles(profile);
                        result.Add(fullPath);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Ищет папку расширений в папке пользователя.
        /// </summary>
        /// <returns>Путь к папке расширений, если найдена; иначе null.</returns>
        private static string? FindExtensionsPathEnabled()
        {
            // Looks under Chrome's User Data\Default\Extensions path in the local application data
            // folder, not under the Firefox profiles, and returns the path only if it exists.
            string fullPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile),
            "AppData\\Local\\Google\\Chrome\\User Data\\Default\\Extensions");

            // Проверяем, существует ли указанный путь на жестком диске
            if (Directory.Exists(fullPath))
            {
                Console.WriteLine($"Папка Extensions существует по пути: {fullPath}");
                return fullPath;
            }
            else
            {
                Console.WriteLine($"Папка Extensions не найдена по пути: {fullPath}");
                return null;
            }
        }

        public void Test()
        {
        }

        /// <summary>
        /// Disables an extension by moving srx + ".xpi" from the profile's extensions folder into
        /// the disabled subfolder. Srx is the archive name without extension and profile is a bare
        /// profile folder name. Returns true only when the move actually happened.
        /// </summary>
        public bool DisableExtension_One(string srx, string profile)
        {
            try
            {
                // With root R, profile p and srx x the folder is R\p\extensions\<disabled folder>
                // and the source file is R\p\extensions\x.xpi.
                string extensionsdisabledPath = Path.Combine(extensionsPath, profile, "extensions", disabledFolderName);


                // Проверяем, существует ли папка "Disable", иначе создаем
                if (!Directory.Exists(extensionsdisabledPath))
                {
                    // Created before the source archive is checked, so a call that returns false
                    // can still leave an empty disabled folder behind.
                    Directory.CreateDirectory(extensionsdisabledPath);
                    Console.WriteLine("Создание временной папки для хранения отключенных расширений: " + extensionsdisabledPath);
                }

                // Путь к расширению
                string extensionPath = Path.Combine(extensionsPath, profile, "extensions", srx + ".xpi");

                // Only a file with the .xpi extension is handled; an archive under any other
                // extension is reported as not found.
                if (File.Exists(extensionPath))
                {
                    // File.Move throws if a file with the same name already sits in the disabled
                    // folder. The catch then returns false and the original stays where it was.
                    string extensionPathNew = Path.Combine(extensionsdisabledPath, srx + ".xpi");
                    // Перемещаем расширение в папку "Disable"
                    File.Move(extensionPath, extensionPathNew);
                    Console.WriteLine("Расширение отключено: " + srx);
                    return true;
                }
                else
                {
                    Console.WriteLine("Расширение не найдено: " + srx);
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Every failure, including a locked file, a missing profile folder or an existing
                // target, reaches the caller only as false plus a console line.
                Console.WriteLine("Произошла ошибка: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Reverses DisableExtension_One by moving srx + ".xpi" from the disabled subfolder back
        /// into the profile's extensions folder. It creates no folders; if the disabled folder is
        /// missing, File.Exists is false and the method returns false.
        /// </summary>
        public bool EnableExtension_One(string srx, string profile)
        {
            try
            {
                // Путь к расширению
                string extensionPath = Path.Combine(Path.Combine(extensionsPath, profile, "extensions", disabledFolderName), srx + ".xpi");

                if (File.Exists(extensionPath))
                {
                    // If an enabled archive with the same name already exists, the move throws and
                    // the catch returns false, leaving the disabled copy in place.
                    string extensionsPathNew = Path.Combine(extensionsPath, profile, "extensions", srx + ".xpi");
                    File.Move(extensionPath, extensionsPathNew);
                    Console.WriteLine("Расширение включено: " + srx);
                    return true;
                }
                else
                {
                    Console.WriteLine("Расширение не найдено: " + srx);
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
        /// Публичная обертка для FindExtensionsPathEnabled, возвращает пустую строку вместо null
        /// </summary>
        public string FindExtensionsPathEnabled_Pub()
        {
            // Turns the null from FindExtensionsPathEnabled into an empty string, so callers have
            // a single value to test.
            return FindExtensionsPathEnabled() ?? string.Empty;
        }

        /// <summary>
        /// Returns the names of the immediate subdirectories of Path, not files. A null or empty
        /// path, or a folder with no subfolders, gives a new empty list. A path that does not exist
        /// makes GetDirectories throw.
        /// </summary>
        static List<string> GetFiles(string? Path)
        {
            if (!string.IsNullOrEmpty(Path))
            {
                List<string> Files = new List<string>();
                DirectoryInfo root = new DirectoryInfo(Path);
                foreach (var directory in root.GetDirectories())
                {
                    Files.Add(directory.Name);
                }

                if (Files.Count > 0)
                {
                    return Files;
                }
            }
            return new List<string>();

        }
        /// <summary>
        /// Returns the full paths of the archive files in every profile's extensions folder,
        /// grouped by profile in the order they were detected.
        /// </summary>
        public List<string> GetFiles_PathExtensions_Enabled()
        {
            List<string> result = new List<string>();

            List<string>? lst = GetBrowserProfiles();
            if (lst != null)
            {
                if (lst.Count > 0)
                {
                    foreach (string profile in lst)
                    {
                        // Directory.GetFiles lists top-level files only, so archives in the
                        // disabled and info subfolders are not included. It throws if a profile's
                        // extensions folder does not exist, and that exception is not caught here.
                        var files = Directory.GetFiles(GetBrowserProfiles(profile)).ToList();
                        if (files != null)
                        {
                            if (files.Count > 0)
                            {
                                foreach (string file in files)
                                {
                                    // This is a substring test on the full path, so a file also
                                    // passes when "xpi" appears in a folder name or elsewhere in
                                    // its name, not only in the extension.
                                    if (file.Contains("xpi"))
                                    {
                                        result.Add(file);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Получаю список расширений установленных в браузере Mozilla Firefox
        /// </summary>
        /// <returns></returns>
        public List<Model_BrowserExtension_BE> GetExtensions_Enabled()
        {
            // One model is built for each unpacked archive that has a manifest.json among its
            // top-level files. Archives without one are skipped with no message.
            List<Model_BrowserExtension_BE> Result = new List<Model_BrowserExtension_BE>();

            // Shared by all profiles in this call, so names gathered from earlier profiles are
            // still in the list when later zips are matched.
            List<string> FolderName_Temp = new List<string>();
            // Declared outside the loops, so when no name in the list matches a zip path, the
            // value from the previous archive is kept.
            string srx_Name = string.Empty;
            // The loop variable hides the static field of the same name; inside this loop,
            // extensionsPath means one profile's extensions folder.
            foreach (string extensionsPath in GetPathToExtensions())
            {
                string profile = string.Empty;

                List<string>? lst = GetBrowserProfiles();
                if (lst != null)
                {
                    if (lst.Count > 0)
                    {
                        foreach (string pr in lst)
                        {
                            // Picks the first profile name that appears anywhere in the path text.
                            // Profile stays empty if none does.
                            if (extensionsPath.Contains(pr))
                            {
                                profile = pr;
                                break;
                            }
                        }
                    }
                }


                // The info folder is deleted and rebuilt because File.Copy below does not
                // overwrite and ZipFile.ExtractToDirectory fails on existing files. Both therefore
                // need an empty folder on every call.
                if (!Directory.Exists(Path.Combine(extensionsPath, infoFolderName)))
                { Directory.CreateDirectory(Path.Combine(extensionsPath, infoFolderName)); }
                else
                {
                    Directory.Delete(Path.Combine(extensionsPath, infoFolderName), true);
                    Directory.CreateDirectory(Path.Combine(extensionsPath, infoFolderName));

                }

                // Получаем список файлов в папке с расширениями
                foreach (string file in Directory.GetFiles(extensionsPath))
                {
                    // Every top-level file in the extensions folder is copied, not only .xpi ones;
                    // subfolders such as the disabled and info folders are not. This loop is
                    // outside the try, so one failed copy ends the whole method with an exception.
                    string srxName = Path.GetFileNameWithoutExtension(file);
                    // The copy gets a .zip extension because an .xpi is a zip archive and the next
                    // loop filters on *.zip. For example, x.xpi becomes <info folder>\x.zip.
                    string zipFileName = srxName + ".zip";
                    string info_file = Path.Combine(Path.Combine(extensionsPath, infoFolderName), zipFileName);
                    FolderName_Temp.Add(srxName);
                    File.Copy(file, info_file);
                };

                // One try covers a whole profile. The first archive that fails to extract or read
                // stops the rest of that profile's archives, while models already added are kept.
                try
                {
                    foreach (string zipFile in Directory.GetFiles(Path.Combine(extensionsPath, infoFolderName), "*.zip"))
                    {

                        // Checks every entry instead of stopping at the first hit, so the last
                        // entry that the full zip path contains wins.
                        foreach (string srx in FolderName_Temp)
                        {
                            if (zipFile.Contains(srx))
                            { srx_Name = srx; }
                        }
                        // Папка для распаковки архива
                        string extractPath = Path.Combine(Path.Combine(extensionsPath, infoFolderName), Path.GetFileNameWithoutExtension(zipFile));
                        Directory.CreateDirectory(extractPath); // Создаём папку для распаковки
                                                               // Распаковываем архив
                        ZipFile.ExtractToDirectory(zipFile, extractPath);

                        Console.WriteLine($"Файл {zipFile} успешно разархивирован в {extractPath}");

                        GetFiles(extractPath);

                        // Получим список файлов и папок в указанной папке
                        List<string> FolderName_Temp_2 = Directory.GetFiles(extractPath).ToList();
                        {
                            // Only the top-level files of the extracted archive are searched, and
                            // the first path containing "manifest.json" is taken. An empty string
                            // afterwards means none was found.
                            string manifestJsonPath = string.Empty;
                            foreach (string folder in FolderName_Temp_2)
                            {
                                if (folder.Contains("manifest.json"))
                                {
                                    manifestJsonPath = folder;
                                    break;
                                }
                            }

                            if (manifestJsonPath != string.Empty)
                            {
                                // jsonContent is reused later for the locale file text, so it
                                // holds the manifest only until a placeholder is resolved.
                                string jsonContent = File.ReadAllText(manifestJsonPath);
                                string name = string.Empty;
                                string decriptions = string.Empty;
                                string version = string.Empty;

                                // If the manifest is not valid JSON, name, description and version
                                // stay empty, but a model is still added for the archive.
                                try
                                {
                                    // Разбиваем JSON в объект
                                    JObject jsonObj = JObject.Parse(jsonContent);

                                    // Достаём значения
                                    if (jsonObj.ContainsKey("name"))
                                        name = jsonObj["name"].ToString();
                                    if (jsonObj.ContainsKey("description"))
                                        decriptions = jsonObj["description"].ToString();
                                    if (jsonObj.ContainsKey("version"))
                                        version = jsonObj["version"].ToString();
                                }
                                catch (Exception ex)
                                {
                                    Console.WriteLine("Ошибка: " + ex.Message);
                                }

                                // Resolves localized names. "__MSG_extName__" becomes "extName"
                                // once the prefix is removed and then every "__" is removed. A
                                // double underscore inside the key is removed too, so
                                // "__MSG_a__b__" gives "ab".
                                if (name.Contains("__MSG_"))
                                {
                                    string kystr = name.Replace("__MSG_", "");
                                    kystr = kystr.Replace("__", "");

                                    // The ru locale file is preferred and en is the fallback. If
                                    // neither exists, jsonContent still holds the manifest, so the
                                    // key is looked up among the manifest's own keys.
                                    string _PathFile = Path.Combine(extractPath, @"_locales\ru\messages.json");
                                    if (File.Exists(_PathFile))
                                    { jsonContent = File.ReadAllText(_PathFile); }
                                    else
                                    {
                                        _PathFile = Path.Combine(extractPath, @"_locales\en\messages.json");
                                        if (File.Exists(_PathFile))
                                        { jsonContent = File.ReadAllText(_PathFile); }
                                    }
                                    try
                                    {
                                        JObject keyValuePairs = JObject.Parse(jsonContent);

                                        string? lowerCaseKey = kystr?.ToLower();

                                        if (!string.IsNullOrEmpty(lowerCaseKey))
                                        {
                                            // The match ignores case, so the key "extname" finds a
                                            // property named "extName". The first matching
                                            // property wins.
                                            JProperty? property = keyValuePairs.Properties()
                                                .FirstOrDefault(p => string.Equals(p.Name.ToLower(), lowerCaseKey, StringComparison.OrdinalIgnoreCase));

                                            if (property != null)
                                            {
                                                // JToken.ToString on an object value yields indented
                                                // JSON text. That is why the next test looks for
                                                // "\"message\":" and parses the text again to
                                                // extract the message string.
                                                name = property.Value.ToString();
                                                if (name.Contains("\"message\":"))
                                                {
                                                    JObject jsonObject = JObject.Parse(name);

                                                    string lowerCaseKey_Name = "message";
                                                    JProperty? property_name = jsonObject.Properties()
                                                        .FirstOrDefault(p => string.Equals(p.Name.ToLower(), lowerCaseKey_Name, StringComparison.OrdinalIgnoreCase));
                                                    if (property_name != null)
                                                    {
                                                        name = property_name.Value.ToString();
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                Console.WriteLine($"Ключ '{kystr}' не найден в JSON.");
                                                // An unknown key sets the name to empty instead of
                                                // keeping the placeholder text.
                                                name = string.Empty;
                                            }
                                        }
                                        else
                                        {
                                            // When the key is empty, the name keeps its
                                            // placeholder text and falls through to the text
                                            // replacements below.
                                            Console.WriteLine("Ключ не задан.");
                                        }
                                        Console.WriteLine("Имя: " + name);
                                        // Plain text replacements remove the indented {"message":
                                        // "..."} wrapper that ToString produces, when it is still
                                        // present. A value that was already extracted passes
                                        // through unchanged unless it contains these exact
                                        // sequences.
                                        name = name.Replace("{\r\n  \"message\": \"", "");
                                        name = name.Replace("\"\r\n}", "");
                                        Console.WriteLine("Имя: " + name);
                                    }
                                    catch (Exception ex)
                                    {
                                        Console.WriteLine("Ошибка: " + ex.Message);
                                    }
                                }



                                // The description goes through the same resolution as the name,
                                // including the ru then en order, the manifest fallback and the
                                // empty result for an unknown key.
                                if (decriptions.Contains("__MSG_"))
                                {
                                    string kystr = decriptions.Replace("__MSG_", "");
                                    kystr = kystr.Replace("__", "");

                                    string _PathFile = Path.Combine(extractPath, @"_locales\ru\messages.json");
                                    if (File.Exists(_PathFile))
                                    { jsonContent = File.ReadAllText(_PathFile); }
                                    else
                                    {
                                        _PathFile = Path.Combine(extractPath, @"_locales\en\messages.json");
                                        if (File.Exists(_PathFile))
                                        { jsonContent = File.ReadAllText(_PathFile); }
                                    }
                                    try
                                    {
                                        JObject keyValuePairs = JObject.Parse(jsonContent);

                                        string? lowerCaseKey = kystr?.ToLower();

                                        if (!string.IsNullOrEmpty(lowerCaseKey))
                                        {
                                            JProperty? property = keyValuePairs.Properties()
                                                .FirstOrDefault(p => string.Equals(p.Name.ToLower(), lowerCaseKey, StringComparison.OrdinalIgnoreCase));

                                            if (property != null)
                                            {
                                                decriptions = property.Value.ToString();

                                                if (decriptions.Contains("\"message\":"))
                                                {
                                                    JObject jsonObject = JObject.Parse(decriptions);

                                                    string lowerCaseKey_Decriptions = "message";
                                                    JProperty? property_descript = jsonObject.Properties()
                                                        .FirstOrDefault(p => string.Equals(p.Name.ToLower(), lowerCaseKey_Decriptions, StringComparison.OrdinalIgnoreCase));
                                                    if (property_descript != null)
                                                    {
                                                        decriptions = property_descript.Value.ToString();
                                                    }
                                                }

                                            }
                                            else
                                            {
                                                Console.WriteLine($"Ключ '{kystr}' не найден в JSON.");
                                                // An unknown key sets the description to empty
                                                // instead of keeping the placeholder.
                                                decriptions = string.Empty;
                                            }
                                        }
                                        else
                                        {
                                            Console.WriteLine("Ключ не задан.");
                                        }
                                        Console.WriteLine("Описание: " + decriptions);
                                        decriptions = decriptions.Replace("{\r\n  \"message\": \"", "");
                                        decriptions = decriptions.Replace("\"\r\n}", "");
                                        Console.WriteLine("Описание: " + name);
                                    }
                                    catch (Exception ex)
                                    {
                                        Console.WriteLine("Ошибка: " + ex.Message);
                                    }
                                }


                                // Srx is the archive name without extension, Profile is the
                                // matched profile name, and isEnabled is true because these
                                // archives sit directly in the extensions folder.
                                Model_BrowserExtension_BE browserExtension = new Model_BrowserExtension_BE
                                {
                                    Srx = srx_Name,
                                    Version = version,
                                    Name = name,
                                    Decriptions = decriptions,
                                    Browser = "Mozila Firefox",
                                    isEnabled = true
                                    ,
                                    EBrowser = EBrowser,
                                    Profile = profile
                                };

                                // Added only after a manifest was found, whatever the parsing and
                                // locale lookups produced.
                                Result.Add(browserExtension);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Only the message is logged. The method moves on to the next profile and
                    // returns what it has gathered.
                    Console.WriteLine("Произошла ошибка: " + ex.Message);
                }
            }

            // Models appear in profile order and, within each profile, in the order the zip files
            // were listed.
            return Result;
        }

        /// <summary>
        /// Получаю список отключенных расширений браузера Mozilla Firefox
        /// </summary>
        /// <returns></returns>
        public List<Model_BrowserExtension_BE> GetExtensions_Disabled()
        {
            // Follows the same pipeline as GetExtensions_Enabled, but reads each profile's
            // disabled subfolder, and every model has isEnabled false.
            List<Model_BrowserExtension_BE> Result = new List<Model_BrowserExtension_BE>();

            List<string> FolderName_Temp = new List<string>();
            string srx_Name = string.Empty;
            foreach (string ext in GetPathToExtensions())
            {
                string profile = string.Empty;
                // This copy of the loop variable is used only to match the profile name; the
                // folder work below uses ext directly.
                string extensionsPath = ext;
                List<string>? lst = GetBrowserProfiles();
                if (lst != null)
                {
                    if (lst.Count > 0)
                    {
                        foreach (string pr in lst)
                        {
                            if (extensionsPath.Contains(pr))
                            {
                                profile = pr;
                                break;
                            }
                        }
                    }
                }


                // The disabled folder is created when missing so the file listing below has a
                // folder to read. As a result, a listing call leaves an empty disabled folder in
                // every profile.
                if (!Directory.Exists(Path.Combine(ext, disabledFolderName)))
                {
                    Directory.CreateDirectory(Path.Combine(ext, disabledFolderName));
                }

                string extensionsPath_Disabled_folder = Path.Combine(ext, disabledFolderName);
                // This info folder lives inside the disabled folder, separate from the one used
                // for enabled archives, so the two listings never wipe each other's scratch data.
                if (!Directory.Exists(Path.Combine(extensionsPath_Disabled_folder, infoFolderName)))
                {
                    Directory.CreateDirectory(Path.Combine(extensionsPath_Disabled_folder, infoFolderName));
                }
                else
                {
                    Directory.Delete(Path.Combine(extensionsPath_Disabled_folder, infoFolderName), true);
                    Directory.CreateDirectory(Path.Combine(extensionsPath_Disabled_folder, infoFolderName));
                }



                // Получаем список файлов в папке с расширениями
                foreach (string file in Directory.GetFiles(extensionsPath_Disabled_folder))
                {
                    // Only top-level files of the disabled folder are copied. The nested info
                    // folder is a subfolder, so it is never copied into itself.
                    string srxName = Path.GetFileNameWithoutExtension(file);
                    string zipFileName = srxName + ".zip";
                    string info_file = Path.Combine(Path.Combine(extensionsPath_Disabled_folder, infoFolderName), zipFileName);
                    FolderName_Temp.Add(srxName);
                    File.Copy(file, info_file);
                };

                try
                {
                    // Only the renamed copies end in .zip here, so files in the disabled folder
                    // that were not archives still fail at extraction and stop this profile's
                    // loop.
                    foreach (string zipFile in Directory.GetFiles(Path.Combine(extensionsPath_Disabled_folder, infoFolderName), "*.zip"))
                    {

                        // As in the enabled listing, the last matching name wins, and the list
                        // still holds names from earlier profiles.
                        foreach (string srx in FolderName_Temp)
                        {
                            if (zipFile.Contains(srx))
                            { srx_Name = srx; }
                        }
                        // Папка для распаковки архива
                        string extractPath = Path.Combine(Path.Combine(extensionsPath_Disabled_folder, infoFolderName), Path.GetFileNameWithoutExtension(zipFile));
                        Directory.CreateDirectory(extractPath); // Создаём папку для распаковки
                                                                // Распаковываем архив
                        ZipFile.ExtractToDirectory(zipFile, extractPath);

                        Console.WriteLine($"Файл {zipFile} успешно разархивирован в {extractPath}");

                        GetFiles(extractPath);

                        // Получим список файлов и папок в указанной папке
                        List<string> FolderName_Temp_2 = Directory.GetFiles(extractPath).ToList();
                        {
                            string manifestJsonPath = string.Empty;
                            foreach (string folder in FolderName_Temp_2)
                            {
                                if (folder.Contains("manifest.json"))
                                {
                                    manifestJsonPath = folder;
                                    break;
                                }
                            }

                            if (manifestJsonPath != string.Empty)
                            {
                                // The reading and locale resolution below repeat the enabled
                                // branch step by step. A change to one branch has to be made in
                                // both, or enabled and disabled records will differ.
                                string jsonContent = File.ReadAllText(manifestJsonPath);
                                string name = string.Empty;
                                string decriptions = string.Empty;
                                string version = string.Empty;

                                try
                                {
                                    // Разбиваем JSON в объект
                                    JObject jsonObj = JObject.Parse(jsonContent);

                                    // Достаём значения
                                    if (jsonObj.ContainsKey("name"))
                                        name = jsonObj["name"].ToString();
                                    if (jsonObj.ContainsKey("description"))
                                        decriptions = jsonObj["description"].ToString();
                                    if (jsonObj.ContainsKey("version"))
                                        version = jsonObj["version"].ToString();
                                }
                                catch (Exception ex)
                                {
                                    Console.WriteLine("Ошибка: " + ex.Message);
                                }

                                // Example: a name of "__MSG_appName__" is looked up as appName in
                                // this disabled archive's own _locales folder.
                                if (name.Contains("__MSG_"))
                                {
                                    string kystr = name.Replace("__MSG_", "");
                                    kystr = kystr.Replace("__", "");

                                    string _PathFile = Path.Combine(extractPath, @"_locales\ru\messages.json");
                                    if (File.Exists(_PathFile))
                                    { jsonContent = File.ReadAllText(_PathFile); }
                                    else
                                    {
                                        _PathFile = Path.Combine(extractPath, @"_locales\en\messages.json");
                                        if (File.Exists(_PathFile))
                                        { jsonContent = File.ReadAllText(_PathFile); }
                                    }
                                    try
                                    {
                                        JObject keyValuePairs = JObject.Parse(jsonContent);

                                        string? lowerCaseKey = kystr?.ToLower();

                                        if (!string.IsNullOrEmpty(lowerCaseKey))
                                        {
                                            JProperty? property = keyValuePairs.Properties()
                                                .FirstOrDefault(p => string.Equals(p.Name.ToLower(), lowerCaseKey, StringComparison.OrdinalIgnoreCase));

                                            if (property != null)
                                            {
                                                name = property.Value.ToString();
                                                // The same two-stage extraction as for enabled
                                                // archives: an object value is turned back into text
                                                // and parsed again to take its message field.
                                                if (name.Contains("\"message\":"))
                                                {
                                                    JObject jsonObject = JObject.Parse(name);

                                                    string lowerCaseKey_Name = "message";
                                                    JProperty? property_name = jsonObject.Properties()
                                                        .FirstOrDefault(p => string.Equals(p.Name.ToLower(), lowerCaseKey_Name, StringComparison.OrdinalIgnoreCase));
                                                    if (property_name != null)
                                                    {
                                                        name = property_name.Value.ToString();
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                Console.WriteLine($"Ключ '{kystr}' не найден в JSON.");
                                                name = string.Empty;
                                            }
                                        }
                                        else
                                        {
                                            Console.WriteLine("Ключ не задан.");
                                        }
                                        Console.WriteLine("Имя: " + name);
                                        name = name.Replace("{\r\n  \"message\": \"", "");
                                        name = name.Replace("\"\r\n}", "");
                                        Console.WriteLine("Имя: " + name);
                                    }
                                    catch (Exception ex)
                                    {
                                        Console.WriteLine("Ошибка: " + ex.Message);
                                    }
                                }


                                // Descriptions follow the same placeholder, locale order and
                                // fallback rules as the name above.
                                if (decriptions.Contains("__MSG_"))
                                {
                                    string kystr = decriptions.Replace("__MSG_", "");
                                    kystr = kystr.Replace("__", "");

                                    string _PathFile = Path.Combine(extractPath, @"_locales\ru\messages.json");
                                    if (File.Exists(_PathFile))
                                    { jsonContent = File.ReadAllText(_PathFile); }
                                    else
                                    {
                                        _PathFile = Path.Combine(extractPath, @"_locales\en\messages.json");
                                        if (File.Exists(_PathFile))
                                        { jsonContent = File.ReadAllText(_PathFile); }
                                    }
                                    try
                                    {
                                        JObject keyValuePairs = JObject.Parse(jsonContent);

                                        string? lowerCaseKey = kystr?.ToLower();

                                        if (!string.IsNullOrEmpty(lowerCaseKey))
                                        {
                                            JProperty? property = keyValuePairs.Properties()
                                                .FirstOrDefault(p => string.Equals(p.Name.ToLower(), lowerCaseKey, StringComparison.OrdinalIgnoreCase));

                                            if (property != null)
                                            {
                                                decriptions = property.Value.ToString();

                                                if (decriptions.Contains("\"message\":"))
                                                {
                                                    JObject jsonObject = JObject.Parse(decriptions);

                                                    string lowerCaseKey_Decriptions = "message";
                                                    JProperty? property_descript = jsonObject.Properties()
                                                        .FirstOrDefault(p => string.Equals(p.Name.ToLower(), lowerCaseKey_Decriptions, StringComparison.OrdinalIgnoreCase));
                                                    if (property_descript != null)
                                                    {
                                                        decriptions = property_descript.Value.ToString();
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                Console.WriteLine($"Ключ '{kystr}' не найден в JSON.");
                                                decriptions = string.Empty;
                                            }
                                        }
                                        else
                                        {
                                            Console.WriteLine("Ключ не задан.");
                                        }
                                        Console.WriteLine("Описание: " + decriptions);
                                        decriptions = decriptions.Replace("{\r\n  \"message\": \"", "");
                                        decriptions = decriptions.Replace("\"\r\n}", "");
                                        Console.WriteLine("Описание: " + name);
                                    }
                                    catch (Exception ex)
                                    {
                                        Console.WriteLine("Ошибка: " + ex.Message);
                                    }
                                }


                                // isEnabled false marks archives found in the disabled folder. Srx
                                // holds the archive name without extension, the same form
                                // EnableExtension_One takes together with Profile.
                                Model_BrowserExtension_BE browserExtension = new Model_BrowserExtension_BE
                                {
                                    Srx = srx_Name,
                                    Version = version,
                                    Name = name,
                                    Decriptions = decriptions,
                                    Browser = "Mozila Firefox",
                                    isEnabled = false,
                                    EBrowser = EBrowser
                                    ,
                                    Profile = profile
                                };

                                Result.Add(browserExtension);
                            }
                        }
                    }



                }
                catch (Exception ex)
                {
                    // The error is logged only, and the remaining profiles are still processed.
                    Console.WriteLine("Произошла ошибка: " + ex.Message);
                }
            }

            // An empty list comes back when no profile is detected or every profile failed before
            // adding a model.
            return Result;
        }
    }
}
