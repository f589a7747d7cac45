/*
 * Keeps AppDatas_Os.List_Programms_Services filled from Programms_Services.GetList(null, false)
 * and raises Ev_Complete after each refresh. Start repeats MainAction on a thread-pool thread with
 * a 10-second wait between passes while _flag_runned stays true. Stop clears the flag, and
 * Start_Once runs a single pass. Ev_Complete handlers run on that thread-pool thread.
 */
using Microsoft.Extensions.Logging;
using EVRINO.Belsatix.App.Main.Common;
using EVRINO.Belsatix.Common;
using EVRINO.BelsaTix.Infos.OsParams;

namespace EVRINO.Belsatix.App.Main.Processes.Timer
{
    /// <summary>
    /// Класс для отладки таймера
    /// </summary>
    public class Timer_Programms_Services
    {
        public readonly ILogger _log;

        private readonly BL_Context_OsParams _bl;

        //--------Внешние данные
        /// <summary>
        ///  Флаг работы таймера
        /// </summary>
        public bool Prop_IsStarted => _flag_runned;

        //--------Флаги
        private bool _flag_runned = false;

        //--------События
        /// <summary>
        /// Обработчик окончания цикла таймера
        /// </summary>
        public event EventHandler? Ev_Complete;

        //---------
        /// <summary>
        /// Конструктор
        /// </summary>
        public Timer_Programms_Services()
        {
            _log = AppLog.CreateLogger(GetType());
            _log.LogTrace("Constructor");
            _bl = new BL_Context_OsParams();
        }

        //---------
        public async void Start_Once()
        {
            await Task.Run(MainAction);
        }

        //---------
        /// <summary>
        /// Запук таймера, асинхронно, в отдельном Task
        /// </summary>
        public async void Start()
        {
            // The flag is set before the first check, so a Stop called before Start has no lasting
            // effect.
            _flag_runned = true;
            while (_flag_runned)
            {
                await Task.Run(MainAction);
                await Task.Delay(10000);
            }
        }

        //---------
        /// <summary>
        /// Останов таймера
        /// </summary>
        public void Stop()
        {
            _flag_runned = false;
        }

        //---------
        /// <summary>
        /// Внутренний обработчик
        /// </summary>
        private void MainAction()
        {
            // ddd is taken once and printed in both debug lines so each start can be matched to
            // its end. hh prints a 12-hour clock.
            DateTime ddd = DateTime.Now;
            try
            {
                _log.LogDebug($"Start_Once {ddd} {DateTime.Now:hh.mm.ss.ffffff}");
                //^^^^^^^^^^^^^^^^^^^^^^^
                AppDatas_Os.List_Programms_Services = Programms_Services.GetList(null, false);
                //^^^^^^^^^^^^^^^^^^^^^^^
                Ev_Complete?.Invoke(this, new EventArgs());
                _log.LogDebug($"End {ddd} {DateTime.Now:hh.mm.ss.ffffff}");

            }
            catch (Exception ee)
            {
                // Failures in the fetch or in an Ev_Complete handler are logged as critical. A
                // fetch failure leaves the previous list in place, and no event is raised for that
                // pass.
                _log.LogCritical(ee, "Ошибка в таймере сервисов");
            }
        }
    }
}
