/*
 * Hides and restores extensions of the default Edge profile by moving their folders between the
 * profile's Extensions folder and a subfolder inside it. It also lists installed extensions as
 * models built from their manifests. The folder paths sit in static fields set once, when the
 * class is first used, so every instance shares the same Extensions folder, disabled folder and
 * name list. Disabling moves <Extensions>\<id> to <Extensions>\<disabled folder>\<id>, and
 * enabling moves it back. The listing methods walk <id>\<version> folders under either location,
 * read manifest.json, and resolve __MSG_ placeholders through the ru or en messages.json.
 */
using BrowserExtensions.Models;
using BrowserExtensions.Models.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ExtensionsControl.Helpers
{
  public class Helper_BrowserEdge_Extentions
  {

    public Helper_BrowserEdge_Extentions() { }

    /// <summary>
    /// Tag copied into every model built by the two listing methods; nothing in the class changes
    /// it.
    /// </summary>
    private EBrowsers EBrowser = EBrowsers.Edge;
    /// <summary>
    /// Folder names that the two list methods act on. Being static, it is shared by every instance.
    /// Those methods enumerate it directly, so changing the list while one of them runs makes the
    /// foreach throw, which their catch turns into false.
    /// </summary>
    private static List<string> crx_Disabled_List = new List<string>();
    // Укажите путь к папке, где хранятся расширения Edge
    private static string extensionsPath = FindExtensionsPathEnabled() ?? string.Empty;
    //Папка для отключенных расширений
    private static string disabledFolderName = "belsaTix_Disabled_CRX";
    /// <summary>
    /// Static fields initialize in textual order, so extensionsPath is already set here and the
    /// disabled folder sits inside the Extensions folder itself. When the Extensions folder was not
    /// found, extensionsPath is empty and Path.Combine yields just the bare folder name, which is a
    /// path relative to the process's current directory.
    /// </summary>
    private static string disabledFolderPath = Path.Combine(extensionsPath, disabledFolderName);


    // Функция для поиска папки
    static string FindExtensionsPathEnabled()
    {
      // Получаем путь к профилю пользователя
      string userProfile = Environment.GetFolderPath(
            Environment.SpecialFolder.UserProfile);

      // Создаем полный путь к папке Extensions
      string extensionsPath = Path.Combine(userProfile, "AppData\\Local\\Microsoft\\Edge\\User Data\\Default\\Extensions");

      // Проверяем, существует ли папка
      if (Directory.Exists(extensionsPath))
      {
        // The lookup runs at static initialization and again on every
        // FindExtensionsPathEnabled_Pub call, so this message can print many times.
        Console.WriteLine($"Папка Extensions существует по пути: {extensionsPath}");
        return extensionsPath;
      }
      else
      {
        Console.WriteLine($"Папка Extensions не найдена по пути: {extensionsPath}");
        // Callers turn this null into an empty string.
        return null;
      }

    }

    /// <summary>
    /// Функция для отключения расширения в Microsoft Edge
    /// </summary>
    public bool DisableExtensionsList()
    {
      // Stays false when no listed folder exists, so an empty list also gives false.
      bool moved = false;
      // Any exception abandons the remaining entries and returns false, even if earlier folders
      // were already moved; those moves are not undone.
      try
      {
        // Создаем папку для отключенных расширений, если её нет
        if (!Directory.Exists(disabledFolderPath))
        {
          // Directory.Move does not create a missing parent folder for its destination, so this
          // folder must exist before the first move.
          Directory.CreateDirectory(disabledFolderPath);
          Console.WriteLine($"Создание временной папки для хранения отключенных расширений: {disabledFolderPath}");
        }

        // Every entry in the list is processed; the result is true when at least one was moved.
        foreach (string Srx in crx_Disabled_List)
        {

          // Проходим по каждой папке расширений
          var extensionFolder = Path.Combine(extensionsPath, Srx);
          // A name with no folder in Extensions is logged and skipped, rather than failing the
          // whole batch.
          if (Directory.Exists(extensionFolder))
          {
            // Перемещаем папку в папку для отключенных расширений
            var destinationFolder = Path.Combine(disabledFolderPath, Srx);
            // Directory.Move throws when the destination already exists, for example when the
            // disabled folder already holds this id; that ends in the catch below.
            Directory.Move(extensionFolder, destinationFolder);

            Console.WriteLine($"Расширение отключено: {Srx}");
            moved = true;
          }
          else
          {
            Console.WriteLine($"Расширение не найдено: {Srx}");
          }

        }
      }
      catch (Exception ex)
      {
        Console.WriteLine($"Произошла ошибка: {ex.Message}");
        return false;
      }
      return moved;
    }

    /// <summary>
    /// Функция для возврата расширений в папку Extensions
    /// </summary>
    public bool EnableExtensionsList()
    {
      // True only when at least one folder was moved back.
      bool restored = false;
      try
      {
        // Возвращаем расширения из папки для отключенных расширений обратно в папку Extensions
        foreach (string Srx in crx_Disabled_List)
        {
          var extensionFolder = Path.Combine(disabledFolderPath, Srx);
          // Names missing from the disabled folder are skipped without a log line, unlike in
          // DisableExtensionsList.
          if (Directory.Exists(extensionFolder))
          {
            var destinationFolder = Path.Combine(extensionsPath, Srx);
            // No folder is created here: the destination's parent is the Extensions folder, and if
            // it were missing the move would throw and the method would return false.
            Directory.Move(extensionFolder, destinationFolder);
            Console.WriteLine($"Расширение включено: {Srx}");
            restored = true;
          }
        }
      }
      catch (Exception ex)
      {
        Console.WriteLine($"Произошла ошибка при возврате папок: {ex.Message}");
        return false;
      }
      return restored;
    }


    /// <summary>
    /// Функция для отключения расширения в Microsoft Edge
    /// </summary>
    public bool DisableExtension_One(string Srx)
    {
      // Reports on this one folder: true after a move, false when the folder is absent or any step
      // throws. A null Srx makes Path.Combine throw, which the catch turns into false.
      try
      {
        // Создаем папку для отключенных расширений, если её нет
        if (!Directory.Exists(disabledFolderPath))
        {
          Directory.CreateDirectory(disabledFolderPath);
          Console.WriteLine($"Создание временной папки для хранения отключенных расширений: {disabledFolderPath}");
        }

        string extensionFolder = Path.Combine(extensionsPath, Srx);
        if (Directory.Exists(extensionFolder))
        {
          // Перемещаем папку в папку для отключенных расширений
          string destinationFolder = Path.Combine(disabledFolderPath, Srx);
          // Throws when the disabled folder already holds a folder of this name, and the catch
          // turns that into false.
          Directory.Move(extensionFolder, destinationFolder);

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
    /// Функция для возврата расширений в папку Extensions
    /// </summary>
    public bool EnableExtension_One(string Srx)
    {
      // Reverse of DisableExtension_One. It creates no folder and reports only whether this one
      // folder was moved back.
      try
      {
        // Возвращаем расширения из папки для отключенных расширений обратно в папку Extensions
        string extensionFolder = Path.Combine(disabledFolderPath, Srx);
        if (Directory.Exists(extensionFolder))
        {
          string destinationFolder = Path.Combine(extensionsPath, Srx);
          // Throws if Extensions already holds a folder with this name, for example a reinstalled
          // copy; the result is then false.
          Directory.Move(extensionFolder, destinationFolder);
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

    public string FindExtensionsPathEnabled_Pub()
    {
      // Repeats the folder lookup on every call instead of reading the cached extensionsPath
      // field, so it reflects whether the folder exists now and logs each time; null becomes an
      // empty string.
      return FindExtensionsPathEnabled() ?? string.Empty; ;
    }



    // Функция для поиска папки
    static string FindExtensionsPathDisabled()
    {
      // Получаем путь к профилю пользователя
      string userProfile = Environment.GetFolderPath(
            Environment.SpecialFolder.UserProfile);

      // Создаем полный путь к папке Extensions
      string extensionsPath = Path.Combine(userProfile, "AppData\\Local\\Google\\Chrome\\User Data\\Default\\Extensions");


      // disabledFolderPath is rooted whenever the Edge Extensions folder was found, and
      // Path.Combine then drops the first part, so the result is disabledFolderPath itself. The
      // path built above survives as a prefix only when extensionsPath was empty and
      // disabledFolderPath is the bare folder name.
      extensionsPath = Path.Combine(extensionsPath, disabledFolderPath);
      // Проверяем, существует ли папка
      if (Directory.Exists(extensionsPath))
      {
        Console.WriteLine($"Папка Extensions существует по пути: {extensionsPath}");
        // So a path comes back only after a disable call has created the disabled folder.
        return extensionsPath;
      }
      else
      {
        Console.WriteLine($"Папка Extensions не найдена по пути: {extensionsPath}");
        return null;
      }

    }

    /// <summary>
    /// Отдает путь с выключенными расширениями
    /// </summary>
    public string FindExtensionsPathDisabled_Pub()
    {
      // An empty result makes GetFiles return an empty list, so no disabled extensions are
      // reported before the disabled folder exists.
      return FindExtensionsPathDisabled() ?? string.Empty; ;
    }





    /// <summary>
    /// Получение расширений
    /// </summary>
    static List<string> GetFiles(string Path)
    {
      // Returns the names of immediate subdirectories, not files and not full paths. A null or
      // empty path gives an empty list, but a non-empty path that does not exist makes
      // GetDirectories throw, and nothing here catches that.
      if (!string.IsNullOrEmpty(Path))
      {
        // Список для хранения информации об установленных расширениях
        var extensionsList = new List<string>();

        // Получаем информацию о папке
        DirectoryInfo dirInfo = new DirectoryInfo(Path);



        // Сканируем папку Extensions
        foreach (DirectoryInfo dir in dirInfo.GetDirectories())
        {
          // Only the last path segment is kept, such as an extension id or a version folder name;
          // callers recombine it with their own parent path.
          extensionsList.Add(dir.Name);
        }

        // Проверяем, найдены ли расширения
        if (extensionsList.Count > 0)
        {
          return extensionsList;
        }
        else
        {
          return new List<string>();
        }


      }
      else
      {
        return new List<string>();
      }

    }

    /// <summary>
    /// Получение Включенных расширений
    /// </summary>
    public List<string> GetFiles_Extensions_Enabled()
    {
      // Every subfolder of the Extensions folder is listed, and that includes the disabled folder,
      // because it lives inside Extensions.
      return GetFiles(FindExtensionsPathEnabled_Pub());
    }


    /// <summary>
    /// Получение Выключенных расширений
    /// </summary>
    public List<string> GetFiles_Extensions_Disabled()
    {
      // Subfolder names of the disabled folder; the list is empty until that folder exists.
      return GetFiles(FindExtensionsPathDisabled_Pub());
    }

    /// <summary>
    /// Расширения Включены
    /// </summary>
    public List<Model_BrowserExtension_BE> GetExtensions_Enabled()
    {
      // One model per version folder that holds a manifest. Nothing is cached, so each call
      // rescans the disk.
      var list = new List<Model_BrowserExtension_BE>();
      foreach (var file in GetFiles_Extensions_Enabled())
      {
        // Each name is combined with the cached extensionsPath field rather than the freshly
        // looked-up path used for the listing, and the Exists check drops any name that does not
        // resolve there.
        string secondPath = Path.Combine(extensionsPath, file);
        if (Directory.Exists(secondPath))
        {
          // Expected layout is <id>\<version>\manifest.json. Each version folder gives its own
          // model, so an id with two version folders appears twice.
          foreach (var srxVers in GetFiles(secondPath))
          {

            string triPath = Path.Combine(secondPath, srxVers);
            GetFiles(triPath);

            // Full paths of files directly in the version folder; subfolders such as _locales are
            // not searched for the manifest.
            var dirSrxs = Directory.GetFiles(triPath).ToList();

            string FileSrx_Manifest = string.Empty;
            foreach (var dir in dirSrxs)
            {
              // Substring test on the full path, so the first file whose path contains
              // manifest.json anywhere wins, in the order Directory.GetFiles returns them.
              if (dir.Contains("manifest.json"))
              {
                FileSrx_Manifest = dir;
                break;
              }
            }

            // Version folders without such a file give no model. File.ReadAllText runs outside any
            // try, so an unreadable manifest throws out of the whole listing.
            if (FileSrx_Manifest != string.Empty)
            {

              // Чтение содержимого файла
              string jsonContent = File.ReadAllText(FileSrx_Manifest);
              string Name = string.Empty;
              string Decriptions = string.Empty;

              // Парсинг JSON
              try
              {
                // A manifest that fails to parse is logged and leaves Name and Decriptions empty,
                // yet the model below is still added.
                JObject jsonData = JObject.Parse(jsonContent);
                // Доступ к значениям
                if (jsonData.ContainsKey("name"))
                {
                  // ToString on a string token gives its raw text; any other token type gives its
                  // JSON text.
                  Name = jsonData["name"].ToString();
                }

                if (jsonData.ContainsKey("description"))
                {
                  Decriptions = jsonData["description"].ToString();
                }




                Console.WriteLine($"Имя: {Name}");
              }
              catch (Exception ex)
              {
                Console.WriteLine($"Ошибка: {ex.Message}");
              }


              // Placeholders look like __MSG_appName__. Removing __MSG_ gives appName__, and
              // removing every __ gives appName. Pairs of underscores inside the key go too, so
              // __MSG_app__title__ becomes apptitle.
              if (Name.Contains("__MSG_"))
              {
                var name = Name.Replace("__MSG_", "");
                name = name.Replace("__", "");


                // The ru messages file comes first and en is the fallback; the backslash
                // separators are Windows paths. When neither file exists, jsonContent still holds
                // the manifest text, so the key is looked up among the manifest's own top-level
                // properties.
                string locale = Path.Combine(triPath, @"_locales\ru\messages.json");
                if (File.Exists(locale))
                {

                  jsonContent = File.ReadAllText(locale);

                }
                else
                {
                  locale = Path.Combine(triPath, @"_locales\en\messages.json");
                  if (File.Exists(locale))
                  {

                    jsonContent = File.ReadAllText(locale);

                  }
                }

                // Парсинг JSON
                try
                {
                  // If this parse throws, the catch below logs it and Name keeps the raw
                  // placeholder.
                  JObject jsonData = JObject.Parse(jsonContent);
                  // Доступ к значениям
                  string lowerCaseKey = name?.ToLower();

                  // An empty key, as from __MSG___, skips the lookup and leaves Name as the
                  // unresolved placeholder.
                  if (!string.IsNullOrEmpty(lowerCaseKey))
                  {
                    // Ищем свойство без учета регистра
                    var property = jsonData.Properties().FirstOrDefault(p =>
                  string.Equals(p.Name.ToLower(), lowerCaseKey, StringComparison.OrdinalIgnoreCase));

                    // The match above ignores case, so the key appname finds a property named
                    // appName, and the first match in file order is taken; null means the chosen
                    // file has no such key.
                    if (property != null)
                    {
                      // For an object entry, ToString gives indented JSON such as {\r\n
                      // "message": "Foo"\r\n}, which the check below detects.
                      Name = property.Value.ToString();

                      if (Name.Contains("\"message\":"))
                      {
                        // Parses that text again and takes its message value, Foo in the example;
                        // any other keys in the entry are ignored.
                        JObject sndjsonData = JObject.Parse(Name);
                        // Доступ к значениям
                        string sndlowerCaseKey_Name = "message";

                        if (!string.IsNullOrEmpty(sndlowerCaseKey_Name))
                        {
                          // Ищем свойство без учета регистра
                          var sndproperty = sndjsonData.Properties().FirstOrDefault(p =>
                        string.Equals(p.Name.ToLower(), sndlowerCaseKey_Name, StringComparison.OrdinalIgnoreCase));

                          if (sndproperty != null)
                          {
                            Name = sndproperty.Value.ToString();
                          }
                        }
                      }
                    }
                    else
                    {
                      Console.WriteLine($"Ключ '{name}' не найден в JSON.");
                      // A missing key clears Name instead of keeping the placeholder.
                      Name = string.Empty;
                    }
                  }
                  else
                  {
                    Console.WriteLine("Ключ не задан.");
                  }




                  Console.WriteLine($"Имя: {Name}");
                  // Strips the indented wrapper that ToString puts around an object holding only
                  // message, with \r\n line endings. Once the message has been extracted above,
                  // these patterns are absent unless the text itself contains them.
                  Name = Name.Replace("{\r\n  \"message\": \"", "");
                  Name = Name.Replace("\"\r\n}", "");
                  Console.WriteLine($"Имя: {Name}");

                }
                catch (Exception ex)
                {
                  Console.WriteLine($"Ошибка: {ex.Message}");
                }
              }

              // Same resolution as for Name, applied to the description. It reads the locale file
              // into jsonContent again, and if neither locale file exists, the lookup runs on
              // whatever jsonContent holds at this point.
              if (Decriptions.Contains("__MSG_"))
              {
                var description = Decriptions.Replace("__MSG_", "");
                description = description.Replace("__", "");


                string locale = Path.Combine(triPath, @"_locales\ru\messages.json");
                if (File.Exists(locale))
                {

                  jsonContent = File.ReadAllText(locale);

                }
                else
                {
                  locale = Path.Combine(triPath, @"_locales\en\messages.json");
                  if (File.Exists(locale))
                  {

                    jsonContent = File.ReadAllText(locale);

                  }
                }

                // Парсинг JSON
                try
                {
                  JObject jsonData = JObject.Parse(jsonContent);
                  // Доступ к значениям
                  string lowerCaseKey = description?.ToLower();

                  if (!string.IsNullOrEmpty(lowerCaseKey))
                  {
                    // Ищем свойство без учета регистра
                    var property = jsonData.Properties().FirstOrDefault(p =>
                  string.Equals(p.Name.ToLower(), lowerCaseKey, StringComparison.OrdinalIgnoreCase));

                    if (property != null)
                    {
                      Decriptions = property.Value.ToString();

                      if (Decriptions.Contains("\"message\":"))
                      {
                        JObject sndjsonData = JObject.Parse(Decriptions);
                        // Доступ к значениям
                        string sndlowerCaseKey_Decriptions = "message";

                        if (!string.IsNullOrEmpty(sndlowerCaseKey_Decriptions))
                        {
                          // Ищем свойство без учета регистра
                          var sndproperty = sndjsonData.Properties().FirstOrDefault(p =>
                        string.Equals(p.Name.ToLower(), sndlowerCaseKey_Decriptions, StringComparison.OrdinalIgnoreCase));

                          if (sndproperty != null)
                          {
                            Decriptions = sndproperty.Value.ToString();
                          }
                        }
                      }
                    }
                    else
                    {
                      Console.WriteLine($"Ключ '{description}' не найден в JSON.");
                      // A description key missing from the chosen file clears the description.
                      Decriptions = string.Empty;
                    }
                  }
                  else
                  {
                    Console.WriteLine("Ключ не задан.");
                  }




                  Console.WriteLine($"Описание: {Decriptions}");

                  // Same wrapper stripping as for Name, for a description value still in the
                  // indented message form.
                  Decriptions = Decriptions.Replace("{\r\n  \"message\": \"", "");
                  Decriptions = Decriptions.Replace("\"\r\n}", "");
                  Console.WriteLine($"Описание: {Name}");

                }
                catch (Exception ex)
                {
                  Console.WriteLine($"Ошибка: {ex.Message}");
                }
              }



              // Srx is the extension folder name and Version the version folder name. Name and
              // Decriptions may be empty, or may still hold an unresolved placeholder.
              var model = new Model_BrowserExtension_BE
              {
                Srx = file,
                Version = srxVers,
                Name = Name,
                Decriptions = Decriptions,
                Browser = "Microsoft Edge",
                isEnabled = true,
                EBrowser = EBrowser,
              };
              list.Add(model);
            }
          }

        }



      }

      return list;
    }

    /// <summary>
    /// Расширения Выключены
    /// </summary>
    public List<Model_BrowserExtension_BE> GetExtensions_Disabled()
    {
      // Same scan as GetExtensions_Enabled, run over the disabled folder instead of Extensions.
      var list = new List<Model_BrowserExtension_BE>();
      // The names come from FindExtensionsPathDisabled_Pub, which resolves to disabledFolderPath
      // once the disabled folder exists; before that, no models are returned.
      foreach (var file in GetFiles_Extensions_Disabled())
      {
        // Names resolve against disabledFolderPath, where the disable methods put <id> folders, so
        // the same <id>\<version>\manifest.json layout applies.
        string secondPath = Path.Combine(disabledFolderPath, file);
        if (Directory.Exists(secondPath))
        {
          foreach (var srxVers in GetFiles(secondPath))
          {

            string triPath = Path.Combine(secondPath, srxVers);
            GetFiles(triPath);

            var dirSrxs = Directory.GetFiles(triPath).ToList();

            string FileSrx_Manifest = string.Empty;
            foreach (var dir in dirSrxs)
            {
              if (dir.Contains("manifest.json"))
              {
                FileSrx_Manifest = dir;
                break;
              }
            }

            // A version folder without a manifest gives no model; read errors on the manifest
            // throw out of the listing.
            if (FileSrx_Manifest != string.Empty)
            {

              // Чтение содержимого файла
              string jsonContent = File.ReadAllText(FileSrx_Manifest);
              string Name = string.Empty;
              string Decriptions = string.Empty;
              // Парсинг JSON
              try
              {
                // A parse failure is logged and leaves both strings empty, and a model is still
                // added.
                JObject jsonData = JObject.Parse(jsonContent);
                // Доступ к значениям
                if (jsonData.ContainsKey("name"))
                {
                  Name = jsonData["name"].ToString();
                }

                if (jsonData.ContainsKey("description"))
                {
                  Decriptions = jsonData["description"].ToString();
                }





                Console.WriteLine($"Имя: {Name}");
              }
              catch (Exception ex)
              {
                Console.WriteLine($"Ошибка: {ex.Message}");
              }


              // Resolution is the same as in GetExtensions_Enabled: strip __MSG_ and every __,
              // then look the key up case-insensitively in the ru messages.json, else the en one,
              // else the text jsonContent still holds.
              if (Name.Contains("__MSG_"))
              {
                var name = Name.Replace("__MSG_", "");
                name = name.Replace("__", "");


                string locale = Path.Combine(triPath, @"_locales\ru\messages.json");
                if (File.Exists(locale))
                {

                  jsonContent = File.ReadAllText(locale);

                }
                else
                {
                  locale = Path.Combine(triPath, @"_locales\en\messages.json");
                  if (File.Exists(locale))
                  {

                    jsonContent = File.ReadAllText(locale);

                  }
                }

                // Парсинг JSON
                try
                {
                  JObject jsonData = JObject.Parse(jsonContent);
                  // Доступ к значениям
                  string lowerCaseKey = name?.ToLower();

                  if (!string.IsNullOrEmpty(lowerCaseKey))
                  {
                    // Ищем свойство без учета регистра
                    var property = jsonData.Properties().FirstOrDefault(p =>
                  string.Equals(p.Name.ToLower(), lowerCaseKey, StringComparison.OrdinalIgnoreCase));

                    if (property != null)
                    {
                      Name = property.Value.ToString();

                      if (Name.Contains("\"message\":"))
                      {
                        // Takes the message value out of an object entry, the same way as for
                        // enabled extensions.
                        JObject sndjsonData = JObject.Parse(Name);
                        // Доступ к значениям
                        string sndlowerCaseKey_Name = "message";

                        if (!string.IsNullOrEmpty(sndlowerCaseKey_Name))
                        {
                          // Ищем свойство без учета регистра
                          var sndproperty = sndjsonData.Properties().FirstOrDefault(p =>
                        string.Equals(p.Name.ToLower(), sndlowerCaseKey_Name, StringComparison.OrdinalIgnoreCase));

                          if (sndproperty != null)
                          {
                            Name = sndproperty.Value.ToString();
                          }
                        }
                      }
                    }
                    else
                    {
                      Console.WriteLine($"Ключ '{name}' не найден в JSON.");
                      // A missing key clears Name.
                      Name = string.Empty;
                    }
                  }
                  else
                  {
                    Console.WriteLine("Ключ не задан.");
                  }




                  Console.WriteLine($"Имя: {Name}");
                  // Strips the indented single-message wrapper, with \r\n line endings, if the
                  // value still has that shape.
                  Name = Name.Replace("{\r\n  \"message\": \"", "");
                  Name = Name.Replace("\"\r\n}", "");
                  Console.WriteLine($"Имя: {Name}");


                }
                catch (Exception ex)
                {
                  Console.WriteLine($"Ошибка: {ex.Message}");
                }
              }

              // The description goes through the same steps, reading the locale file into
              // jsonContent again.
              if (Decriptions.Contains("__MSG_"))
              {
                var description = Decriptions.Replace("__MSG_", "");
                description = description.Replace("__", "");


                string locale = Path.Combine(triPath, @"_locales\ru\messages.json");
                if (File.Exists(locale))
                {

                  jsonContent = File.ReadAllText(locale);

                }
                else
                {
                  locale = Path.Combine(triPath, @"_locales\en\messages.json");
                  if (File.Exists(locale))
                  {

                    jsonContent = File.ReadAllText(locale);

                  }
                }

                // Парсинг JSON
                try
                {
                  JObject jsonData = JObject.Parse(jsonContent);
                  // Доступ к значениям
                  string lowerCaseKey = description?.ToLower();

                  if (!string.IsNullOrEmpty(lowerCaseKey))
                  {
                    // Ищем свойство без учета регистра
                    var property = jsonData.Properties().FirstOrDefault(p =>
                  string.Equals(p.Name.ToLower(), lowerCaseKey, StringComparison.OrdinalIgnoreCase));

                    if (property != null)
                    {
                      Decriptions = property.Value.ToString();

                      if (Decriptions.Contains("\"message\":"))
                      {
                        // Takes the message value out of an object entry for the description.
                        JObject sndjsonData = JObject.Parse(Decriptions);
                        // Доступ к значениям
                        string sndlowerCaseKey_Decriptions = "message";

                        if (!string.IsNullOrEmpty(sndlowerCaseKey_Decriptions))
                        {
                          // Ищем свойство без учета регистра
                          var sndproperty = sndjsonData.Properties().FirstOrDefault(p =>
                        string.Equals(p.Name.ToLower(), sndlowerCaseKey_Decriptions, StringComparison.OrdinalIgnoreCase));

                          if (sndproperty != null)
                          {
                            Decriptions = sndproperty.Value.ToString();
                          }
                        }
                      }
                    }
                    else
                    {
                      Console.WriteLine($"Ключ '{description}' не найден в JSON.");
                      // A missing key clears the description.
                      Decriptions = string.Empty;
                    }
                  }
                  else
                  {
                    Console.WriteLine("Ключ не задан.");
                  }




                  Console.WriteLine($"Описание: {Decriptions}");

                  Decriptions = Decriptions.Replace("{\r\n  \"message\": \"", "");
                  Decriptions = Decriptions.Replace("\"\r\n}", "");
                  Console.WriteLine($"Описание: {Name}");
                }
                catch (Exception ex)
                {
                  Console.WriteLine($"Ошибка: {ex.Message}");
                }
              }




              // Same fields as in the enabled listing, except that isEnabled is false for models
              // read from the disabled folder.
              var model = new Model_BrowserExtension_BE
              {
                Srx = file,
                Version = srxVers,
                Name = Name,
                Decriptions = Decriptions,
                Browser = "Microsoft Edge",
                isEnabled = false,
                EBrowser = EBrowser,
              };

              list.Add(model);
            }
          }

        }

      }
      return list;
    }
  }
}
