/*
 * Every 5 seconds, for as long as the process runs, stores the result of
 * H_Vpn.CheckActiveConnection in AppConfigWPF.VlessEnabled and raises Ev_Enabled or Ev_Disabled on
 * a thread-pool thread. There is no stop method, so the loop never exits.
 */
using Microsoft.Extensions.Logging;
using EVRINO.Belsatix.App.Main.Common;
using EVRINO.Belsatix.App.Main.Helpers;
using EVRINO.Belsatix.Common;

namespace EVRINO.Belsatix.App.Main.Processes.Timer
{
    public class Timer_VpnEnabled
    {
        //----------
        private readonly ILogger _log;

        //----------
        /// <summary>
        /// Обработчик таймера - Обновление данных на страницах
        /// </summary>
        public event EventHandler? Ev_Disabled;

        public event EventHandler? Ev_Enabled;

        //----------
        /// <summary>
        /// Конструктор
        /// </summary>
        public Timer_VpnEnabled()
        {
            _log = AppLog.CreateLogger(GetType());
            _log.LogTrace("Constructor");
        }

        //---------
        /// <summary>
        /// Запук таймера, асинхронно, в отдельном Task
        /// </summary>
        public async void Start()
        {
            while (true)
            {
                await Task.Run(MainAction);
                await Task.Delay(5000);
            }
        }

        //---------
        /// <summary>
        /// Внутренний обработчик
        /// </summary>
        private void MainAction()
        {
            // One of the two events is raised on every pass, not only when the state changes, so
            // subscribers get a repeat every 5 seconds.
            AppConfigWPF.VlessEnabled = H_Vpn.CheckActiveConnection();
            if (AppConfigWPF.VlessEnabled)
            {
                Ev_Enabled?.Invoke(this, new EventArgs());
            }
            else
            {
                Ev_Disabled?.Invoke(this, new EventArgs());
            }
        }
    }
}
