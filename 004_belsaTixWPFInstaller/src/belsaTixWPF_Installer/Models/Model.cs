using belsaTixWPF_Installer.Models.State;
using WixToolset.BootstrapperApplicationApi;

namespace belsaTixWPF_Installer.Models
{
    /// <summary>
    /// What every part of the installer shares: the engine and the command it was started with,
    /// the log, the window facade and the state of the run.
    /// </summary>
    public class Model
    {
        public Model(BootstrapperApp bootstrapper, IEngine engine, IBootstrapperCommand commandInfo, WpfFacade uiFacade)
        {
            Bootstrapper = bootstrapper;
            Engine = engine;
            CommandInfo = commandInfo;
            UiFacade = uiFacade;
            Log = new Log(engine);
            State = new StateService();
        }

        /// <summary>Raises the engine's detect, plan and apply events.</summary>
        public BootstrapperApp Bootstrapper { get; }
        public IEngine Engine { get; }
        public IBootstrapperCommand CommandInfo { get; }
        public WpfFacade UiFacade { get; }
        public Log Log { get; }
        public StateService State { get; }

        /// <summary>
        /// Closes the installer's part of the bundle log with the exit code the engine gets.
        /// </summary>
        public void SaveEmbeddedLog(int exitCode)
        {
            Log.Write(Constants.Line);
            Log.Write($"Установщик завершён, код выхода {exitCode}, результат: {Helper_Error.HResultToMessage(State.PhaseResult)}");
            Log.Write(Constants.Line);
        }
    }
}
