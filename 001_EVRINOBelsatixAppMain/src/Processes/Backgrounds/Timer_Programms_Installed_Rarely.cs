/*
 * Every thirty seconds, or once through Start_Once, rebuilds AppDatas_Os.List_Programms_Rarely
 * from the full installed-programs list and then raises Ev_Complete. Stop clears the flag, and the
 * loop ends after its current pass and delay.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using EVRINO.BelsaTix.Infos.OsParams;
using Microsoft.Extensions.Logging;
using EVRINO.Belsatix.App.Main.Common;
using EVRINO.Belsatix.Common;

namespace EVRINO.Belsatix.App.Main.Processes.Backgrounds
{
	public class Timer_Programms_Installed_Rarely
	{
        public readonly ILogger _log;
        private readonly BL_Context_OsParams _bl;

        private bool _flag_runned = false;
        /// <summary>
        /// True from the moment Start is called until Stop is called.
        /// </summary>
        public bool Prop_IsStarted { get { return _flag_runned; } }

        public event EventHandler Ev_Complete;

        public Timer_Programms_Installed_Rarely()
        {
            _log = AppLog.CreateLogger(GetType());
            _log.LogTrace("Constructor");

            _bl = new BL_Context_OsParams();
        }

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
                await Task.Delay(30000);
            }
        }
        public void Stop()
        {
            _flag_runned = false;
        }

        private void MainAction()
        {
            DateTime now = DateTime.Now;
            try
            {
                _log.LogDebug($"Start_Once {now} {DateTime.Now:hh.mm.ss.ffffff}");

                // Keeps only entries that are not null and have no Date_Install. For example, from
                // [null, a program with an install date, a program without one], only the third
                // entry is kept.
                AppDatas_Os.List_Programms_Rarely = Programms.GetList().Where(x => x is not null && x.Date_Install is null).ToList();
                // Raised on the worker thread, and only if fetching and filtering did not throw.
                Ev_Complete?.Invoke(this, new EventArgs());

                _log.LogDebug($"End {now} {DateTime.Now:hh.mm.ss.ffffff}");
            }
            catch (Exception ex)
            {
                // A failure is logged, and the previous contents of List_Programms_Rarely stay in
                // place.
                _log.LogCritical(ex, "Ошибка в таймере редких программ");
            }
        }
    }
}
