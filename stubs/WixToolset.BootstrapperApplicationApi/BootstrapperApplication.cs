// Stand-in for the WiX bootstrapper API's application side (the package is not served; the Burn
// engine is a host): the base class the installer derives from, the engine events it subscribes
// to, and Run, which starts it the way the engine does, from this process's command line.
using System.Reflection;

namespace WixToolset.BootstrapperApplicationApi
{
    public interface IBootstrapperApplication
    {
    }

    public interface IBootstrapperCommand
    {
        LaunchAction Action { get; }
        Display Display { get; }
    }

    public class BootstrapperCommand : IBootstrapperCommand
    {
        public BootstrapperCommand(LaunchAction action, Display display)
        {
            Action = action;
            Display = display;
        }
        public LaunchAction Action { get; }
        public Display Display { get; }
    }

    public abstract class BootstrapperApplication : IBootstrapperApplication
    {
        public event EventHandler<DetectBeginEventArgs>? DetectBegin;
        public event EventHandler<DetectRelatedBundleEventArgs>? DetectRelatedBundle;
        public event EventHandler<DetectCompleteEventArgs>? DetectComplete;
        public event EventHandler<PlanCompleteEventArgs>? PlanComplete;
        public event EventHandler<ExecuteProgressEventArgs>? ExecuteProgress;
        public event EventHandler<ApplyCompleteEventArgs>? ApplyComplete;

        protected virtual void OnCreate(CreateEventArgs args)
        {
        }

        protected abstract void Run();

        internal void Start(CreateEventArgs args)
        {
            OnCreate(args);
            Run();
        }

        internal void RaiseDetectBegin(DetectBeginEventArgs e) => DetectBegin?.Invoke(this, e);
        internal void RaiseDetectRelatedBundle(DetectRelatedBundleEventArgs e) => DetectRelatedBundle?.Invoke(this, e);
        internal void RaiseDetectComplete(DetectCompleteEventArgs e) => DetectComplete?.Invoke(this, e);
        internal void RaisePlanComplete(PlanCompleteEventArgs e) => PlanComplete?.Invoke(this, e);
        internal void RaiseExecuteProgress(ExecuteProgressEventArgs e) => ExecuteProgress?.Invoke(this, e);
        internal void RaiseApplyComplete(ApplyCompleteEventArgs e) => ApplyComplete?.Invoke(this, e);
    }

    public static class ManagedBootstrapperApplication
    {
        /// <summary>
        /// Builds the engine and the command from the command line (Burn's /uninstall, /repair,
        /// /quiet, /silent, /passive and Name=Value variables), then calls OnCreate and Run on
        /// the calling thread. Returns when Run returns.
        /// </summary>
        public static void Run(IBootstrapperApplication application)
        {
            var ba = (BootstrapperApplication)application;
            var engine = new Engine(ba);
            var action = LaunchAction.Install;
            var display = Display.Full;

            string exe = Environment.ProcessPath ?? "bundle";
            string name = Path.GetFileNameWithoutExtension(exe);
            engine.SetVariableString("WixBundleName", name, false);
            engine.SetVariableString("WixBundleVersion", Assembly.GetEntryAssembly()?.GetName().Version?.ToString() ?? "0.0.0.0", false);
            engine.SetVariableString("WixBundleLog", Path.Combine(Path.GetTempPath(), $"{name}_{DateTime.Now:yyyyMMddHHmmss}.log"), false);

            foreach (string arg in Environment.GetCommandLineArgs().Skip(1))
            {
                int eq = arg.IndexOf('=');
                switch (arg.TrimStart('/', '-').ToLowerInvariant())
                {
                    case "uninstall": action = LaunchAction.Uninstall; break;
                    case "repair": action = LaunchAction.Repair; break;
                    case "quiet" or "q" or "silent" or "s": display = Display.None; break;
                    case "passive": display = Display.Passive; break;
                    default:
                        if (eq > 0)
                            engine.SetVariableString(arg[..eq], arg[(eq + 1)..], false);
                        break;
                }
            }

            ba.Start(new CreateEventArgs(engine, new BootstrapperCommand(action, display)));
        }
    }
}
