/*
 * Enables and disables Chrome extensions of the Default profile by moving their ID folders between
 * the Extensions folder and a holding folder inside it. It also lists both sets as models read
 * from each version folder's manifest.json. Paths are resolved once in static fields when the type
 * is first used, and the move methods keep using those cached values. The list methods walk
 * crx_Disabled_List, while the single-item methods take one folder name; all four report success
 * as a bool and log to the console. Names and descriptions that use __MSG_ placeholders are looked
 * up in the ru locale, then en.
 */
using BrowserExtensions.Models;
using BrowserExtensions.Models.Enums;
using Newtonsoft.Json.Linq;

namespace ExtensionsControl.Helpers;


/// <summary>
/// Хелпер для включения/отключения расширений Google Chrome.
/// </summary>
public class Helper_BrowserChrome_Extentions
{
    /// <summary>
    /// Stamped onto every model this class builds, so consumers can tell which browser a listing
    /// came from.
    /// </summary>
    EBrowsers EBrowser = EBrowsers.Chrome;
    /// <summary>
    /// Static, so every instance reads the same list. DisableExtensionsList and
    /// EnableExtensionsList iterate it, and when it is empty both return false without moving
    /// anything.
    /// </summary>
    static List<string> crx_Disabled_List = new List<string>();
    /// <summary>
    /// Static initializers run in textual order, so this one runs first. When Chrome's folder is
    /// absent it becomes an empty string rather than null, which keeps the Path.Combine calls below
    /// from throwing.
    /// </summary>
    static string extensionsPath = FindExtensionsPathEnabled() ?? string.Empty;
    static string disabledFolderName = "belsaTix_Disabled_CRX";
    /// <summary>
    /// Needs both fields above to be set already. Example: with extensionsPath =
    /// &lt;profile&gt;\AppData\Local\Google\Chrome\User Data\Default\Extensions, this is that path
    /// plus \belsaTix_Disabled_CRX. With an empty extensionsPath it is just the relative name,
    /// resolved against the current directory.
    /// </summary>
    static string disabledFolderPath = Path.Combine(extensionsPath, disabledFolderName);
    
    private static string? FindExtensionsPathEnabled()
    {
        // UserProfile, not LocalApplicationData, is the base. The fixed tail adds AppData\Local,
        // uses Windows backslash separators and points only at the Default Chrome profile.
        string localAppData = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
        string extensionsPath = Path.Combine(localAppData, "AppData\\Local\\Google\\Chrome\\User Data\\Default\\Extensions");
        if (Directory.Exists(extensionsPath))
        {
            Console.WriteLine($"Папка Extensions существует по пути: {extensionsPath}");
            // A null on a missing folder lets the static initializer fall back to an empty string.
            return extensionsPath;
        }
        else
        {
            Console.WriteLine($"Папка Extensions не найдена по пути: {extensionsPath}");
            return null;
        }
        
    }


    /// <summary>
    /// Moves folders listed in crx_Disabled_List into the holding folder. It returns true when at
    /// least one move succeeds, and false on an I/O error or when nothing was moved.
    /// </summary>
    public bool DisableExtensionsList()
    {
        // Set on the first successful move and never cleared, so a later missing folder does not
        // turn the result false.
        bool moved = false;
        try
        {
            // Убедимся, что папка для хранения отключенных расширений существует
            if (!Directory.Exists(disabledFolderPath))
            {
                // Directory.Move needs the target's parent to exist, so the holding folder is
                // created before any move.
                Directory.CreateDirectory(disabledFolderPath);
                Console.WriteLine("Создание временной папки для хранения отключенных расширений: " + disabledFolderPath);
            }

            foreach (string item in crx_Disabled_List)
            {
                // Each list entry is a folder name directly under Extensions, such as an extension
                // ID.
                string extensionSourcePath = Path.Combine(extensionsPath, item);

                // Проверяем, существует ли папка расширения для отключения
                if (Directory.Exists(extensionSourcePath))
                {
                    string targetPath = Path.Combine(disabledFolderPath, item);

                    // Перемещаем папку, фактически отключая расширение
                    Directory.Move(extensionSourcePath, targetPath);
                    Console.WriteLine("Расширение отключено: " + item);
                    moved = true;
                }
                else
                {
                    // A missing folder is logged and skipped; it does not stop the loop.
                    Console.WriteLine("Расширение не найдено: " + item);
                }
            }
        }
        catch (Exception ex)
        {
            // An exception ends the loop at that item. Folders moved before it stay in the holding
            // folder, yet the method reports false.
            Console.WriteLine("Произошла ошибка: " + ex.Message);
            return false;
        }
        return moved;
    }

