// Stand-in for the Burn engine (a host program, not rebuilt here): it keeps the bundle variables,
// writes the log to the file named by WixBundleLog and, when asked, raises the detect, plan and
// apply events in order on a thread of its own, as the engine does. It installs nothing itself:
// the apply goes through the packages it is given and reports their progress.
using System.Text.RegularExpressions;

namespace WixToolset.BootstrapperApplicationApi
{
    public interface IEngine
    {
        void Log(LogLevel level, string message);
        void Detect();
        void Plan(LaunchAction action);
        void Apply(IntPtr hwndParent);
        void Quit(int exitCode);
        bool ContainsVariable(string name);
        string GetVariableString(string name);
        void SetVariableString(string name, string value, bool formatted);
    }

    public sealed class Engine : IEngine
    {
        /// <summary>HRESULT_FROM_WIN32(ERROR_INSTALL_USEREXIT): how the engine reports a cancelled apply.</summary>
        private const int UserExit = unchecked((int)0x80070642);

        private readonly BootstrapperApplication _ba;
        private readonly Dictionary<string, (string Value, bool Formatted)> _variables = new();
        private readonly object _queueLock = new();
        private readonly object _logLock = new();
        private Task _queue = Task.CompletedTask;
        private LaunchAction _planned = LaunchAction.Unknown;

        public Engine(BootstrapperApplication ba) => _ba = ba;

        /// <summary>Package ids the apply goes through, in order.</summary>
        public List<string> Packages { get; } = new();

        /// <summary>Bundles of the same upgrade family found on the machine (id, version).</summary>
        public List<(string Id, string Version)> RelatedBundles { get; } = new();

        /// <summary>The code the application gave to Quit; null until it quits.</summary>
        public int? ExitCode { get; private set; }

        public void Log(LogLevel level, string message)
        {
            if (!ContainsVariable("WixBundleLog"))
                return;
            lock (_logLock)
                File.AppendAllText(GetVariableString("WixBundleLog"), $"[{DateTime.Now:HH:mm:ss.fff}] {level}: {message}{Environment.NewLine}");
        }

        public void Detect() => Post(() =>
        {
            _ba.RaiseDetectBegin(new DetectBeginEventArgs(ContainsVariable("WixBundleInstalled") && GetVariableString("WixBundleInstalled") == "1"));
            foreach (var (id, version) in RelatedBundles)
                _ba.RaiseDetectRelatedBundle(new DetectRelatedBundleEventArgs(id, version));
            _ba.RaiseDetectComplete(new DetectCompleteEventArgs(0));
        });

        public void Plan(LaunchAction action) => Post(() =>
        {
            _planned = action;
            _ba.RaisePlanComplete(new PlanCompleteEventArgs(0));
        });

        public void Apply(IntPtr hwndParent) => Post(() =>
        {
            int status = 0;
            for (int i = 0; i < Packages.Count && status == 0; i++)
            {
                for (int percent = 0; percent <= 100; percent += 25)
                {
                    var args = new ExecuteProgressEventArgs(Packages[i], percent, (i * 100 + percent) / Packages.Count);
                    _ba.RaiseExecuteProgress(args);
                    if (args.Cancel)
                    {
                        status = UserExit;
                        break;
                    }
                }
            }
            // The bundle's registration follows a successful apply.
            if (status == 0)
                SetVariableString("WixBundleInstalled", _planned == LaunchAction.Uninstall ? "0" : "1", false);
            _ba.RaiseApplyComplete(new ApplyCompleteEventArgs(status));
        });

        public void Quit(int exitCode)
        {
            ExitCode = exitCode;
            Log(LogLevel.Standard, $"Quit: {exitCode}");
        }

        public bool ContainsVariable(string name)
        {
            lock (_variables)
                return _variables.ContainsKey(name);
        }

        /// <summary>A formatted value has its [Name] references replaced by those variables.</summary>
        public string GetVariableString(string name)
        {
            lock (_variables)
            {
                if (!_variables.TryGetValue(name, out var variable))
                    throw new KeyNotFoundException($"The variable {name} is not set.");
                return variable.Formatted
                    ? Regex.Replace(variable.Value, @"\[(\w+)\]", m => _variables.TryGetValue(m.Groups[1].Value, out var v) ? v.Value : string.Empty)
                    : variable.Value;
            }
        }

        public void SetVariableString(string name, string value, bool formatted)
        {
            lock (_variables)
                _variables[name] = (value, formatted);
        }

        /// <summary>Runs the step after the ones asked for before it; a handler's exception is logged.</summary>
        private void Post(Action step)
        {
            lock (_queueLock)
                _queue = _queue.ContinueWith(_ =>
                {
                    try { step(); }
                    catch (Exception e) { Log(LogLevel.Error, e.ToString()); }
                }, TaskScheduler.Default);
        }
    }
}
