using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace EVRINO.Belsatix.Common
{
    /// <summary>
    /// Hands out the program's loggers. The host sets <see cref="LoggerFactory"/> once it has built its
    /// logging; loggers taken before that (many classes keep them in static fields) write to the
    /// factory that is current when they write.
    /// </summary>
    public static class AppLog
    {
        public static ILoggerFactory LoggerFactory { get; set; } = NullLoggerFactory.Instance;

        public static ILogger CreateLogger(Type type) => new AppLogger(type.FullName ?? type.Name);

        public static ILogger<T> CreateLogger<T>() => new AppLogger<T>();

        /// <summary>
        /// Looks up its real logger in the current factory, again whenever the factory is replaced.
        /// </summary>
        private class AppLogger(string category) : ILogger
        {
            private ILoggerFactory? _factory;
            private ILogger _logger = NullLogger.Instance;

            private ILogger Logger
            {
                get
                {
                    var factory = LoggerFactory;
                    if (!ReferenceEquals(factory, _factory))
                    {
                        _logger = factory.CreateLogger(category);
                        _factory = factory;
                    }
                    return _logger;
                }
            }

            public IDisposable? BeginScope<TState>(TState state) where TState : notnull => Logger.BeginScope(state);

            public bool IsEnabled(LogLevel logLevel) => Logger.IsEnabled(logLevel);

            public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception? exception, Func<TState, Exception?, string> formatter)
                => Logger.Log(logLevel, eventId, state, exception, formatter);
        }

        private class AppLogger<T>() : AppLogger(typeof(T).FullName ?? typeof(T).Name), ILogger<T>;
    }
}
