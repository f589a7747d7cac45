using belsaTixWPF_Installer.Models;
using belsaTixWPF_Installer.Models.State;
using belsaTixWPF_Installer.ViewModels;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using WixToolset.BootstrapperApplicationApi;

namespace belsaTixWPF_Installer
{
    /// <summary>
    /// The window side of the installer: builds MainWindow over a ShellViewModel, runs the WPF
    /// message loop on the thread that called Initialize, ends it and shows message boxes on it.
    /// </summary>
    public class WpfFacade
    {
        private readonly IBootstrapperCommand _command;
        // Set by Initialize, not here: the tests build a model without the WPF runtime, and
        // storing into these fields in the constructor would load it.
        private Model _model;
        private Dispatcher _dispatcher;
        private MainWindow _window;

        public WpfFacade(IBootstrapperCommand command)
        {
            _command = command;
        }

        /// <summary>
        /// Only a start with full UI counts. A silent start (/quiet, /silent, /passive) still gets
        /// the window, which then only shows the progress (MainWindow decides this).
        /// </summary>
        public bool IsUiShown => _command.Display == Display.Full;

        public void Initialize(Model model)
        {
            _model = model;
            _dispatcher = Dispatcher.CurrentDispatcher;
            // Engine events arrive on the engine's thread; the view model hands its window work back
            // here at Background priority, so it runs after the window's Loaded.
            SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext(_dispatcher, DispatcherPriority.Background));

            _window = new MainWindow(model) { DataContext = new ShellViewModel(model) };
            _window.Closed += (o, e) => ShutDown();
            _window.Show();
        }

        public void RunMessageLoop()
        {
            Dispatcher.Run();
        }

        /// <summary>Ends the message loop; callable from any thread.</summary>
        public void ShutDown()
        {
            _dispatcher.BeginInvokeShutdown(DispatcherPriority.Normal);
        }

        /// <summary>Shown over the window on its thread, whichever thread asks.</summary>
        public MessageBoxResult ShowMessageBox(string message, MessageBoxButton buttons, MessageBoxImage image, MessageBoxResult defaultResult)
        {
            string caption = _model.Engine.ContainsVariable(Constants.BundleNameVariable) ? _model.Engine.GetVariableString(Constants.BundleNameVariable) : string.Empty;
            return _dispatcher.Invoke(() => MessageBox.Show(_window, message, caption, buttons, image, defaultResult));
        }
    }
}
