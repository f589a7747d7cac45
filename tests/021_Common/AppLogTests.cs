using EVRINO.Belsatix.Common;
using Microsoft.Extensions.Logging;

namespace EVRINO.Belsatix.Tests.Common;

public class AppLogTests
{
    private class ListProvider : ILoggerProvider
    {
        public readonly List<string> Lines = [];
        public ILogger CreateLogger(string categoryName) => new ListLogger(this, categoryName);
        public void Dispose() { }

        private class ListLogger(ListProvider owner, string category) : ILogger
        {
            public IDisposable? BeginScope<TState>(TState state) where TState : notnull => null;
            public bool IsEnabled(LogLevel logLevel) => true;
            public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception? exception, Func<TState, Exception?, string> formatter)
            {
                lock (owner.Lines) owner.Lines.Add($"{category}|{formatter(state, exception)}");
            }
        }
    }

    [Fact]
    public void Loggers_taken_before_the_factory_is_set_write_to_it_once_set()
    {
        var early = AppLog.CreateLogger(typeof(AppLogTests));
        var earlyTyped = AppLog.CreateLogger<AppLogTests>();
        early.LogWarning("before");

        var provider = new ListProvider();
        var old = AppLog.LoggerFactory;
        AppLog.LoggerFactory = LoggerFactory.Create(b => b.AddProvider(provider));
        try
        {
            early.LogWarning("after");
            earlyTyped.LogWarning("typed");
        }
        finally
        {
            AppLog.LoggerFactory = old;
        }

        Assert.Contains($"{typeof(AppLogTests).FullName}|after", provider.Lines);
        Assert.Contains($"{typeof(AppLogTests).FullName}|typed", provider.Lines);
        Assert.DoesNotContain(provider.Lines, l => l.EndsWith("|before"));
    }
}
