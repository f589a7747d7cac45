/*
 * Lists disks, once or in a loop with a 5-second pause, attaches current read and write speeds
 * looked up in AppVars.HardwaresData.Prop_Speeds, publishes the list as AppDatas_Os.Disks and
 * raises Ev_Complete. Stop ends the loop after its current delay. Start_Once does not touch the
 * run flag, so Prop_IsStarted reports only the loop.
 */
using EVRINO.Belsatix.App.Main.Common;
using EVRINO.BelsaTix.Infos.OsParams;
using EVRINO.BelsaTix.Infos.OsParams.Definitions;
using Microsoft.Extensions.Logging;
using EVRINO.Belsatix.Common;

namespace EVRINO.Belsatix.App.Main.Processes.Timer
{
    public class Timer_Os_Disk
    {
        private readonly ILogger _log;
        private readonly BL_Context_OsParams _bl;

        public Timer_Os_Disk()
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
                await Task.Delay(5000);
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

                List<CDiskInfo> disks = Sysinfo_Disk.GetDisks();

                List<CDiskInfo> new_disks = new List<CDiskInfo>();

                // A speed is found by substring match on its key, which must contain the disk's
                // PhyzicalName and either "Read" or "Writ".
                var pairs = AppVars.HardwaresData.Prop_Speeds;

                // Поиск
                foreach (var elem in disks)
                {
                    // The first matching value is used, and 0 when none matches; with PhyzicalName
                    // disk0, a key "disk0 Read" holding 12.5 gives 12.5, while no write key gives
                    // 0.
                    decimal read_speed = (decimal)pairs
                        .Where(x => x.Key.Contains(elem.PhyzicalName) && x.Key.Contains("Read"))
                        .Select(x => x.Value)
                        .DefaultIfEmpty(0)
                        .FirstOrDefault();

                    elem.CurrentSpeed_Read = read_speed;

                    decimal write_speed = (decimal)pairs
    .Where(x => x.Key.Contains(elem.PhyzicalName) && x.Key.Contains("Writ"))
    .Select(x => x.Value)
    .DefaultIfEmpty(0)
    .FirstOrDefault();

                    elem.CurrentSpeed_Write = write_speed;

                    // Each disk object is updated in place and then collected, so the published
                    // list holds the same objects GetDisks returned.
                    new_disks.Add(elem);
                }

                // The previous list is replaced by reference, not edited.
                AppDatas_Os.Disks = new_disks;

                Ev_Complete?.Invoke(this, new EventArgs());

                _log.LogDebug($"End {_dtime_start} {DateTime.Now.ToString("hh.mm.ss.ffffff")}");
            }
            catch (Exception ex)
            {
                // A failed pass is logged, leaves the previous Disks list in place and raises no
                // event.
                _log.LogCritical(ex, "Ошибка в таймере Дисков");
            }

        }
    }
}
