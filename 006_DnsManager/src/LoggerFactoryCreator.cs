/*
 * Builds a typed logger that writes to the debug output and the console.
 */
using Microsoft.Extensions.Logging;

namespace DnsManager;

public static class LoggerFactoryCreator
{
	// Формируем объект регистрации событий по шаблону
	public static ILogger<T> CreateLogger<T>()
	{
		// Each call builds a separate factory, so loggers share none.
		var loggerFactory = LoggerFactory
			.Create(builder =>
				builder.AddDebug().AddConsole());

		return loggerFactory.CreateLogger<T>();
	}
}