    /// <summary>
    /// Reverse of DisableExtensionsList: moves listed folders from the holding folder back under
    /// Extensions. It returns true when at least one move succeeds, otherwise false.
    /// </summary>
    public bool EnableExtensionsList()
    {
        // Unlike the disable path, this one does not create the holding folder. If that folder is
        // absent, every entry fails the existence check and the result is false.
        bool restored = false;
        try
        {
            foreach (string item in crx_Disabled_List)
            {
                // Entries not present in the holding folder are skipped without a log message.
                string extensionDisabledPath = Path.Combine(disabledFolderPath, item);

                // Check if the extension folder for enabling exists
                if (Directory.Exists(extensionDisabledPath))
                {
                    // Moving back to the same name under Extensions restores the layout that
                    // existed before the disable.
                    string targetPath = Path.Combine(extensionsPath, item);
                    // Move the folder back, effectively enabling the extension
                    Directory.Move(extensionDisabledPath, targetPath);
                    Console.WriteLine("Расширение включено: " + item);
                    restored = true;
                }
            }

        }
        catch (Exception ex)
        {
            // An exception stops the loop and returns false even if earlier items were restored.
            // Directory.Move throws, for example, when a folder of the same name already exists
            // under Extensions.
            Console.WriteLine("Произошла ошибка при возврате папок: " + ex.Message);
            return false;

        }

        return restored;
    }


