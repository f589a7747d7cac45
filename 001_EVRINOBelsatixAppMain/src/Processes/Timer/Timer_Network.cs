/*
 * Refreshes network adapter details and the Wi-Fi access point list into AppDatas_Os, once or in a
 * loop with a 30-second pause, then raises Ev_Complete. Two flags record whether the loop or a
 * single run is active. Stop clears the loop flag so the loop exits after its current delay, and a
 * pass finishing with neither flag set stores its data but raises no event.
 */
using EVRINO.Belsatix.App.Main.Common;
using EVRINO.BelsaTix.Infos.OsParams;
using Microsoft.Extensions.Logging;
using EVRINO.Belsatix.Common;

namespace EVRINO.Belsatix.App.Main.Processes.Timer
{
    public class Timer_Network
    {
        private readonly ILogger _log;
        private readonly BL_Context_OsParams _bl;

        public Timer_Network()
        {
            _log = AppLog.CreateLogger(GetType());
            _log.LogTrace("Constructor");
            _bl = new BL_Context_OsParams();
        }

        #region Events
        public event EventHandler Ev_Complete;
        #endregion

        #region Props for Threads
        private bool _flag_runned = false;
        private bool _flag_runned_once = false;

        public async void Start()
        {
            _flag_runned = true;

            while (_flag_runned)
            {
                await Task.Run(MainAction);
                await Task.Delay(30000);
            }
        }

        public async void Start_Once()
        {
            _flag_runned_once = true;

            await Task.Run(MainAction);

            _flag_runned_once = false;
        }

        public void Stop()
        {
            _flag_runned = false;
        }
        #endregion

        private void MainAction()
        {
            DateTime _dtime_start = DateTime.Now;
            try
            {
                _log.LogDebug($"Start_Once {_dtime_start} {DateTime.Now.ToString("hh.mm.ss.ffffff")}");

                AppDatas_Os.NetInfo_Details = NetInfo_Details.GetData();

                AppDatas_Os.NetInfo_List_Wifi = NetInfo_Wifi.GetAccessPoints();

                // Both results are already stored at this point; only the notification is skipped
                // when neither mode is active.
                if (!_flag_runned_once && !_flag_runned)
                {
                    return;
                }

                Ev_Complete?.Invoke(this, new EventArgs());

                _log.LogDebug($"End {_dtime_start} {DateTime.Now.ToString("hh.mm.ss.ffffff")}");
            }
            catch (Exception ex)
            {
                // Any failure, including one thrown by a subscriber's handler, is logged here and
                // the loop still goes on to the next pass.
                _log.LogCritical(ex, "Ошибка в таймере редких программ");
            }
        }


    }
}
