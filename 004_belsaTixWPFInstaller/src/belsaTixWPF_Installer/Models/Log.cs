using System;
using WixToolset.BootstrapperApplicationApi;

namespace belsaTixWPF_Installer.Models
{
    /// <summary>
    /// The installer's log: every line goes to the engine's log (the bundle log).
    /// </summary>
    public class Log
    {
        private readonly IEngine _engine;

        public Log(IEngine engine)
        {
            _engine = engine;
        }

        public void Write(string message, bool indent = false, LogLevel level = LogLevel.Standard)
        {
            _engine.Log(level, indent ? "    " + message : message);
        }

        public void Write(Exception exception)
        {
            Write(exception.ToString(), false, LogLevel.Error);
        }
    }
}