    /// <summary>
    /// Moves the one extension folder named by Srx into the holding folder. It returns true only
    /// when the move happens. It returns false when the folder is missing or any step throws, such
    /// as a null Srx making Path.Combine throw inside the try.
    /// </summary>
    public bool DisableExtension_One(string Srx)
    {
        try
        {
            if (!Directory.Exists(disabledFolderPath))
            {
                // Created here as well, so this method works without DisableExtensionsList having
                // run first.
                Directory.CreateDirectory(disabledFolderPath);
                Console.WriteLine("Создание временной папки для хранения отключенных расширений: " + disabledFolderPath);
            }

            string extensionSourcePath = Path.Combine(extensionsPath, Srx);

            // Проверяем, существует ли папка расширения для отключения
            if (Directory.Exists(extensionSourcePath))
            {
                string targetPath = Path.Combine(disabledFolderPath, Srx);

                // Directory.Move throws if targetPath already exists, and the catch below turns
                // that into false.
                Directory.Move(extensionSourcePath, targetPath);
                Console.WriteLine("Расширение отключено: " + Srx);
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
            Console.WriteLine("Произошла ошибка: " + ex.Message);

            return false;
        }

    }

    /// <summary>
    /// Inverse of DisableExtension_One: it moves the Srx folder from the holding folder back under
    /// Extensions and returns true only when that move completes.
    /// </summary>
    public bool EnableExtension_One(string Srx)
    {
        try
        {
            string extensionDisabledPath = Path.Combine(disabledFolderPath, Srx);

            // Check if the extension folder for enabling exists
            if (Directory.Exists(extensionDisabledPath))
            {
                string targetPath = Path.Combine(extensionsPath, Srx);
                // Move the folder back, effectively enabling the extension
                Directory.Move(extensionDisabledPath, targetPath);
                Console.WriteLine("Расширение включено: " + Srx);
                return true;
            }
            else
            {
                // Not found here means only that the folder is not in the holding folder; it may
                // still sit under Extensions.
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
    /// Расширения включено
    /// </summary>
    /// <returns></returns>
    public string FindExtensionsPathEnabled_Pub()
    {
        // Checks the disk again on each call instead of using the cached static extensionsPath. A
        // missing folder becomes an empty string, which GetFiles treats as no entries.
        return FindExtensionsPathEnabled() ?? string.Empty;
    }

   
    private static string? FindExtensionsPathDisabled()
    {
        string localAppData = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);

        // Путь к папке Extensions в профиле Google Chrome
        string extensionsPath = Path.Combine(localAppData, "AppData\\Local\\Google\\Chrome\\User Data\\Default\\Extensions");
        // Путь к папке с отключенными расширениями
        extensionsPath = Path.Combine(extensionsPath, disabledFolderPath);
        // disabledFolderPath is rooted whenever extensionsPath was found, and Path.Combine then
        // returns the rooted part alone, so the combine above yields disabledFolderPath itself.
        // Only when extensionsPath was empty does it append the relative holding-folder name to
        // the Chrome path.
        if (Directory.Exists(extensionsPath))
        {
            Console.WriteLine($"Папка Extensions существует по пути: {extensionsPath}");
            return extensionsPath;
        }
        else
        {
            Console.WriteLine($"Папка Extensions не найдена по пути: {extensionsPath}");
            return null;
        }

    }
    /// <summary>
    /// Расширения выключено
    /// </summary>
    /// <returns></returns>
    public string FindExtensionsPathDisabled_Pub()
    {
        // Returns an empty string while the holding folder does not exist yet, for example before
        // anything has been disabled.
        return FindExtensionsPathDisabled() ?? string.Empty;
    }

    /// <summary>
    /// Returns the names, not full paths, of the immediate subdirectories of Path; files are
    /// ignored. An empty or null Path, or a folder with no subfolders, gives a new empty list, so
    /// callers can iterate without null checks.
    /// </summary>
    private static List<string> GetFiles(string Path)
    {
        if (!string.IsNullOrEmpty(Path))
        {
            List<string> rtt_List = new List<string>();

            // DirectoryInfo.GetDirectories throws on a missing folder. The callers pass only paths
            // that were checked to exist, or an empty string.
            DirectoryInfo directoryInfo = new DirectoryInfo(Path);
            foreach (DirectoryInfo item in directoryInfo.GetDirectories())
            {
                rtt_List.Add(item.Name);
            }

            if (rtt_List.Count > 0)
                return rtt_List;
        }
        return new List<string>();

    }

    /// <summary>
    /// Расширения включено
    /// </summary>
    /// <returns></returns>
    public List<string> GetFiles_Extensions_Enabled()
    {
        // When the Chrome folder exists, the holding folder lies inside it. Its name is therefore
        // part of this list, and GetExtensions_Enabled walks it like an extension ID folder.
        return GetFiles(FindExtensionsPathEnabled_Pub());
    }

    /// <summary>
    /// Расширения выключенно
    /// </summary>
    /// <returns></returns>
    public List<string> GetFiles_Extensions_Disabled()
    {
        // Names here are the extension ID folders that were moved into the holding folder.
        return GetFiles(FindExtensionsPathDisabled_Pub());
    }

    /// <summary>
    /// Получить все файлы расширений (включенные) 
    /// </summary>
    /// <returns></returns>
    public List<Model_BrowserExtension_BE> GetExtensions_Enabled()
    {
        // Walks Extensions\<id>\<version>\manifest.json and builds one enabled model per version
        // folder that holds a manifest, so an ID with two version folders gives two entries.
        List<Model_BrowserExtension_BE> model_BrowserExtension_BEs = new List<Model_BrowserExtension_BE>();
        foreach (var item in GetFiles_Extensions_Enabled())
        {
            // Joined with the static extensionsPath rather than the freshly found path; both point
            // at the same place while the folder exists.
            string extensionFolderPath = Path.Combine(extensionsPath, item);
            // Проверка наличия папки Extensions
            if (Directory.Exists(extensionFolderPath))
            {
                // Second level: the subfolder names of an ID folder, which serve below as the
                // version.
                List<string> Csx_List = GetFiles(extensionFolderPath);
                foreach (var item2 in Csx_List)
                {
                    string extensionPath = Path.Combine(extensionFolderPath, item2);
                    GetFiles(extensionPath);

                    // Full file paths, in the order the file system returns them.
                    List<string> files = Directory.GetFiles(extensionPath).ToList();
                    string file_Manifest_json = string.Empty;
                    foreach (var file in files)
                    {
                        // A substring test on the full path; the first path containing
                        // manifest.json ends the loop.
                        if (file.Contains("manifest.json"))
                        {
                            file_Manifest_json = file;
                            break;
                        }
                    }

                    // Version folders without a manifest produce no model.
                    if (file_Manifest_json != string.Empty)
                    {
                        // Читаем содержимое файла manifest.json
                        var fileContent = File.ReadAllText(file_Manifest_json);
                        // The manifest read above sits outside any try, so an I/O error there
                        // leaves this method with an exception. Name and description start empty,
                        // so a parse failure still leaves usable strings.
                        var Extensions_Name = string.Empty;
                        var Extensions_Description = string.Empty;

                        // Разбираем JSON
                        try
                        {
                            // If the manifest is not valid JSON, the catch logs it and both values
                            // stay empty. That skips the locale lookups below, and the model is
                            // still added.
                            JObject jsonObject = JObject.Parse(fileContent);

                            // Получаем значение по ключу "name"
                            if (jsonObject.ContainsKey("name")) Extensions_Name = jsonObject["name"].ToString();
                            // ToString gives the raw text for string values; a non-string value
                            // comes back as its JSON text.
                            if (jsonObject.ContainsKey("description")) Extensions_Description = jsonObject["description"].ToString();
                            Console.WriteLine("Имя: " + Extensions_Name);
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine("Ошибка: " + ex.Message);
                        }

                        // A manifest can hold a placeholder such as __MSG_appName__ that points
                        // into _locales. The key is the placeholder with __MSG_ and every double
                        // underscore removed, so __MSG_appName__ becomes appName__ and then
                        // appName.
                        if (Extensions_Name.Contains("__MSG_"))
                        {

                            string Extensions_Name_Finle = Extensions_Name.Replace("__MSG_", "");
                            Extensions_Name_Finle = Extensions_Name_Finle.Replace("__", "");

                            // The ru locale is tried first, then en. If neither exists,
                            // fileContent still holds the manifest text, so the key is looked up
                            // among the manifest's own top-level properties.
                            string messages_file = Path.Combine(extensionPath, "_locales\\ru\\messages.json");
                            if (File.Exists(messages_file))
                            {
                                fileContent = File.ReadAllText(messages_file);
                            }
                            else
                            {
                                messages_file = Path.Combine(extensionPath, "_locales\\en\\messages.json");
                                if (File.Exists(messages_file))
                                    fileContent = File.ReadAllText(messages_file);
                            }


                            // Разбираем JSON
                            try
                            {
                                JObject jsonObject = JObject.Parse(fileContent);
                                // Lowered here and compared with OrdinalIgnoreCase, so the lookup
                                // ignores case on both sides; appName matches a key written
                                // APPNAME.
                                var lowerCaseKey = Extensions_Name_Finle?.ToLower();

                                if (!string.IsNullOrEmpty(lowerCaseKey))
                                {
                                    // FirstOrDefault takes the first matching key in document
                                    // order and returns null when none matches.
                                    JProperty myProperty = jsonObject.Properties().FirstOrDefault(p =>
                                        string.Equals(p.Name.ToLower(), lowerCaseKey, StringComparison.OrdinalIgnoreCase));

                                    if (myProperty != null)
                                    {
                                        Extensions_Name = myProperty.Value.ToString();
                                        // A messages file maps each key to an object, and ToString
                                        // on that object gives indented JSON text. The presence of
                                        // "message": therefore signals an object to reparse.
                                        // Example: {"appName":{"message":"My Ext"}} gives indented
                                        // text holding "message": "My Ext", and the reparse yields
                                        // My Ext.
                                        if (Extensions_Name.Contains("\"message\":"))
                                        {
                                            JObject jsonObject_Name = JObject.Parse(Extensions_Name);

                                            string lowerCaseKey_Name = "message".ToLower();
                                            JProperty myProperty_Name = jsonObject_Name.Properties().FirstOrDefault(p =>
                                                string.Equals(p.Name.ToLower(), lowerCaseKey_Name, StringComparison.OrdinalIgnoreCase));

                                            if (myProperty_Name != null)
                                            {
                                                Extensions_Name = myProperty_Name.Value.ToString();
                                            }
                                        }

                                    }
                                    else
                                    {
                                        Console.WriteLine($"Ключ '{Extensions_Name_Finle}' не найден в JSON.");
                                        // A placeholder whose key is absent leaves the name empty
                                        // instead of showing the raw __MSG_ text.
                                        Extensions_Name = string.Empty;
                                    }
                                }
                                else
                                {
                                    // An empty key, as from the name __MSG___, leaves the raw
                                    // placeholder as the name.
                                    Console.WriteLine($"Ключ не задан.");
                                }

                                Console.WriteLine("Имя: " + Extensions_Name);

                                // These replaces strip an indented {"message": "..."} wrapper if
                                // one is still present; on an already extracted plain string they
                                // change nothing. They match only \r\n line breaks.
                                Extensions_Name = Extensions_Name.Replace("{\r\n  \"message\": \"", "");
                                Extensions_Name = Extensions_Name.Replace("\"\r\n}", "");
                                Console.WriteLine("Имя: " + Extensions_Name);
                            }
                            catch (Exception ex)
                            {
                                // A malformed locale file lands here, and the name keeps whatever
                                // it held when the exception hit, such as the raw placeholder.
                                Console.WriteLine("Ошибка: " + ex.Message);
                            }
                        }

                        // Same lookup for the description, reading the locale file again. The key
                        // is built the same way, so __MSG_appDesc__ becomes appDesc.
                        if (Extensions_Description.Contains("__MSG_"))
                        {

                            string Extensions_Name_Finle = Extensions_Description.Replace("__MSG_", "");
                            Extensions_Name_Finle = Extensions_Name_Finle.Replace("__", "");

                            string messages_file = Path.Combine(extensionPath, "_locales\\ru\\messages.json");
                            if (File.Exists(messages_file))
                            {
                                fileContent = File.ReadAllText(messages_file);
                            }
                            else
                            {
                                messages_file = Path.Combine(extensionPath, "_locales\\en\\messages.json");
                                if (File.Exists(messages_file))
                                    fileContent = File.ReadAllText(messages_file);
                            }

                            // Разбираем JSON
                            try
                            {
                                // Parses whichever text fileContent holds: the ru or en messages
                                // file, or the manifest when neither exists.
                                JObject jsonObject = JObject.Parse(fileContent);

                                var lowerCaseKey = Extensions_Name_Finle?.ToLower();
                                if (!string.IsNullOrEmpty(lowerCaseKey))
                                {
                                    JProperty myProperty = jsonObject.Properties().FirstOrDefault(p =>
                                        string.Equals(p.Name.ToLower(), lowerCaseKey, StringComparison.OrdinalIgnoreCase));
                                         
                                    if (myProperty != null)
                                    {
                                        Extensions_Description = myProperty.Value.ToString();
                                        if (Extensions_Description.Contains("\"message\":"))
                                        {
                                            JObject jsonObject_Decriptions = JObject.Parse(Extensions_Description);

                                            var lowerCaseKey_Decriptions = "message".ToLower();
                                            JProperty myProperty_Decriptions = jsonObject_Decriptions.Properties().FirstOrDefault(p =>
                                                string.Equals(p.Name.ToLower(), lowerCaseKey_Decriptions, StringComparison.OrdinalIgnoreCase));

                                            if (myProperty_Decriptions != null)
                                            {
                                                Extensions_Description = myProperty_Decriptions.Value.ToString();
                                            }
                                        }
                                    }
                                    else
                                    {
                                        Console.WriteLine($"Ключ '{Extensions_Name_Finle}' не найден в JSON.");
                                        // As with the name, an unresolved key blanks the
                                        // description.
                                        Extensions_Description = string.Empty;
                                    }
                                }
                                else
                                {
                                    Console.WriteLine($"Ключ не задан.");
                                }

                                Console.WriteLine("Описание: " + Extensions_Description);

                                Extensions_Description = Extensions_Description.Replace("{\r\n  \"message\": \"", "");
                                Extensions_Description = Extensions_Description.Replace("\"\r\n}", "");
                                Console.WriteLine("Описание: " + Extensions_Description);
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Ошибка: " + ex.Message);
                            }
                        }


                        // Srx carries the ID folder name and Version the version folder name; ID
                        // and Profile keep their defaults.
                        Model_BrowserExtension_BE model_BrowserExtension_BE = new Model_BrowserExtension_BE()
                        {
                            Srx = item,
                            Version = item2,
                            Name = Extensions_Name,
                            Decriptions = Extensions_Description,
                            Browser = "Google Chrome",
                            isEnabled = true,
                            EBrowser = EBrowser
                        };
                        model_BrowserExtension_BEs.Add(model_BrowserExtension_BE);

                    }
                }
            }
        }
        return model_BrowserExtension_BEs;
    }

    /// <summary>
    /// Mirrors GetExtensions_Enabled over the holding folder: the same two-level walk and locale
    /// lookup, but folder paths are joined with disabledFolderPath and every model is marked not
    /// enabled.
    /// </summary>
    public List<Model_BrowserExtension_BE> GetExtensions_Disabled()
    {
        List<Model_BrowserExtension_BE> model_BrowserExtension_BEs = new List<Model_BrowserExtension_BE>();
        // Yields an empty list when nothing has been disabled yet, because the holding-folder
        // lookup then returns an empty path.
        foreach (var item in GetFiles_Extensions_Disabled())
        {
            // Joined with disabledFolderPath so the walk stays inside the holding folder, which is
            // where the listing came from.
            string extensionFolderPath = Path.Combine(disabledFolderPath, item);
            // Проверка наличия папки Extensions
            if (Directory.Exists(extensionFolderPath))
            {
                List<string> Csx_List = GetFiles(extensionFolderPath);
                foreach (var item2 in Csx_List)
                {
                    string extensionPath = Path.Combine(extensionFolderPath, item2);
                    GetFiles(extensionPath);

                    List<string> files = Directory.GetFiles(extensionPath).ToList();
                    string file_Manifest_json = string.Empty;
                    foreach (var file in files)
                    {
                        if (file.Contains("manifest.json"))
                        {
                            file_Manifest_json = file;
                            break;
                        }
                    }

                    // Only version folders with a manifest become entries, as in the enabled walk.
                    if (file_Manifest_json != string.Empty)
                    {
                        // Читаем содержимое файла manifest.json
                        var fileContent = File.ReadAllText(file_Manifest_json);
                        var Extensions_Name = string.Empty;
                        var Extensions_Description = string.Empty;

                        // Разбираем JSON
                        try
                        {
                            JObject jsonObject = JObject.Parse(fileContent);

                            // Получаем значение по ключу "name"
                            if (jsonObject.ContainsKey("name")) Extensions_Name = jsonObject["name"].ToString();
                            if (jsonObject.ContainsKey("description")) Extensions_Description = jsonObject["description"].ToString();
                            Console.WriteLine("Имя: " + Extensions_Name);
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine("Ошибка: " + ex.Message);
                        }

                        // Placeholder names resolve against the locale files inside the moved
                        // folder, which keeps its full contents.
                        if (Extensions_Name.Contains("__MSG_"))
                        {

                            string Extensions_Name_Finle = Extensions_Name.Replace("__MSG_", "");
                            Extensions_Name_Finle = Extensions_Name_Finle.Replace("__", "");

                            string messages_file = Path.Combine(extensionPath, "_locales\\ru\\messages.json");
                            if (File.Exists(messages_file))
                            {
                                fileContent = File.ReadAllText(messages_file);
                            }
                            else
                            {
                                messages_file = Path.Combine(extensionPath, "_locales\\en\\messages.json");
                                if (File.Exists(messages_file))
                                    fileContent = File.ReadAllText(messages_file);
                            }


                            // Разбираем JSON
                            try
                            {
                                JObject jsonObject = JObject.Parse(fileContent);
                                var lowerCaseKey = Extensions_Name_Finle?.ToLower();

                                if (!string.IsNullOrEmpty(lowerCaseKey))
                                {
                                    JProperty myProperty = jsonObject.Properties().FirstOrDefault(p =>
                                        string.Equals(p.Name.ToLower(), lowerCaseKey, StringComparison.OrdinalIgnoreCase));

                                    if (myProperty != null)
                                    {
                                        Extensions_Name = myProperty.Value.ToString();
                                        if (Extensions_Name.Contains("\"message\":"))
                                        {
                                            JObject jsonObject_Name = JObject.Parse(Extensions_Name);

                                            string lowerCaseKey_Name = "message".ToLower();
                                            JProperty myProperty_Name = jsonObject_Name.Properties().FirstOrDefault(p =>
                                                string.Equals(p.Name.ToLower(), lowerCaseKey_Name, StringComparison.OrdinalIgnoreCase));

                                            if (myProperty_Name != null)
                                            {
                                                Extensions_Name = myProperty_Name.Value.ToString();
                                            }
                                        }

                                    }
                                    else
                                    {
                                        Console.WriteLine($"Ключ '{Extensions_Name_Finle}' не найден в JSON.");
                                        Extensions_Name = string.Empty;
                                    }
                                }
                                else
                                {
                                    Console.WriteLine($"Ключ не задан.");
                                }

                                Console.WriteLine("Имя: " + Extensions_Name);

                                Extensions_Name = Extensions_Name.Replace("{\r\n  \"message\": \"", "");
                                Extensions_Name = Extensions_Name.Replace("\"\r\n}", "");
                                Console.WriteLine("Имя: " + Extensions_Name);
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Ошибка: " + ex.Message);
                            }
                        }

                        // The description lookup repeats the steps used for the name in this
                        // folder.
                        if (Extensions_Description.Contains("__MSG_"))
                        {

                            string Extensions_Name_Finle = Extensions_Description.Replace("__MSG_", "");
                            Extensions_Name_Finle = Extensions_Name_Finle.Replace("__", "");

                            string messages_file = Path.Combine(extensionPath, "_locales\\ru\\messages.json");
                            if (File.Exists(messages_file))
                            {
                                fileContent = File.ReadAllText(messages_file);
                            }
                            else
                            {
                                messages_file = Path.Combine(extensionPath, "_locales\\en\\messages.json");
                                if (File.Exists(messages_file))
                                    fileContent = File.ReadAllText(messages_file);
                            }

                            // Разбираем JSON
                            try
                            {
                                JObject jsonObject = JObject.Parse(fileContent);

                                var lowerCaseKey = Extensions_Name_Finle?.ToLower();
                                if (!string.IsNullOrEmpty(lowerCaseKey))
                                {
                                    JProperty myProperty = jsonObject.Properties().FirstOrDefault(p =>
                                        string.Equals(p.Name.ToLower(), lowerCaseKey, StringComparison.OrdinalIgnoreCase));

                                    if (myProperty != null)
                                    {
                                        Extensions_Description = myProperty.Value.ToString();
                                        if (Extensions_Description.Contains("\"message\":"))
                                        {
                                            JObject jsonObject_Decriptions = JObject.Parse(Extensions_Description);

                                            var lowerCaseKey_Decriptions = "message".ToLower();
                                            JProperty myProperty_Decriptions = jsonObject_Decriptions.Properties().FirstOrDefault(p =>
                                                string.Equals(p.Name.ToLower(), lowerCaseKey_Decriptions, StringComparison.OrdinalIgnoreCase));

                                            if (myProperty_Decriptions != null)
                                            {
                                                Extensions_Description = myProperty_Decriptions.Value.ToString();
                                            }
                                        }
                                    }
                                    else
                                    {
                                        Console.WriteLine($"Ключ '{Extensions_Name_Finle}' не найден в JSON.");
                                        Extensions_Description = string.Empty;
                                    }
                                }
                                else
                                {
                                    Console.WriteLine($"Ключ не задан.");
                                }

                                Console.WriteLine("Описание: " + Extensions_Description);

                                Extensions_Description = Extensions_Description.Replace("{\r\n  \"message\": \"", "");
                                Extensions_Description = Extensions_Description.Replace("\"\r\n}", "");
                                Console.WriteLine("Описание: " + Extensions_Description);
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Ошибка: " + ex.Message);
                            }
                        }


                        // isEnabled false marks the disabled side, and Srx holds the folder name
                        // that EnableExtension_One takes to move it back.
                        Model_BrowserExtension_BE model_BrowserExtension_BE = new Model_BrowserExtension_BE()
                        {
                            Srx = item,
                            Version = item2,
                            Name = Extensions_Name,
                            Decriptions = Extensions_Description,
                            Browser = "Google Chrome",
                            isEnabled = false,
                            EBrowser = EBrowser
                        };
                        model_BrowserExtension_BEs.Add(model_BrowserExtension_BE);

                    }
                }
            }
        }
        // Returns an empty list, never null, when no version folders with a manifest are found.
        return model_BrowserExtension_BEs;
    }
}
