using System.Runtime.Versioning;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;

namespace DnsManager.Configurators;

[SupportedOSPlatform("windows")]
// Конфигуратор для Edge
public class EdgeConfigurator : IConfigurator
{
	private readonly ILogger<EdgeConfigurator> _log;

	public EdgeConfigurator()
	{
		_log = LoggerFactoryCreator.CreateLogger<EdgeConfigurator>();
	}

	// Перегрузка метода отключения DoH
	public bool DisableDnsOverHttps()
	{
		try
		{
			// Доступ к ветке реестра
			using (var regKey = Registry.CurrentUser.CreateSubKey(Consts.EdgePolicyPath))
			{
				// Если нет директории политик Edge, то она будет создана
				if (regKey != null)
					regKey.SetValue(Consts.EdgePolicyDnsOverHttpsSetting, 0, RegistryValueKind.DWord);
				else
				{
				    throw new InvalidOperationException();
				}

				// Устанавливаем значение "0" - отключить
				
				return true;
			}
		}
		catch (Exception ex)
		{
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
				Consts.EdgePolicyPath,
				true)) // writable = true
			{
				// Удаляем параметр, разрешаем DoH
				if (regKey?.GetValue(Consts.EdgePolicyDnsOverHttpsSetting) != null)
					regKey.DeleteValue(Consts.EdgePolicyDnsOverHttpsSetting, false);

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
