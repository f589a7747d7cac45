using System.Runtime.Versioning;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;

namespace DnsManager.Configurators;

[SupportedOSPlatform("windows")]
// Конфигуратор для Chrome
public class ChromeConfigurator : IConfigurator
{
	private readonly ILogger<ChromeConfigurator> _log;

	public ChromeConfigurator()
	{
		_log = LoggerFactoryCreator.CreateLogger<ChromeConfigurator>();
	}

	// Перегрузка метода отключения DoH
	public bool DisableDnsOverHttps()
	{
		try
		{
			// Доступ к ветке реестра Chrome
			// Если нет директории политик Chrome, то она будет создана
			using (var regKey = Registry.CurrentUser.CreateSubKey(Consts.ChromePolicyPath))
			{
				// Turns a null key into an exception so the catch block logs it and returns false
				// like any other failure.
				if (regKey == null)
				{
				    throw new InvalidOperationException();
				}

				// Устанавливаем значение "off" - выключить DoH
				regKey.SetValue(
					Consts.ChromePolicyDnsOverHttpsSetting,
					Consts.ChromePolicyDnsOverHttpsValueOff,
					RegistryValueKind.String);

				// Leaving the using block closes the key, which flushes the written value.
				return true;
			}
		}
		catch (Exception ex)
		{
			// Any registry failure, such as access denied, is reduced to a warning and a false
			// result.
			_log.LogWarning("{}", ex.Message);
			return false;
		}
	}

	// Перегрузка метода включения DoH
	public bool EnableDnsOverHttps()
	{
		try
		{
			// Доступ к ветке реестра
			using (var regKey = Registry.CurrentUser.OpenSubKey(
				Consts.ChromePolicyPath,
				true)) // writable = true
			{
				// По правилам отключения, удаляем параметр, разрешаем DoH
				if (regKey?.GetValue(Consts.ChromePolicyDnsOverHttpsSetting) != null)
					regKey.DeleteValue(Consts.ChromePolicyDnsOverHttpsSetting, false);

				// True means no Chrome DoH policy value remains, whether or not one was present
				// before.
				return true;
			}
			// Если значение параметра не указано, то разрешить DoH
		}
		catch (Exception ex)
		{
			_log.LogWarning("{}", ex.Message);
			return false;
		}
	}
}
