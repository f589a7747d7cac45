/*
 * Polls the API state every three seconds for as long as the process runs; this class has no Stop
 * method. Each pass first looks at AppConfigWPF.InetAviable and then at the three-state answer of
 * Apis.CheckApiEnabled. It changes AppConfigWPF.ApiEnabled only when the state actually changes,
 * and raises one event that describes the outcome. After that it checks, separately, whether the
 * list of API addresses is empty.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Threading.Tasks;
using EVRINO.Belsatix.App.Main.Common;
using EVRINO.Belsatix.Busines;
using EVRINO.Belsatix.Busines.Common;
using EVRINO.Belsatix.Common;

namespace EVRINO.Belsatix.App.Main.Processes.Timer
{
    public class Timer_ApiEnabled
    {
        private readonly ILogger _log;

        public event EventHandler Ev_Disabled;
        public event EventHandler Ev_ListApiIsEmpty;
        public event EventHandler Ev_Disabled_Inet;
        public event EventHandler Ev_Normal;
        public event EventHandler Ev_Enabled;

        public Timer_ApiEnabled() {
            _log = AppLog.CreateLogger(GetType());
        }

        public async void Start()
        {
            while (true)
            {
                await Task.Run(MainAction);
                await Task.Delay(3000);
            }
        }

        private void MainAction()
        {
            if (AppConfigWPF.InetAviable)
            {
                // A null answer means the API state could not be learned, which is different from
                // an explicit false.
                bool? res = Apis.CheckApiEnabled();
                if (res != null)
                {
                    // Ev_Disabled and Ev_Enabled fire only on a transition. Repeated identical
                    // answers fall through to Ev_Normal on every pass.
                    if (AppConfigWPF.ApiEnabled && res == false)
                    {
                        AppConfigWPF.ApiEnabled = false;
                        _log.LogWarning("Работа приложения остановлена по инициативе API");
                        Ev_Disabled?.Invoke(this, new EventArgs());
                    }
                    else if (!AppConfigWPF.ApiEnabled && res == true)
                    {
                        AppConfigWPF.ApiEnabled = true;
                        _log.LogWarning("Работа приложения восстановлена по инициативе API");
                        Ev_Enabled?.Invoke(this, new EventArgs());
                    }
                    else
                    {
                        Ev_Normal?.Invoke(this, new EventArgs());
                    }
                }
                else
                {
                    // An unanswered check clears ApiEnabled without logging and reports a
                    // connection problem rather than a disable.
                    AppConfigWPF.ApiEnabled = false;
                    Ev_Disabled_Inet?.Invoke(this, new EventArgs());
                }
            }
            else
            {
                Ev_Disabled_Inet?.Invoke(this, new EventArgs());
            }

            // This runs after every branch. One pass can therefore raise both a connection event
            // and Ev_ListApiIsEmpty.
            if (AppProps.List_ApiUrls.Count == 0)
            {
                Ev_ListApiIsEmpty?.Invoke(this, new EventArgs());
            }
        }
    }
}
