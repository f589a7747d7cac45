using belsaTixWPF_Installer.Models;
using WixToolset.BootstrapperApplicationApi;

namespace belsaTixWPF_Installer
{
    /// <summary>
    /// Builds the model the bootstrapper application runs on, with its window facade.
    /// </summary>
    public class WpfBaFactory
    {
        public Model Create(BootstrapperApp ba, IEngine engine, IBootstrapperCommand command)
        {
            var model = new Model(ba, engine, command, new WpfFacade(command));
            model.Log.Write($"Действие: {command.Action}, интерфейс: {command.Display}", false, LogLevel.Verbose);
            return model;
        }
    }
}
