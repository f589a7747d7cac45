using System.Windows;
using Microsoft.Extensions.Logging;
using EVRINO.Belsatix.App.Main.Common;
using EVRINO.Belsatix.App.Main.Processes.Actions;
using EVRINO.Belsatix.Common;

namespace EVRINO.Belsatix.App.Main.Processes.Timer
{
    /// <summary>
    /// Класс для отладки таймера
    /// </summary>
    public class Timer_Status
    {
        //--------Объекты
        private readonly ILogger _log;

        //--------События
        /// <summary>
        /// Обработчик окончания цикла таймера
        /// </summary>
        public event EventHandler? Ev_DevicesUpdate;

        /// <summary>
        /// Обработчик окончания цикла таймера
        /// </summary>
        public event EventHandler? Ev_SubscribeUpdate;

        /// <summary>
        /// Обработчик окончания цикла таймера
        /// </summary>
        public event EventHandler? Ev_NotificationsUpdate;

        /// <summary>
        /// Обработчик окончания цикла таймера
        /// </summary>
        public event EventHandler? Ev_TalksUpdate;

        /// <summary>
        /// Обработчик окончания цикла таймера
        /// </summary>
        public event EventHandler? Ev_VpnServersUpdate;

        /// <summary>
        /// Обработчик окончания цикла таймера
        /// </summary>
        public event EventHandler? Ev_Logout;

        public event RoutedEventHandler? Ev_DelMessages;


        //---------
        /// <summary>
        /// Конструктор
        /// </summary>
        public Timer_Status()
        {
            _log = AppLog.CreateLogger(GetType());
            _log.LogTrace("Constructor");
        }

        //---------
        public async void Start_Once()
        {
            await Task.Run(MainAction);
        }

        //---------
        /// <summary>
        /// Запук таймера, асинхронно, в отдельном Task
        /// </summary>
        public async void Start()
        {
            // This loop has no stop condition and runs for the life of the process, one pass every
            // 15 s plus the pass time.
            while (true)
            {
                await Task.Run(MainAction);
                await Task.Delay(15000);
            }
        }

        //---------
        /// <summary>
        /// Внутренний обработчик
        /// </summary>
        private void MainAction()
        {
            // Polling happens only with internet, the API enabled and a logged-in user; otherwise
            // a pass does nothing and raises no event.
            if (AppConfigWPF.InetAviable)
            {
                if (AppConfigWPF.ApiEnabled && AppConfigWPF.IsLogined)
                {
                    // A new checker is built on every pass. Each += copies this timer's current
                    // delegate lists, so handlers attached to the timer later take effect from the
                    // next pass.
                    var a_obj = new Action_CheckStatus();
                    a_obj.Ev_Logout += Ev_Logout;
                    a_obj.Ev_DevicesUpdate += Ev_DevicesUpdate;
                    a_obj.Ev_SubscribesUpdate += Ev_SubscribeUpdate;
                    a_obj.Ev_NotificationsUpdate += Ev_NotificationsUpdate;
                    a_obj.Ev_TalksUpdate += Ev_TalksUpdate;
                    a_obj.Ev_VpnServersUpdate += Ev_VpnServersUpdate;
                    // This event goes through a wrapper because the timer exposes it as
                    // RoutedEventHandler while the checker raises it with the EventHandler
                    // signature.
                    a_obj.Ev_DelMessages += Action_CheckStatus_Ev_DelMessages;

                    a_obj.CheckStatus(_log);
                }
            }
        }

        private void Action_CheckStatus_Ev_DelMessages(object sender, EventArgs e)
        {
            // Listeners receive null event args and must not dereference them.
            Ev_DelMessages?.Invoke(sender, null!);
        }
    }
}
