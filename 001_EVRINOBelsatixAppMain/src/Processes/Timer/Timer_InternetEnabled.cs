/*
 * Repeatedly checks internet access and stores the result in AppConfigWPF.InetAviable for the
 * other timers to read. It raises Ev_Enabled or Ev_Disabled on every pass, not only when the state
 * changes, and the wait between passes follows the result.
 */
using System;
using System.Threading.Tasks;
using EVRINO.Belsatix.Busines;
using EVRINO.Belsatix.Busines.Helpers;
using EVRINO.Belsatix.App.Main.Common;
using Microsoft.Extensions.Logging;
using EVRINO.Belsatix.Common;

namespace EVRINO.Belsatix.App.Main.Processes.Timer
{
    public class Timer_InternetEnabled
    {
        private readonly ILogger _log;

        public Timer_InternetEnabled()
        {
            _log = AppLog.CreateLogger(GetType());
            _log.LogTrace("Constructor");
            this.Interval = AppConsts.TimerInterval_InternetEnabled_Good;
        }

        public event EventHandler Ev_Disabled;
        public event EventHandler Ev_Enabled;

        public int Interval { get; set; }

        public async void Start()
        {
            while (true)
            {
                await Task.Run(MainAction);
                // Interval is in seconds; MainAction resets it to the good or bad constant each
                // pass, so a value set from outside lasts only until the next check.
                await Task.Delay(this.Interval * 1000);
            }
        }

        private void MainAction()
        {
            Apis bl_apis = new Apis();
            AppConfigWPF.InetAviable = H_Apis.CheckInternetSwitcher(AppConfigWPF.Flag_FastCheckConnection);
            if (AppConfigWPF.InetAviable)
            {
                Ev_Enabled?.Invoke(this, new EventArgs());
                this.Interval = AppConsts.TimerInterval_InternetEnabled_Good;
            }
            else
            {
                Ev_Disabled?.Invoke(this, new EventArgs());
                this.Interval = AppConsts.TimerInterval_InternetEnabled_Bad;
            }
        }
    }
}
