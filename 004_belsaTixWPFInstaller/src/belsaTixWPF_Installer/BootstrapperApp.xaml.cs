/*
 * Acts as the WiX bootstrapper application. OnCreate builds the shared model through WpfBaFactory
 * from the engine and command, and Run then initializes the UI, starts detection and runs the
 * message loop. On the way out, Run turns the result into ExitCode, saves the embedded log and
 * quits the engine. Run depends on _model, which only a successful OnCreate sets.
 */
using belsaTixWPF_Installer.Models;
using System;
using System.Windows;
using WixToolset.BootstrapperApplicationApi;

namespace belsaTixWPF_Installer
{
    public class BootstrapperApp : BootstrapperApplication
    {
        private Models.Model _model = null;
        private Uri StartupUri;
        private bool _contentLoaded;
        public int ExitCode { get; private set; }

        /// <summary>
        /// Обработка CreateEvent.
        /// Создание модели.
        /// </summary>
        protected override void OnCreate(CreateEventArgs args)
        {
            base.OnCreate(args);

            try
            {
                WpfBaFactory factory = new WpfBaFactory();
                // On failure, ExitCode takes the converted HResult, the full exception text goes
                // to the engine log, and the exception is rethrown.
                _model = factory.Create(this, args.Engine, args.Command);
            }
            catch (Exception e)
            {
                ExitCode = Models.State.Helper_Error.HResultToWin32(e.HResult);
                args.Engine.Log(WixToolset.BootstrapperApplicationApi.LogLevel.Error, e.ToString());
                throw;
            }
        }


        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }

            _contentLoaded = true;
            StartupUri = new Uri("MainWindow.xaml", UriKind.Relative);
            Uri resourceLocater = new Uri("/belsaTixWPF_Installer;component/app.xaml", UriKind.Relative);
            Application.LoadComponent(resourceLocater);
        }


        /// <summary>
        /// Запуск приложения
        /// </summary>
        protected override void Run()
        {
            int errorCode = 0;

            try
            {
                _model.Log.Write("Запуск установщика.", false, WixToolset.BootstrapperApplicationApi.LogLevel.Verbose);
                try
                {
                    _model.UiFacade.Initialize(_model);                 // Инициализация
                    _model.Engine.Detect();                             // Детект
                    _model.UiFacade.RunMessageLoop();                   // Диспетчер сообщений
                }
                finally
                {
                    // This inner finally runs before the outer catch. On an exception, PhaseResult
                    // is stored first and then overwritten with e.HResult; on a normal exit,
                    // PhaseResult stays.
                    errorCode = _model.State.PhaseResult;
                }
            }
            catch (Exception e)
            {
                errorCode = e.HResult;
                _model.Log.Write(e);
            }
            finally
            {
                // The outer finally runs on every path, so the log is saved and Quit is called
                // with the same ExitCode even after an error.
                ExitCode = Models.State.Helper_Error.HResultToWin32(errorCode);    // Код ошибки
                _model.SaveEmbeddedLog(ExitCode);                           // Сохранения лога
                _model.Engine.Quit(ExitCode);                               // Выход из движка
            }
        }
    }
}
