/*
 * Refreshes AppDatas_Os.List_Programms_Processes from Programms_Processes.GetList, once or in a
 * loop with a 10-second pause, and raises Ev_Complete after each pass that succeeds. Stop clears
 * the flag so the loop exits after its current delay. Start_Once runs one pass without setting the
 * flag, so Prop_IsStarted reflects only the loop.
 */
using EVRINO.Belsatix.App.Main.Common;
using EVRINO.BelsaTix.Infos.OsParams;
using Microsoft.Extensions.Logging;
using EVRINO.Belsatix.Common;

namespace EVRINO.Belsatix.App.Main.Processes.Timer
{
    public class Timer_Programms_Processes
    {
        public readonly ILogger _log;
        private readonly BL_Context_OsParams _bl;

        public Timer_Programms_Processes()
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

        public bool Prop_IsStarted
        {
            get { return _flag_runned; }
        }
        #endregion

        #region Main Actions
        public async void Start_Once()
        {
            await Task.Run(MainAction);
        }

        public async void Start()
        {
            _flag_runned = true;

            while (_flag_runned)
            {
                await Task.Run(MainAction);
                await Task.Delay(10000);
            }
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

                // The list is replaced by reference on each pass.
                AppDatas_Os.List_Programms_Processes = Programms_Processes.GetList();

                // If GetList throws, the old list stays and no event is raised; any exception
                // here, including one from a subscriber, is caught below without being logged.
                Ev_Complete?.Invoke(this, new EventArgs());

                _log.LogDebug($"End {_dtime_start} {DateTime.Now.ToString("hh.mm.ss.ffffff")}");
            }
            catch (Exception)
            {
            }

        }



    }
}
