/*
 * Keeps the shared list of autorun programs up to date in the background. MainAction reads the
 * programs through Programms_Autoruns.GetAutoRunApps, stores the list in
 * AppDatas_Os.List_Programm_Autoruns and then raises Ev_Complete. Start_Once runs one pass on a
 * thread-pool thread. Start repeats the pass every ten seconds until Stop clears the flag.
 */
using System;
using System.Threading.Tasks;
using EVRINO.BelsaTix.Infos.OsParams;
using EVRINO.Belsatix.App.Main.Common;
using Microsoft.Extensions.Logging;
using EVRINO.Belsatix.Common;

namespace EVRINO.Belsatix.App.Main.Processes.Backgrounds
{
	public class Timer_Programms_Autorun
	{
        public readonly ILogger _log;
        private readonly BL_Context_OsParams _bl;

        /// <summary>
        /// Start and Stop share this flag. The loop tests it only before each pass, so after Stop
        /// the current pass and its ten-second delay still finish.
        /// </summary>
        private bool _flag_runned = false;
        public bool Prop_IsStarted { get { return _flag_runned; } }

        public event EventHandler Ev_Complete;

        public Timer_Programms_Autorun()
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
                await Task.Delay(10000);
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

                AppDatas_Os.List_Programm_Autoruns = Programms_Autoruns.GetAutoRunApps();
                // Handlers run on the worker thread from Task.Run, not on the UI thread.
                Ev_Complete?.Invoke(this, new EventArgs());

                _log.LogDebug($"End {now} {DateTime.Now:hh.mm.ss.ffffff}");
            }
            catch (Exception ex)
            {
                // A failing pass is only logged and skips Ev_Complete; the loop in Start goes on
                // to the next pass.
                _log.LogCritical(ex, "Ошибка в таймере автозапуска");
            }
        }
    }
}
