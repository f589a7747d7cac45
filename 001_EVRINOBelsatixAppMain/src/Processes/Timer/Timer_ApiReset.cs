/*
 * Once a minute, and only while AppProps.List_ApiUrls is empty, requests an API address and
 * assigns it to AppProps.ApiUrl. A logged-in session sends AppProps.ClientID. Otherwise the
 * request sends the hashed device ID used without authorization. If the address list has entries
 * afterwards, Ev_Enabled is raised. Stop clears the flag, and the loop exits after its current
 * one-minute delay.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using System;
using System.Threading.Tasks;
using EVRINO.Belsatix.Busines;
using EVRINO.Belsatix.Busines.Common;
using EVRINO.Belsatix.Common;
using EVRINO.Belsatix.App.Main.Common;

namespace EVRINO.Belsatix.App.Main.Processes.Timer
{
	public class Timer_ApiReset
	{
        private readonly ILogger _log;
        private Apis _bl_Apis;
        private bool _flag_runned = false;

        public event EventHandler Ev_Disabled;
        public event EventHandler Ev_Disabled_Inet;
        public event EventHandler Ev_Normal;
        public event EventHandler Ev_Enabled;

        public Timer_ApiReset()
		{
            _bl_Apis = new Apis();
            _log = AppLog.CreateLogger(GetType());
        }

        public async void Start()
        {
            // A second call to Start while the flag is still set returns immediately instead of
            // starting a second loop.
            if (!_flag_runned)
            {
                _flag_runned = true;
                while (_flag_runned)
                {
                    await Task.Run(MainAction);
                    await Task.Delay(60000);
                }
            }
        }

        public void Stop()
        {
            _flag_runned = false;
        }

        private void MainAction()
        {
            // A pass with a non-empty list does nothing, so no request is made while addresses are
            // known.
            if (AppProps.List_ApiUrls.Count == 0)
            {
                if (AppConfigWPF.IsLogined)
                {
                    AppProps.ApiUrl = _bl_Apis.GetApiUrl(AppProps.ClientID);
                }
                else
                {
                    AppProps.ApiUrl = _bl_Apis.GetApiUrl(null, AppConfigWPF.DeviceID_NoAuth_Hash);
                }
                // A refilled list means an address answered.
                if (AppProps.List_ApiUrls.Count > 0) Ev_Enabled?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
