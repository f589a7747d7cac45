using Microsoft.Extensions.Logging;

namespace DnsManager.Configurators;

// Конфигуратор для Firefox
public class FirefoxConfigurator : IConfigurator
{
	private readonly ILogger<FirefoxConfigurator> _log;
	/// <summary>
	/// Each entry must contain a quoted preference name, because ChangeSettingsInUserJs matches
	/// lines by the text between the first two quotes.
	/// </summary>
	private readonly string[] FirefoxDisableDoHUserJsStrings;
	private readonly string[] FirefoxEnableDoHUserJsStrings;

	// Переменная для списка с установленными пользовательскими параметрами в файле user.js для Firefox
	private List<string> _settingsInFileUserJs;
	// Переменная для списка параметров для удаления из файла user.js для Firefox
	private List<string> _settingsForRemove;

	// Перегрузка конструктора
	public FirefoxConfigurator()
	{
		// Массив со строками для отключения DoH
		FirefoxDisableDoHUserJsStrings = [
			Consts.FirefoxDohRolloutModeSettingLine,
			Consts.FirefoxDohRolloutSelfEnabled,
			Consts.FirefoxDohRolloutUri,
			Consts.FirefoxNetworkTrrCustomUri,
			Consts.FirefoxNetworkTrrUri,
			Consts.FirefoxNetworkTrrBootstrapAddress,
			Consts.FirefoxNetworkTrrMode,
		];
		
		// Массив со строками для включения DoH
		FirefoxEnableDoHUserJsStrings = [
			Consts.FirefoxDohRolloutModeSettingLineOn,
			Consts.FirefoxDohRolloutSelfEnabledOn,
			Consts.FirefoxNetworkTrrUriOn,
			Consts.FirefoxNetworkTrrModeOn
		];
		
		// These lists are fields, so they persist between calls on the same instance; the removal
		// list is never cleared.
		_settingsInFileUserJs = new List<string>();
		_settingsForRemove = new List<string>();
		
		_log = LoggerFactoryCreator.CreateLogger<FirefoxConfigurator>();
	}

	// Перегрузка метода отключения DoH
	public bool DisableDnsOverHttps()
	{
		// Путь к директории профилей Firefox
		var firefoxProfilesPath = Path.Combine(
			Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
			Consts.FirefoxUserDefaultProfilePath);

		// Without the Profiles folder Firefox was never run for this user, so there is no profile
		// to edit.
		if (!Directory.Exists(firefoxProfilesPath))
		{
			_log.LogWarning("{}",
				$"{nameof(Errors.Err101)}: {Errors.Err101_Str}");
			return false;
		}

		try
		{
			// Путь к профилю по умолчанию ("default-release") для Firefox
			var userDefaultProfileFullPath = Directory
				.GetDirectories(firefoxProfilesPath, Consts.SearchPatternFirefoxDefaultProfile)
				.Where(d => d.Contains(Consts.DefaultRelease))
				.OrderByDescending(d => Directory.GetLastWriteTime(d))
				.FirstOrDefault();

			if (string.IsNullOrEmpty(userDefaultProfileFullPath))
			{
				_log.LogWarning("{}",
					$"{nameof(Errors.Err110)}: {Errors.Err110_Str}");
				return false;
			}

			// Guards against the folder being removed between the listing and this check.
			if (!Directory.Exists(userDefaultProfileFullPath))
			{
				_log.LogWarning("{}",
					$"{nameof(Errors.Err110)}: {Errors.Err110_Str}");
				return false;
			}

			// Путь к файлу user.js для Firefox
			var fileUserJs = Path.Combine(
				userDefaultProfileFullPath,
				Consts.UserJs);

			// Если файл существует, то читаем его построчно и перезаписываем
			ChangeSettingsInUserJs(fileUserJs, FirefoxDisableDoHUserJsStrings);
		}
		catch (Exception e)
		{
			_log.LogWarning("{}", e.Message);
			return false;
		}

		return true;
	}
    // Перегрузка метода включения DoH
	public bool EnableDnsOverHttps()
	{
		// Путь к директории профилей Firefox
		var firefoxProfilesPath = Path.Combine(
			Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
			Consts.FirefoxUserDefaultProfilePath);

		if (!Directory.Exists(firefoxProfilesPath))
		{
			_log.LogWarning("{}",
				$"{nameof(Errors.Err101)}: {Errors.Err101_Str}");
			return false;
		}

		try
		{
			// Путь к профилю по умолчанию ("default-release") для Firefox
			var userDefaultProfileFullPath = Directory
				.GetDirectories(firefoxProfilesPath, Consts.SearchPatternFirefoxDefaultProfile)
				.Where(d => d.Contains(Consts.DefaultRelease))
				.OrderByDescending(d => Directory.GetLastWriteTime(d))
				.FirstOrDefault();

			if (string.IsNullOrEmpty(userDefaultProfileFullPath))
			{
				_log.LogWarning("{}",
					$"{nameof(Errors.Err110)}: {Errors.Err110_Str}");
				return false;
			}

			if (!Directory.Exists(userDefaultProfileFullPath))
			{
				_log.LogWarning("{}",
					$"{nameof(Errors.Err110)}: {Errors.Err110_Str}");
				return false;
			}

			// Путь к файлу user.js для Firefox
			var fileUserJs = Path.Combine(
				userDefaultProfileFullPath,
				Consts.UserJs);

			// Если файл существует, то читаем его построчно и перезаписываем
			ChangeSettingsInUserJs(fileUserJs, FirefoxEnableDoHUserJsStrings);
		}
		catch (Exception e)
		{
			_log.LogWarning("{}", e.Message);
        	return false;
		}

		return true;
	}
	
	// Метод для внесения изменений в файл user.js для Firefox
	private void ChangeSettingsInUserJs(string path, string[] newSettings)
	{
		if (File.Exists(path))
		{
			// Читаем файл user.js для Firefox и перезаписываем
			_settingsInFileUserJs = File.ReadAllLines(path).ToList();

			// Получим параметры для удаления из файла user.js для Firefox
			foreach (var setting in _settingsInFileUserJs)
			{
				// Если параметр присутствует в нашей строке, то записываем его
				if (setting.Contains('"') && newSettings.Any(x => x.Split('"')[1] == setting.Split('"')[1]))
					_settingsForRemove.Add(setting);
			}

			// Удалим параметры для удаления из файла user.js для Firefox
			foreach (var removedSetting in _settingsForRemove)
			{
				// List.Remove drops only the first equal line, but each duplicate line was added
				// to the removal list separately, so all copies go.
				if (!string.IsNullOrEmpty(removedSetting))
					_settingsInFileUserJs.Remove(removedSetting);
			}

			// Добавим в файл user.js для Firefox новые параметры в конец списка
			_settingsInFileUserJs.AddRange(newSettings);

			// Перезапись файла user.js для Firefox
			File.WriteAllLines(path, _settingsInFileUserJs);
		}
		// Если файл не существует, то перезапишем строки с параметрами
		else
		{
			// A missing user.js is created holding only the new preference lines.
			File.WriteAllLines(path, newSettings);
		}
	}
}
