/*
 * Starts the WPF application. The constructor hooks global exception logging, prepares the log
 * database and the logging host, and creates a BackgroundWorker. OnStartup applies command-line
 * flags, enforces a single instance and builds the splash and main windows, then starts the worker
 * and a DispatcherTimer together. Off the UI thread, the worker stops any leftover VPN connection,
 * checks or restores the database, loads settings and checks for updates. Its completion handler
 * runs on the UI thread and either fills the settings pages or shuts the app down, while the timer
 * polls a shared done flag and only then shows the main window.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using EVRINO.BelsaTix.Infos.OsParams;
using EVRINO.Belsatix.App.Main.Common;
using EVRINO.Belsatix.App.Main.Helpers;
using EVRINO.Belsatix.App.Main.Models.Models_Enums;
using EVRINO.Belsatix.App.Main.Processes.Actions;
using EVRINO.Belsatix.App.Main.Windows;
using EVRINO.Belsatix.Busines;
using EVRINO.Belsatix.Busines.Api.v5;
using EVRINO.Belsatix.Busines.Common;
using EVRINO.Belsatix.Busines.Helpers;
using EVRINO.Belsatix.Common;

namespace EVRINO.Belsatix.App.Main
{
    ///<summary>
    ///App.xaml
    ///</summary>
    public partial class App : System.Windows.Application
    {
        #region private:

            /// <summary>
            /// Created in the constructor only after Init() has set AppLog.LoggerFactory from the
            /// host, so it writes through the configured providers.
            /// </summary>
            private readonly Microsoft.Extensions.Logging.ILogger _log;

            // таймер отображения window загрузки
            private System.Windows.Threading.DispatcherTimer _splash_timer = null;
            
            // background - только после выполнения работы в котором будет доступен доступ к основному окну приложения
            private System.ComponentModel.BackgroundWorker _backgroundWorker = null;
            /// <summary>
            /// Set to true only by RunWorkerCompleted after a run without error, and read by the
            /// splash timer. Both of these run on the UI thread, so the flag needs no locking.
            /// </summary>
            private bool _backgroundWorker_done = false;

            // временно!!!
            private bool _showAppTester = true;

            /// <summary>
            /// Created in OnStartup before the worker starts, because the completion handler writes
            /// into its settings pages. It is shown only after the worker has finished.
            /// </summary>
            private MainWindow _mainWindow = null;
            private Windows.Window_SplashScreen _splashScreen = null;

            
        #endregion private:


        ///<summary>constructor
        ///</summary>
        public App()
        {
            // - включаем обработчики -
            SetupExceptionHandling();

            // - инициализация - 
            Init();
            
            // - init log file -
            _log = AppLog.CreateLogger<App>();
            // Writes one line at each of the six levels, Trace through Critical.
            _log.LogTrace("MainWindow - trace");
            _log.LogDebug("MainWindow - debug");
            _log.LogInformation("MainWindow - info");
            _log.LogWarning("MainWindow - warn");
            _log.LogError("MainWindow - err");
            _log.LogCritical("MainWindow - fatal");

            // - log system info -
            H_SystemInfoLogger.LogSystemInfo();

            // init worker
            Init_BgWorker();
        }



        /// <summary>
        /// Hooks three global sources: exceptions escaping any thread, exceptions on the UI
        /// dispatcher, and faulted tasks whose exceptions were never read. It runs first in the
        /// constructor so that failures in the rest of startup are reported.
        /// </summary>
        private void SetupExceptionHandling()
        {

            System.AppDomain.CurrentDomain.UnhandledException +=
                (s, e) => LogUnhandledException((System.Exception)e.ExceptionObject, "AppDomain.CurrentDomain.UnhandledException");

            DispatcherUnhandledException +=
                (s, e) =>
                {
                    LogUnhandledException(e.Exception, "Application.Current.DispatcherUnhandledException");
                    // Marking the exception handled keeps WPF from terminating the application
                    // after it is logged.
                    e.Handled = true;
                };

            System.Threading.Tasks.TaskScheduler.UnobservedTaskException +=
                (s, e) =>
                {
                    LogUnhandledException(e.Exception, "TaskScheduler.UnobservedTaskException");
                    // Marks the exception observed so the runtime does not escalate it any
                    // further.
                    e.SetObserved();
                };
        }

        /// <summary>
        /// Builds a message and logs the exception at Critical. In debug mode (the -d argument) it
        /// also shows the full exception text in a modal window.
        /// </summary>
        void LogUnhandledException(System.Exception exception, string source)
        {
            string message = $"Unhandled exception '({source})'";
            try
            {
                // If the assembly name and version can be read, the message is replaced by one
                // that names them. If reading fails, the default message with the source stays and
                // that failure is logged as well.
                System.Reflection.AssemblyName assemblyName = System.Reflection.Assembly.GetExecutingAssembly().GetName();
                message = $"Unhandled exception in {assemblyName.Name} v{assemblyName.Version}";
            }
            catch (System.Exception ex)
            {
                _log.LogCritical(ex, "Exception in LogUnhandledException");
            }
            finally
            {
                // Placed in finally so the original exception is always logged, whichever message
                // was built.
                _log.LogCritical(exception, "!!! - " + message);
            }

            if (AppVars.FlagArg_isDebug)
            {
                Windows.Window_Debug window = new Windows.Window_Debug();
                window.TextBox_Main.Text = exception.ToString();
                window.ShowDialog();
            }
        }

        /// <summary>
        /// Runs before _log exists. The log database is checked first, then a generic host is built
        /// only to obtain an ILoggerFactory that writes through log4net with Debug as the minimum
        /// level. If the host returns no factory, AppLog.LoggerFactory is left as it was.
        /// </summary>
        private static void Init()
        {
            // - init log db -
            Init_Database_Logs();

            // - init log service -
            var builder = Host.CreateDefaultBuilder();
        
            builder.ConfigureLogging(builder =>
            {
                builder.SetMinimumLevel(LogLevel.Debug);
                builder.AddLog4Net("log4net.config");
            });

            var host = builder.Build();

            var factory = host.Services.GetService<ILoggerFactory>();
            if (factory != null)
            {
                AppLog.LoggerFactory = factory;
            }
        }

        /// <summary>
        /// Order matters here. Argument flags are applied before the single-instance check and
        /// window creation, and the splash is shown before the worker and the timer start.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            _log.LogInformation("Version: '" + AppConfigWPF.Version + "'");

            // - args processing -
            ArgsProcessing(e.Args);

            // - check single app -
            H_SingleApp.CheckForSecondRun("Belsatix", true);

            // - splash window for loading -
            _splashScreen = new Window_SplashScreen(); // для ожидания инициализации
            // Must exist before RunWorkerAsync, since the completion handler reads its
            // page_AppParams.
            _mainWindow = new MainWindow(); // до вызова Timer_Init_();

            // временно!!!
            _showAppTester = false;

            // - timer - ожидания загрузки основного окна
            _splash_timer = new System.Windows.Threading.DispatcherTimer();
            _splash_timer.Tick += new System.EventHandler(Splash_timer_Tick);
            // A zero interval makes the first tick fire as soon as the dispatcher is free. The
            // tick handler then slows polling to one second.
            _splash_timer.Interval = TimeSpan.FromSeconds(0.0); // задержка 0 секунд 

            // - запуск background - 
            _splashScreen.Show();
            // DoWork runs on a thread-pool thread, and RunWorkerCompleted comes back on this UI
            // thread.
            _backgroundWorker.RunWorkerAsync();
            _splash_timer.Start();
        }

        /// <summary>
        /// Polls the done flag. Example: if the worker takes 2.5 seconds, the ticks at about 0 s, 1
        /// s and 2 s see false. The tick at about 3 s initializes the timers and actions, closes
        /// the splash, shows the main window and stops polling.
        /// </summary>
        private void Splash_timer_Tick(object sender, System.EventArgs e)
        {
            _splash_timer.Interval = TimeSpan.FromSeconds(1.0); // задержка 1 секунда

            // - We only transition if BackgroundWorker has completed -
            if (_backgroundWorker_done)
            {
                // не делается в конструкторе, так как будет конфликт с методами инициализации
                _mainWindow.Init_Timers();
                _mainWindow.Init_Actions();

                // основное окно
                _splashScreen.Prop_DontTerminateOnClose = true;
                _splashScreen.Close();
                _mainWindow.Show();

                // - stop timer -
                _splash_timer.Stop();
            }
        }

        /// <summary>
        /// Each argument is matched exactly and case-sensitively. For example, "-d -s" sets both
        /// the debug and startup flags, while "-D" only logs a warning. Both "-c" and "-l" act
        /// immediately, before the worker runs.
        /// </summary>
        private void ArgsProcessing(string[] Args)
        {
            foreach (string arg in Args)
            {
                switch (arg)
                {
                    case "-s":
                        AppVars.FlagArg_isStartup = true;
                        break;

                    case "-d":
                        AppVars.FlagArg_isDebug = true;
                        break;

                    case "-c":
                        Init_DatabaseClear();
                        break;

                    case "-l":
                        Silent_Logout();
                        break;

                    default:
                        _log.LogWarning("При запуске приложения передан недопустимый параметр: " + arg);
                        break;
                }

            }


        }


        /// <summary>
        /// Only wires the handlers; the worker is started in OnStartup.
        /// </summary>
        private void Init_BgWorker()
        {
            _backgroundWorker = new System.ComponentModel.BackgroundWorker();
            _backgroundWorker.DoWork += new DoWorkEventHandler(BackgroundWorker_DoWork);
            _backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BackgroundWorker_RunWorkerCompleted);
        }
        /// <summary>
        /// Steps run in a fixed order because the database must be valid before Init_Datas reads
        /// settings from it. An exception thrown here ends the sequence and arrives in
        /// RunWorkerCompleted as e.Error.
        /// </summary>
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // - остановка VPN-соединения, если оно осталось запущенным -
            H_Vpn.StopVpn_Forced();

            // - проверка исходной БД - 
            Init_Database();

            // - инициализация/загрузка данных -
            Init_Datas();

            // - очищаем после обновления, если оно производилось -
            CleanupAfterUpdate();
            
            // - проверяем - есть ли обновление - 
            CheckForUpdate();
        }

        /// <summary>
        /// Runs on the UI thread. Reading parameters into the pages has to happen here because they
        /// touch UI properties that the worker thread cannot access. An exception thrown in DoWork
        /// still reaches this handler; the application is then shut down and the flag is not set.
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                _log.LogCritical(e.Error, "Ошибка при загрузке приложения");
                MessageBox.Show("Приложение не работает на вашей конфигурации ПК, обратитесь в поддержку за помощью");
                Shutdown();
                return;
            }

            _backgroundWorker_done = true;

            // - вычитываем параметры из БД - (в фоновом потоке не работают, так как идет обращение к css-свойствам и т.п.)
            _mainWindow.page_AppParams.Content_MainParams.SetParamsFromDataBase();
            _mainWindow.page_AppParams.Content_ExceptionsVPN.SetDatabaseValue();

            // восстановление масштаба - 
            if (AppConfigWPF.Flag_SaveWinScale)
            {
                _mainWindow.SetWindowScale_Database();
            }

            // если процессор слишком слабый, то принудительно выключаем анимации -
            if (EVRINO.BelsaTix.Infos.OsParams.Sysinfo_Cpu.Get_CPU_Cores() < 4)
            {
                // Example: a dual-core CPU returns 2, which is below 4, so animations are switched
                // off. Both the config flag and the settings checkbox are updated so the two
                // agree. With 4 or more cores the loaded setting is left unchanged.
                AppConfigWPF.Flag_PageAnimations = false;
                _mainWindow.page_AppParams.Content_MainParams.CheckBox_PageAnimation.Prop_CheckBox_State = EBoolState.False;
            }
        }

        /// <summary>
        /// Ensures a usable main database. A missing one is restored from the default copy, and one
        /// that fails CheckDbCorrect is deleted and then restored. Shutdown goes through
        /// Dispatcher.Invoke because this method runs on the worker thread.
        /// </summary>
        private void Init_Database()
        {
            // - проверка базы данных -
            bool DB_Exist;
            bool DB_IsCorrect;

            // - проверяем на существование базы -
            DB_Exist = H_Database.CheckExist();
            if (DB_Exist == false)
            {
                _log.LogWarning("базы данных не существует");
                // копируем дефолтную базу
                bool copySuccess = H_Database.RestoreDatabase();
                if (copySuccess == false)
                {
                    _log.LogWarning("базы данных не существует даже после вызова RestoreDatabase()");
                    MessageBox.Show("Приложение не работает на вашей конфигурации ПК, обратитесь в поддержку за помощью");
                    Dispatcher.Invoke(new Action(() => Shutdown()));
                }
            }

            // - проверяем на корректность данных базы - 
            DB_IsCorrect = H_Setups_Check.CheckDbCorrect(); // тут же происходят дополнительные проверки

            if (DB_IsCorrect == false)
            {
                _log.LogWarning("база данных некорректна");
                
                // удаляем старую базу
                bool deleteSuccess = H_Database.DeleteDatabase();
                if (deleteSuccess == false)
                {
                    _log.LogWarning("Приложение не работает на вашей конфигурации ПК, обратитесь в поддержку за помощью");
                    MessageBox.Show("Приложение не работает на вашей конфигурации ПК, обратитесь в поддержку за помощью");
                    Dispatcher.Invoke(new Action(() => Shutdown()));
                }

                // копируем дефолтную базу
                deleteSuccess = H_Database.RestoreDatabase();
                if (deleteSuccess == false)
                {
                    _log.LogWarning("Приложение не работает на вашей конфигурации ПК, обратитесь в поддержку за помощью - 2");
                    MessageBox.Show("Приложение не работает на вашей конфигурации ПК, обратитесь в поддержку за помощью");
                    Dispatcher.Invoke(new Action(() => Shutdown()));
                }
            }
        }

        /// <summary>
        /// Follows the same check, restore and replace flow for the log database. On failure it
        /// only returns, with no log entry or message, because it runs before the logging host is
        /// built.
        /// </summary>
        private static void Init_Database_Logs()
        {
            // - проверка базы данных -
            bool DB_Exist;
            bool DB_IsCorrect;

            // - проверяем на существование базы -
            DB_Exist = H_Database_Logs.CheckExist();
            if (DB_Exist == false)
            {
                // копируем дефолтную базу
                bool copySuccess = H_Database_Logs.RestoreDatabase();
                if (copySuccess == false)
                {
                    return;
                }
            }

            // - проверяем на корректность данных базы - 
            DB_IsCorrect = H_Setups_Check.CheckDbCorrect_Logs();

            if (DB_IsCorrect == false)
            {
                // удаляем старую базу
                bool deleteSuccess = H_Database_Logs.DeleteDatabase();
                if (deleteSuccess == false)
                {
                    return;
                }

                // копируем дефолтную базу
                deleteSuccess = H_Database_Logs.RestoreDatabase();
                if (deleteSuccess == false)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Called for "-c" before the worker starts, so Init_Database later restores the default
        /// database in its place. A missing database is not treated as an error here.
        /// </summary>
        private void Init_DatabaseClear()
        {
            bool DB_Exist;
            DB_Exist = H_Database.CheckExist();

            if (DB_Exist)
            {
                bool deleteSuccess = H_Database.DeleteDatabase();
                if (deleteSuccess == false)
                {
                    _log.LogWarning("Ошибка при очистке БД");
                    MessageBox.Show("Приложение не работает на вашей конфигурации ПК, обратитесь в поддержку за помощью");
                    Shutdown();
                }
            }
        }

        /// <summary>
        /// Loads the client and device identifiers from Setups while both Flag_Initial flags are
        /// true, then clears the flags. Afterwards it picks the API address, loads the static data
        /// and creates the VPN kernels.
        /// </summary>
        private static void Init_Datas()
        {
            BL_Context bl_Context = new BL_Context();
            Sysinfo Sysinfo = new Sysinfo();

            AppConfigWPF.Flag_Initial = true;
            AppProps.Flag_Initial = true;

            // подгрузка clientID -
            AppProps.ClientID = bl_Context.Setups.GetIntVal("ClientID");
            AppProps.ClientGuid = bl_Context.Setups.GetStrVal("ClientGuid");

            AppConfigWPF.DeviceID = bl_Context.Setups.GetStrVal("DeviceID");
            AppConfigWPF.DeviceID_ID = bl_Context.Setups.GetIntVal("DeviceID_ID");

            AppConfigWPF.Flag_Initial = false;
            AppProps.Flag_Initial = false;

            // - проверка доступности - 
            AppProps.ApiTempMailUrl = AppConfig.ApiTempMailUrl;

            // Without a connection, ApiUrl is not assigned here. With one, a logged-in user's URL
            // is looked up by ClientID, and otherwise by the unauthenticated device hash.
            var CheckInternetResult = H_Apis.CheckInternetSwitcher(AppConfigWPF.Flag_FastCheckConnection);
            if (CheckInternetResult)
            {
                if (AppConfigWPF.IsLogined)
                {
                    AppProps.ApiUrl = bl_Context.Apis.GetApiUrl(AppProps.ClientID, null);
                }
                else
                {
                    AppProps.ApiUrl = bl_Context.Apis.GetApiUrl(null, AppConfigWPF.DeviceID_NoAuth_Hash);
                }
            }


            // - загрузка данных в AppPropsWPF -
            H_Appdatas.GetAndSaveDatas_Static();


            //! создание VPN-сервиса
            AppVars.VpnService_Vless = new VlessCore.VlessKernel();

            // shadow vpn
            ShadowSocks_Kernel.Logger = AppLog.CreateLogger(typeof(ShadowSocks_Kernel));


            // Startup actions run only for a logged-in user.
            Action_Startup action_Startup = new Action_Startup();

            // действия при старте - только если пользователь авторизован -
            if (AppConfigWPF.IsLogined)
            {
                action_Startup.Start_Once_Logined();
            }
        }

        /// <summary>
        /// A forced update sets both the planned and the required flag, while a newer optional
        /// version sets only the planned flag.
        /// </summary>
        private static void CheckForUpdate()
        {
            Action_Update action_Update = new Action_Update();

            action_Update.Ev_ForceUpdate += (o, e) => {
                // forced, с установкой связи без подтверждения пользователя -
                AppConfigWPF.FlagArg_isUpdatePlanned = true;
                AppConfigWPF.FlagArg_isUpdateRequired = true;
            };
            action_Update.Ev_NewerFound += (o, e) => {
                // manual, оповещения + выдача окна
                AppConfigWPF.FlagArg_isUpdatePlanned = true;
            };
            // The handlers are attached first, so a result of the check is not missed.
            action_Update.CheckForUpdate();
        }

        /// <summary>
        /// Runs just before CheckForUpdate in DoWork, so leftovers from a previous update are
        /// removed before a new check.
        /// </summary>
        private static void CleanupAfterUpdate()
        {
            Action_Update action_Update = new Action_Update();
            action_Update.CleanupBelsatix();
        }

        /// <summary>
        /// Handles "-l". When a database exists and the user is logged in and online, it reloads
        /// the stored identifiers and asks the API to remove this device. A failed removal is only
        /// logged. The finally block shuts the app down with exit code 0 whether these steps
        /// succeed, fail or throw.
        /// </summary>
        private void Silent_Logout()
        {
            try
            {
                if (H_Database.CheckExist())
                {
                    //---------------------------------

                    BL_Context bl_Context = new BL_Context();

                    AppProps.ClientID = bl_Context.Setups.GetIntVal("ClientID");
                    AppProps.ClientGuid = bl_Context.Setups.GetStrVal("ClientGuid");
                    AppConfigWPF.DeviceID = bl_Context.Setups.GetStrVal("DeviceID");
                    AppConfigWPF.DeviceID_ID = bl_Context.Setups.GetIntVal("DeviceID_ID");

                    //---------------------------------

                    // - удаляем устройство из БД - 
                    if (AppConfigWPF.IsLogined)
                    {
                        var CheckInternetResult = H_Apis.CheckInternetSwitcher(AppConfigWPF.Flag_FastCheckConnection);
                        if (CheckInternetResult)
                        {
                            AppProps.ApiUrl = bl_Context.Apis.GetApiUrl(AppProps.ClientID, null);

                            // The removal call needs both the numeric device id and a non-blank
                            // device string. If either is missing, the call is skipped.
                            if (AppConfigWPF.DeviceID_ID.HasValue && !string.IsNullOrWhiteSpace(AppConfigWPF.DeviceID))
                            {
                                Api_Devices_v5 Api_Devices_v5 = new Api_Devices_v5();
                                var ResultDeviceDel = Api_Devices_v5.RemoveDevice(AppConfigWPF.DeviceID_ID.Value, AppConfigWPF.DeviceID);
                                if (!ResultDeviceDel.IsSuccess)
                                {
                                    _log.LogWarning($"Не удалось удалить устройство: {ResultDeviceDel}");
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                App.Current.Shutdown(0);
            }
        }

        // перегруженный обработчик, если приложение закрыто с помощью Shutdown() из App.xaml
        protected override void OnExit(ExitEventArgs e)
        {
            // - подготовка к закрытию -
            AppVars.HardwaresData.Dispose();

            // - остановка vpn - 
            H_Vpn.StopVpn_Forced();

            base.OnExit(e);
        }
        /// <summary>
        /// Performs the same cleanup as OnExit when the Windows session is ending.
        /// </summary>
        private void Application_SessionEnding(object sender, SessionEndingCancelEventArgs e)
        {
            // - подготовка к закрытию -
            AppVars.HardwaresData.Dispose();

            // - остановка vpn - 
            H_Vpn.StopVpn_Forced();
        }
    }
}
