/*
 * Keeps the shared list of installed programs up to date in the background. MainAction calls
 * Programms.GetList, stores the result in AppDatas_Os.List_Programms and raises Ev_Complete.
 * Start_Once runs one pass on a thread-pool thread. Start repeats the pass every thirty seconds
 * until Stop clears the flag.
 */
using System;
using System.Threading.Tasks;
using EVRINO.BelsaTix.Infos.OsParams;
using Microsoft.Extensions.Logging;
using EVRINO.Belsatix.App.Main.Common;
using EVRINO.Belsatix.Common;

namespace EVRINO.Belsatix.App.Main.Processes.Backgrounds
{
	public class Timer_Programms_Installed
	{
        public readonly ILogger _log;
        private readonly BL_Context_OsParams _bl;

        /// <summary>
        /// The loop tests this flag only before each pass, so after Stop the running pass and its
        /// thirty-second delay still complete.
        /// </summary>
        private bool _flag_runned = false;
        public bool Prop_IsStarted { get { return _flag_runned; } }

        public event EventHandler Ev_Complete;

        public Timer_Programms_Installed()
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

                AppDatas_Os.List_Programms = Programms.GetList();
                // Handlers are invoked on the Task.Run worker thread.
                Ev_Complete?.Invoke(this, new EventArgs());

                _log.LogDebug($"End {now} {DateTime.Now:hh.mm.ss.ffffff}");
            }
            catch (Exception ex)
            {
                // An exception is logged as critical, and Ev_Complete is not raised for that pass.
                _log.LogCritical(ex, "Ошибка в таймере установленных программ");
            }
        }
    }
}
