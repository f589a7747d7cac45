/*
 * Samples per-process network traffic, once or in a loop with a 30-second pause, stores the raw
 * list and a per-name summary in AppDatas_Os, and raises Ev_Complete. Prop_IsStarted and
 * Prop_IsStarted_Once expose the run flags, and a pass that ends with both cleared stores its data
 * but skips the event.
 */
using EVRINO.Belsatix.App.Main.Common;
using EVRINO.BelsaTix.Infos.OsParams;
using Microsoft.Extensions.Logging;
using EVRINO.Belsatix.Common;

namespace EVRINO.Belsatix.App.Main.Processes.Timer
{
    public class Timer_Network_Processes
    {
        private readonly ILogger _log;
        private readonly BL_Context_OsParams _bl;

        public Timer_Network_Processes()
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

        public bool Prop_IsStarted
        {
            get { return _flag_runned; }
        }

        public bool Prop_IsStarted_Once
        {
            get { return _flag_runned_once; }
        }
        #endregion

        #region Main Actions
        public async void Start_Once()
        {
            // Start_Once also sets and later clears _flag_runned, so calling it while Start is
            // looping ends that loop after its current delay.
            _flag_runned = true;
            _flag_runned_once = true;
            await Task.Run(MainAction);
            _flag_runned_once = false;
            _flag_runned = false;

        }

        public async void Start()
        {
            _flag_runned = true;

            while (_flag_runned)
            {
                await Task.Run(MainAction);
                await Task.Delay(30000);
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

                AppDatas_Os.NetInfo_List_Processes = NetInfo_Processes.GetNetProcesses();

                // i is captured by the projection and advanced once per group when ToList runs, so
                // IDs are 0, 1, 2 in first-seen name order, assigned before filtering.
                int i = 0;
                // Rows sharing a Name are merged and their speeds summed; for example A with
                // download 5, A with 3 and B with 0 give A (ID 0, download 8) and B (ID 1,
                // download 0).
                var summs = AppDatas_Os.NetInfo_List_Processes
                        .GroupBy(p => p.Name)
                        .Select(g => new EVRINO.BelsaTix.Infos.OsParams.Definitions.CNetInfo_Processes
                        {
                            ID = i++,
                            Name = g.First().Name,
                            Speed_Download = g.Sum(p => p.Speed_Download),
                            Speed_Upload = g.Sum(p => p.Speed_Upload),
                            Speed_Total = g.Sum(p => p.Speed_Total),
                        }).ToList();

                // Only download speed decides what is kept: in the example B is dropped,
                // upload-only processes disappear, and the surviving IDs can have gaps.
                summs = summs
                        .Where(p => p.Speed_Download > 0)
                        .ToList();

                AppDatas_Os.NetInfo_List_Processes_Summs = summs;
                if (!_flag_runned_once && !_flag_runned)
                {
                    return;
                }

                Ev_Complete?.Invoke(this, new EventArgs());

                _log.LogDebug($"End {_dtime_start} {DateTime.Now.ToString("hh.mm.ss.ffffff")}");
            }
            catch (Exception ex)
            {
                // A null process list makes GroupBy throw; that and any handler failure is logged
                // here.
                _log.LogCritical(ex, "Ошибка в таймере сетевых процессов");
            }

        }

    }
}
