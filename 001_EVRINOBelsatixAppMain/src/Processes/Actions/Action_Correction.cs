/*
 * Runs one correction pass on a thread-pool thread, driven by the selections in a
 * CCorrection_Params. It works through three phases in a fixed order: system (file deletions by
 * category and registry entries), browsers (cache, cookies and history steps per browser), and
 * programs (disabling autoruns and stopping services). Each outcome is recorded into the shared
 * AppVars.Correction_Report, which is replaced at the start of every run. Progress and phase
 * boundaries are announced through events, and Stop clears a flag that is polled between stages. A
 * completed pass saves the report and raises Ev_Ended, while a stopped pass raises Ev_Stopped,
 * skips the save and leaves the report partly filled.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Threading.Tasks;
using EVRINO.Belsatix.App.Main.Common;
using EVRINO.Belsatix.App.Main.Common.Enums;
using EVRINO.Belsatix.Busines.Definitions.Corrections;
using EVRINO.BelsaTix.Infos.Corrections;
using EVRINO.BelsaTix.Infos.OsParams;
using static EVRINO.BelsaTix.Infos.Corrections.Corr_Files;

namespace EVRINO.Belsatix.App.Main.Processes.Actions
{
    /// <summary>
    /// One instance can be started repeatedly through Start_Once. Its only cross-thread state is
    /// _flag_runned, which the worker thread reads and Stop writes.
    /// </summary>
    public class Action_Correction
    {
        private readonly ILogger _log;
        private readonly BL_Context_OsParams _bl;

        /// <summary>
        /// Set true when MainAction begins its work, and set false by Stop or at normal completion.
        /// The worker reads it after each garbage or duplicate file and between stages to decide
        /// whether to abandon the run.
        /// </summary>
        private bool _flag_runned;
        /// <summary>
        /// Mirrors _flag_runned. It stays false until the worker thread reaches the point where
        /// MainAction sets the flag, so it can still read false just after Start_Once returns.
        /// </summary>
        public bool Prop_IsStarted => _flag_runned;


        /// <summary>
        /// Raised from the worker thread at the very start of MainAction, before the report is
        /// reset. Every event here fires on that thread, not on the thread that called Start_Once.
        /// </summary>
        public event EventHandler Ev_Started;
        /// <summary>
        /// Carries the current category and a 1-based count of items handled in it. For three
        /// garbage files the values are 1, 2 and 3, each sent after that file's outcome is already
        /// in the report.
        /// </summary>
        public event EvHandler_Progress Ev_Progress;
        /// <summary>
        /// Raised once a category's loop or browser block has finished. Categories with null or
        /// empty input raise neither this event nor any progress.
        /// </summary>
        public event EvHandler_Progress_End Ev_Progress_End;
        /// <summary>
        /// Brackets the System, Browsers and Programms phases. Start is always sent with
        /// EDiagnosticState._NotSet.
        /// </summary>
        public event EvHandler_Subprocess Ev_SubProcess_Start;
        /// <summary>
        /// Always sent with EDiagnosticState.Good, whatever the per-item outcomes. Failures are
        /// visible only in the report's error lists.
        /// </summary>
        public event EvHandler_Subprocess Ev_SubProcess_End;
        /// <summary>
        /// Raised instead of Ev_Ended when a stop check finds the flag cleared. After it, neither
        /// the report save nor Ev_Ended happens.
        /// </summary>
        public event EventHandler Ev_Stopped;
        /// <summary>
        /// Raised only after the report has been saved at the end of a full pass.
        /// </summary>
        public event EventHandler Ev_Ended;



        /// <summary>
        /// The logger is created for the runtime type. Every log call below uses ?., so a null
        /// logger simply turns logging off.
        /// </summary>
        public Action_Correction()
        {
            _log = EVRINO.Belsatix.Common.AppLog.CreateLogger(GetType());
            _log?.LogTrace("Constructor");
            _bl = new BL_Context_OsParams();
        }




        /// <summary>
        /// Returns to the caller at the first await, so the caller is not blocked while MainAction
        /// runs on the thread pool. Nothing follows the await, so the run's outcome reaches the
        /// caller only through Ev_Ended or Ev_Stopped.
        /// </summary>
        public async void Start_Once(CCorrection_Params Params)
        {
            await Task.Run(() => MainAction(Params));
        }
        /// <summary>
        /// Only clears the flag and does not wait. A deletion, browser step or service stop already
        /// under way finishes first, and the run ends at the next check. The large-file, registry,
        /// autorun and service loops are checked only after the whole loop ends.
        /// </summary>
        public void Stop()
        {
            _flag_runned = false;
        }



        /// <summary>
        /// The body is a linear sequence of stages, each guarded by a null-and-count or null check
        /// on its input. Each stage is followed by a stop check that returns early. Changing the
        /// order of stages changes the order of events the UI receives.
        /// </summary>
        private void MainAction(CCorrection_Params Params)
        {
            // A fresh GUID per run prefixes the debug log lines, so the start and stop messages of
            // one run can be matched.
            string _id = Guid.NewGuid().ToString();
            Ev_Started?.Invoke(this, new EventArgs());
            // Replacing the shared report here means any reader of AppVars.Correction_Report sees
            // an empty report from this point on. Results from a previous run are discarded even
            // if this run is later stopped.
            AppVars.Correction_Report = new Busines.Definitions.Corrections.CCorrection_Report();
            _log?.LogDebug($"{_id} - Запуск диагностики 'Система'.");
            _flag_runned = true;
            // The System phase starts before any input is examined, so it is announced even when
            // every system list is null or empty.
            Ev_SubProcess_Start?.Invoke(EActionDiagnostic_Subprocess.System, Models_Enums.EDiagnosticState._NotSet);
            #region *** Корректировка: Ошибки реестра ***
            // ***** ФАЙЛЫ: Мусорные *****
            if (Params.List_FilesGarbage_ToDel != null && Params.List_FilesGarbage_ToDel.Count > 0)
            {
                // This counter is local to the garbage loop and is reset for each category, so
                // progress values restart at 1 per category.
                int _i = 0;
                foreach (var _item_file in Params.List_FilesGarbage_ToDel)
                {
                    _i++;
                    // Any state other than Deleted is filed as an error, so the report splits
                    // every input file into exactly one of the two lists.
                    EFileDeleteState _result_state = Corr_Files.Delete(_item_file);
                    if (_result_state == EFileDeleteState.Deleted)
                    {
                        AppVars.Correction_Report.List_FilesGarbage_Deleted.Add(_item_file);
                        _log?.LogInformation($"Удаление файла прошло хорошо");
                    }
                    else
                    {
                        AppVars.Correction_Report.List_FilesGarbage_Deleted_Error.Add(_item_file);
                        _log?.LogError($"Удаление файла прошло с ошибкой");
                    }
                    // A 20 ms pause per file, so 50 files add about one second. Here the pause
                    // comes before the stop check, while the duplicate loop pauses after it.
                    System.Threading.Thread.Sleep(20);
                    // Sent after the outcome has been added, so a handler reading the report
                    // during this event already sees the current file.
                    Ev_Progress?.Invoke(Common.Enums.EActionDiagnostic_CurrentCheck.Files_Garbage, _i);
                    // Проверяем что процесс еще активен
                    if (!_flag_runned)
                    {
                        // Returning here skips Ev_SubProcess_End for System, all later stages, the
                        // report save and Ev_Ended.
                        _log?.LogDebug($"{_id} - Выполнение корректировки 'Система' досрочно завершено принудительно.");
                        Ev_Stopped?.Invoke(this, new EventArgs());
                        return;
                    }
                }
                // Follows the last file and comes before the 200 ms pause. This sequence is
                // skipped entirely when a stop occurs inside the loop.
                Ev_Progress_End?.Invoke(Common.Enums.EActionDiagnostic_CurrentCheck.Files_Garbage);
                System.Threading.Thread.Sleep(200);
            }
            // Проверяем что процесс еще активен
            if (!_flag_runned)
            {
                // Catches a stop that arrived during the final pause or between stages. It is also
                // reached when the garbage list was null or empty.
                _log?.LogDebug($"{_id} - Выполнение корректировки 'Система' досрочно завершено принудительно.");
                Ev_Stopped?.Invoke(this, new EventArgs());
                return;
            }
            // ***** ФАЙЛЫ: Дубликаты *****
            if (Params.List_FilesDublicates_ToDel != null && Params.List_FilesDublicates_ToDel.Count > 0)
            {
                // Same pattern as the garbage loop, filling the duplicate lists of the report.
                int _i = 0;
                foreach (var _item_file in Params.List_FilesDublicates_ToDel)
                {
                    _i++;
                    EFileDeleteState _result_state = Corr_Files.Delete(_item_file);
                    if (_result_state == EFileDeleteState.Deleted)
                    {
                        AppVars.Correction_Report.List_FilesDublicates_Deleted.Add(_item_file);
                        _log?.LogInformation($"Удаление файла прошло хорошо");
                    }
                    else
                    {
                        AppVars.Correction_Report.List_FilesDublicates_Deleted_Error.Add(_item_file);
                        _log?.LogError($"Удаление файла прошло с ошибкой");
                    }
                    // Progress is sent before the stop check, so the UI sees the count for the
                    // last file handled even on a stopped run.
                    Ev_Progress?.Invoke(Common.Enums.EActionDiagnostic_CurrentCheck.Files_Dublicates, _i);
                    // Проверяем что процесс еще активен
                    if (!_flag_runned)
                    {
                        _log?.LogDebug($"{_id} - Выполнение корректировки 'Система' досрочно завершено принудительно.");
                        Ev_Stopped?.Invoke(this, new EventArgs());
                        return;
                    }
                    // The pause comes after the stop check, so a stop ends the loop without the
                    // extra 20 ms wait.
                    System.Threading.Thread.Sleep(20);
                }
                Ev_Progress_End?.Invoke(Common.Enums.EActionDiagnostic_CurrentCheck.Files_Dublicates);
                System.Threading.Thread.Sleep(20);
            }
            // Проверяем что процесс еще активен
            if (!_flag_runned)
            {
                _log?.LogDebug($"{_id} - Выполнение корректировки 'Система' досрочно завершено принудительно.");
                Ev_Stopped?.Invoke(this, new EventArgs());
                return;
            }
            // ***** ФАЙЛЫ: Большие *****
            if (Params.List_FilesLarge_ToDel != null && Params.List_FilesLarge_ToDel.Count > 0)
            {
                // Same deletion pattern, but there is no check inside the loop, so all listed
                // large files are processed before a stop can take effect.
                int _i = 0;
                foreach (var _item_file in Params.List_FilesLarge_ToDel)
                {
                    _i++;
                    EFileDeleteState _result_state = Corr_Files.Delete(_item_file);
                    if (_result_state == EFileDeleteState.Deleted)
                    {
                        AppVars.Correction_Report.List_FilesLarge_Deleted.Add(_item_file);
                        _log?.LogInformation($"Удаление файла прошло хорошо");
                    }
                    else
                    {
                        AppVars.Correction_Report.List_FilesLarge_Deleted_Error.Add(_item_file);
                        _log?.LogError($"Удаление файла прошло с ошибкой");
                    }
                    Ev_Progress?.Invoke(Common.Enums.EActionDiagnostic_CurrentCheck.Files_Large, _i);
                    System.Threading.Thread.Sleep(20);
                }
                Ev_Progress_End?.Invoke(Common.Enums.EActionDiagnostic_CurrentCheck.Files_Large);
                // Mirrors the 200 ms pause after the garbage category.
                System.Threading.Thread.Sleep(200);
            }
            // Проверяем что процесс еще активен
            if (!_flag_runned)
            {
                _log?.LogDebug($"{_id} - Выполнение корректировки 'Система' досрочно завершено принудительно.");
                Ev_Stopped?.Invoke(this, new EventArgs());
                return;
            }
            // ***** РЕЕСТР: Ошибки *****
            if (Params.List_Registry_ToDel != null && Params.List_Registry_ToDel.Count > 0)
            {
                // Registry entries are strings here, and progress counts them from 1 like the file
                // loops.
                int _i = 0;
                foreach (string _item_error in Params.List_Registry_ToDel)
                {
                    _i++;
                    var _result_state = false;
                    if (_result_state)
                    {
                        AppVars.Correction_Report.List_Registry_Deleted.Add(_item_error);
                    }
                    else
                    {
                        AppVars.Correction_Report.List_Registry_Deleted_Error.Add(_item_error);
                    }
                    // Uses the Registry_Errors category. The loop is not interrupted by Stop.
                    Ev_Progress?.Invoke(Common.Enums.EActionDiagnostic_CurrentCheck.Registry_Errors, _i);
                    System.Threading.Thread.Sleep(20);
                }
                Ev_Progress_End?.Invoke(Common.Enums.EActionDiagnostic_CurrentCheck.Registry_Errors);
                System.Threading.Thread.Sleep(200);
            }
            // Проверяем что процесс еще активен
            Ev_SubProcess_End?.Invoke(EActionDiagnostic_Subprocess.System, Models_Enums.EDiagnosticState.Good);
            // The System end event has already been raised above, so a stop detected here follows
            // a complete System start and end pair.
            if (!_flag_runned)
            {
                _log?.LogDebug($"{_id} - Выполнение корректировки 'Система' досрочно завершено принудительно.");
                Ev_Stopped?.Invoke(this, new EventArgs());
                return;
            }
            #endregion
            #region *** Корректировка: Браузеры ***
            // Pauses 200 ms before the Browsers phase begins.
            System.Threading.Thread.Sleep(200);
            Ev_SubProcess_Start?.Invoke(EActionDiagnostic_Subprocess.Browsers, Models_Enums.EDiagnosticState._NotSet);
            // ***** ХРОМ *****
            if (Params.Browser_Chrome != null)
            {
                // A browser's report entry is created only when that browser's params object is
                // present. With a null params object the entry stays as the freshly created report
                // left it.
                AppVars.Correction_Report.Browser_Chrome = new CCorrection_Report_Browser();
                // Counts the enabled options among cache, cookies and history. With cookies and
                // history enabled, progress goes 1, 1, 2, because the cookie step reports twice.
                int _i = 0;
                if (Params.Browser_Chrome.Browser_Cache)
                {
                    _i++;
                    // Each enabled option runs one call, stores its result in the matching report
                    // field, reports progress, then pauses one second.
                    var _result_state_chrome_cache = Corr_Browsers_Chrome.Chrome_Cache_Del();
                    AppVars.Correction_Report.Browser_Chrome.Browser_Cache_Deleted = _result_state_chrome_cache;
                    Ev_Progress?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Chrome, _i);
                    System.Threading.Thread.Sleep(1000);
                }
                if (Params.Browser_Chrome.Browser_Cookies)
                {
                    _i++;
                    var _result_state_chrome_cookies = Corr_Browsers_Chrome.Chrome_Cookie_Del();
                    AppVars.Correction_Report.Browser_Chrome.Browser_Cookies_Deleted = _result_state_chrome_cookies;
                    Ev_Progress?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Chrome, _i);
                    System.Threading.Thread.Sleep(1000);
                    // The fields clean-up runs only when cookies are selected, and its return
                    // value is not recorded. The progress that follows repeats the cookie step's
                    // count.
                    Corr_Browsers_Chrome.Chrome_Fields_Del();
                    Ev_Progress?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Chrome, _i);
                    System.Threading.Thread.Sleep(1000);
                }
                if (Params.Browser_Chrome.Browser_History)
                {
                    _i++;
                    var _result_state_chrome_history = Corr_Browsers_Chrome.Chrome_History_Del();
                    AppVars.Correction_Report.Browser_Chrome.Browser_History_Deleted = _result_state_chrome_history;
                    Ev_Progress?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Chrome, _i);
                    System.Threading.Thread.Sleep(1000);
                }
                // Raised even when no option was enabled, provided the params object exists. In
                // that case no progress precedes it.
                Ev_Progress_End?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Chrome);
            }
            // Проверяем что процесс еще активен
            if (!_flag_runned)
            {
                _log?.LogDebug($"{_id} - Выполнение корректировки 'Система' досрочно завершено принудительно.");
                Ev_Stopped?.Invoke(this, new EventArgs());
                return;
            }
            // ***** ЭДЖ *****
            if (Params.Browser_Edge != null)
            {
                // Same three optional steps as the block above, using Corr_Browsers_Edge and
                // filling Browser_Edge in the report.
                AppVars.Correction_Report.Browser_Edge = new CCorrection_Report_Browser();
                int _i = 0;
                if (Params.Browser_Edge.Browser_Cache)
                {
                    _i++;
                    var _result_state_chrome_cache = Corr_Browsers_Edge.Edge_Cache_Del();
                    AppVars.Correction_Report.Browser_Edge.Browser_Cache_Deleted = _result_state_chrome_cache;
                    Ev_Progress?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Edge, _i);
                    System.Threading.Thread.Sleep(1000);
                }
                if (Params.Browser_Edge.Browser_Cookies)
                {
                    _i++;
                    var _result_state_chrome_cookies = Corr_Browsers_Edge.Edge_Cookie_Del();
                    AppVars.Correction_Report.Browser_Edge.Browser_Cookies_Deleted = _result_state_chrome_cookies;
                    Ev_Progress?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Edge, _i);
                    System.Threading.Thread.Sleep(1000);
                    Corr_Browsers_Edge.Edge_Fields_Del();
                    Ev_Progress?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Edge, _i);
                    System.Threading.Thread.Sleep(1000);
                }
                if (Params.Browser_Edge.Browser_History)
                {
                    _i++;
                    var _result_state_chrome_history = Corr_Browsers_Edge.Edge_History_Del();
                    AppVars.Correction_Report.Browser_Edge.Browser_History_Deleted = _result_state_chrome_history;
                    Ev_Progress?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Edge, _i);
                    System.Threading.Thread.Sleep(1000);
                }
                Ev_Progress_End?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Edge);
            }
            // Проверяем что процесс еще активен
            if (!_flag_runned)
            {
                _log?.LogDebug($"{_id} - Выполнение корректировки 'Система' досрочно завершено принудительно.");
                Ev_Stopped?.Invoke(this, new EventArgs());
                return;
            }
            // ***** Фаерфокс *****
            if (Params.Browser_Firefox != null)
            {
                // Same steps again, using Corr_Browsers_Firefox and the Browser_Firefox report
                // entry.
                AppVars.Correction_Report.Browser_Firefox = new CCorrection_Report_Browser();
                int _i = 0;
                if (Params.Browser_Firefox.Browser_Cache)
                {
                    _i++;
                    var _result_state_chrome_cache = Corr_Browsers_Firefox.Firefox_Cache_Del();
                    AppVars.Correction_Report.Browser_Firefox.Browser_Cache_Deleted = _result_state_chrome_cache;
                    Ev_Progress?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Firefox, _i);
                    System.Threading.Thread.Sleep(1000);
                }
                if (Params.Browser_Firefox.Browser_Cookies)
                {
                    _i++;
                    var _result_state_chrome_cookies = Corr_Browsers_Firefox.Firefox_Cookie_Del();
                    AppVars.Correction_Report.Browser_Firefox.Browser_Cookies_Deleted = _result_state_chrome_cookies;
                    Ev_Progress?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Firefox, _i);
                    System.Threading.Thread.Sleep(1000);
                    Corr_Browsers_Firefox.Firefox_Fields_Del();
                    Ev_Progress?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Firefox, _i);
                    System.Threading.Thread.Sleep(1000);
                }
                if (Params.Browser_Firefox.Browser_History)
                {
                    _i++;
                    var _result_state_chrome_history = Corr_Browsers_Firefox.Firefox_History_Del();
                    AppVars.Correction_Report.Browser_Firefox.Browser_History_Deleted = _result_state_chrome_history;
                    Ev_Progress?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Firefox, _i);
                    System.Threading.Thread.Sleep(1000);
                }
                Ev_Progress_End?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Firefox);
            }
            // Проверяем что процесс еще активен
            if (!_flag_runned)
            {
                _log?.LogDebug($"{_id} - Выполнение корректировки 'Система' досрочно завершено принудительно.");
                Ev_Stopped?.Invoke(this, new EventArgs());
                return;
            }
            // ***** Опера *****
            if (Params.Browser_Opera != null)
            {
                // Same steps using Corr_Browsers_Opera. This block differs from the others only in
                // a two-second pause after the history step.
                AppVars.Correction_Report.Browser_Opera = new CCorrection_Report_Browser();
                int _i = 0;
                if (Params.Browser_Opera.Browser_Cache)
                {
                    _i++;
                    var _result_state_chrome_cache = Corr_Browsers_Opera.Opera_Cache_Del();
                    AppVars.Correction_Report.Browser_Opera.Browser_Cache_Deleted = _result_state_chrome_cache;
                    Ev_Progress?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Opera, _i);
                    System.Threading.Thread.Sleep(1000);
                }
                if (Params.Browser_Opera.Browser_Cookies)
                {
                    _i++;
                    var _result_state_chrome_cookies = Corr_Browsers_Opera.Opera_Cookie_Del();
                    AppVars.Correction_Report.Browser_Opera.Browser_Cookies_Deleted = _result_state_chrome_cookies;
                    Ev_Progress?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Opera, _i);
                    System.Threading.Thread.Sleep(1000);
                    Corr_Browsers_Opera.Opera_Fields_Del();
                    Ev_Progress?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Opera, _i);
                    System.Threading.Thread.Sleep(1000);
                }
                if (Params.Browser_Opera.Browser_History)
                {
                    _i++;
                    var _result_state_chrome_history = Corr_Browsers_Opera.Opera_History_Del();
                    AppVars.Correction_Report.Browser_Opera.Browser_History_Deleted = _result_state_chrome_history;
                    Ev_Progress?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Opera, _i);
                    // Two seconds here, where the other browser history steps pause for one.
                    System.Threading.Thread.Sleep(2000);
                }
                Ev_Progress_End?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Opera);
            }
            // Проверяем что процесс еще активен
            if (!_flag_runned)
            {
                _log?.LogDebug($"{_id} - Выполнение корректировки 'Система' досрочно завершено принудительно.");
                Ev_Stopped?.Invoke(this, new EventArgs());
                return;
            }
            // ***** Браузер *****
            if (Params.Browser_Yandex != null)
            {
                // Same steps using Corr_Browsers_Yandex and the Browser_Yandex report entry.
                AppVars.Correction_Report.Browser_Yandex = new CCorrection_Report_Browser();
                int _i = 0;
                if (Params.Browser_Yandex.Browser_Cache)
                {
                    _i++;
                    var _result_state_chrome_cache = Corr_Browsers_Yandex.Yandex_Cache_Del();
                    AppVars.Correction_Report.Browser_Yandex.Browser_Cache_Deleted = _result_state_chrome_cache;
                    Ev_Progress?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Yandex, _i);
                    System.Threading.Thread.Sleep(1000);
                }
                if (Params.Browser_Yandex.Browser_Cookies)
                {
                    _i++;
                    var _result_state_chrome_cookies = Corr_Browsers_Yandex.Yandex_Cookie_Del();
                    AppVars.Correction_Report.Browser_Yandex.Browser_Cookies_Deleted = _result_state_chrome_cookies;
                    Ev_Progress?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Yandex, _i);
                    System.Threading.Thread.Sleep(1000);
                    Corr_Browsers_Yandex.Yandex_Fields_Del();
                    Ev_Progress?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Yandex, _i);
                    System.Threading.Thread.Sleep(1000);
                }
                if (Params.Browser_Yandex.Browser_History)
                {
                    _i++;
                    var _result_state_chrome_history = Corr_Browsers_Yandex.Yandex_History_Del();
                    AppVars.Correction_Report.Browser_Yandex.Browser_History_Deleted = _result_state_chrome_history;
                    Ev_Progress?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Yandex, _i);
                    System.Threading.Thread.Sleep(1000);
                }
                Ev_Progress_End?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Yandex);

            }
            // Проверяем что процесс еще активен
            Ev_SubProcess_End?.Invoke(EActionDiagnostic_Subprocess.Browsers, Models_Enums.EDiagnosticState.Good);
            // The Programms phase is announced before this stop check. A stop detected here
            // therefore leaves Programms started with no matching end event.
            Ev_SubProcess_Start?.Invoke(EActionDiagnostic_Subprocess.Programms, Models_Enums.EDiagnosticState._NotSet);
            if (!_flag_runned)
            {
                _log?.LogDebug($"{_id} - Выполнение корректировки 'Система' досрочно завершено принудительно.");
                Ev_Stopped?.Invoke(this, new EventArgs());
                return;
            }
            #endregion
            #region *** Корректировка: Программы ***
            // Each entry is passed to Corr_Programms_Autorun.Disable, and its bool result decides
            // which of the two report lists receives the entry.
            if (Params.List_ProgrammsAutoruns_ToStop != null && Params.List_ProgrammsAutoruns_ToStop.Count > 0)
            {
                int _i = 0;
                foreach (string _item in Params.List_ProgrammsAutoruns_ToStop)
                {
                    _i++;
                    bool _flag_result = Corr_Programms_Autorun.Disable(_item);
                    if (_flag_result)
                        AppVars.Correction_Report.List_ProgrammsAutoruns_Stoped.Add(_item);
                    else
                        AppVars.Correction_Report.List_ProgrammsAutoruns_Stoped_Error.Add(_item);
                    Ev_Progress?.Invoke(EActionDiagnostic_CurrentCheck.Soft_Autorun, _i);
                    // A 200 ms pause per autorun entry, with no stop check until the loop ends.
                    System.Threading.Thread.Sleep(200);
                }
                Ev_Progress_End?.Invoke(EActionDiagnostic_CurrentCheck.Soft_Autorun);
            }
            // Проверяем что процесс еще активен
            if (!_flag_runned)
            {
                _log?.LogDebug($"{_id} - Выполнение корректировки 'Система' досрочно завершено принудительно.");
                Ev_Stopped?.Invoke(this, new EventArgs());
                return;
            }
            // ***** сЛУЖБЫ *****
            if (Params.List_ProgrammsServices_ToStop != null && Params.List_ProgrammsServices_ToStop.Count > 0)
            {
                int _i = 0;
                foreach (string _item in Params.List_ProgrammsServices_ToStop)
                {
                    _i++;
                    // The bool result from Corr_Programms_Services.Stop files the name into the
                    // stopped list or the error list.
                    bool _flag_result = Corr_Programms_Services.Stop(_item);
                    if (_flag_result)
                        AppVars.Correction_Report.List_ProgrammsServices_Stopped.Add(_item);
                    else
                        AppVars.Correction_Report.List_ProgrammsServices_Stopped_Error.Add(_item);
                    Ev_Progress?.Invoke(EActionDiagnostic_CurrentCheck.Soft_Services, _i);
                    // One second per service, so five services add about five seconds of waiting.
                    System.Threading.Thread.Sleep(1000);
                }
                Ev_Progress_End?.Invoke(EActionDiagnostic_CurrentCheck.Soft_Services);
            }
            // Like the other phase ends, this is reported as Good regardless of how many items
            // went to error lists.
            Ev_SubProcess_End?.Invoke(EActionDiagnostic_Subprocess.Programms, Models_Enums.EDiagnosticState.Good);
            #endregion
            // Cleared before the save, so Prop_IsStarted already reads false while the report is
            // being saved and while Ev_Ended handlers run.
            _flag_runned = false;
            // The report is saved only on this path. Every early return above leaves it unsaved,
            // although AppVars.Correction_Report still holds the partial results.
            MainWindow.Data_Action_ReportBuilder.Save_Report_Correction(AppVars.Correction_Report);
            Ev_Ended?.Invoke(this, new EventArgs());
        }



        /// <summary>
        /// CurrentVal is nullable decimal, but every call site passes the int item counter, which
        /// converts implicitly.
        /// </summary>
        public delegate void EvHandler_Progress(EActionDiagnostic_CurrentCheck CurrentCorrect, decimal? CurrentVal);
        public delegate void EvHandler_Progress_End(EActionDiagnostic_CurrentCheck CurrentCorrect);
        /// <summary>
        /// Used for both phase start and phase end, paired with a state value.
        /// </summary>
        public delegate void EvHandler_Subprocess(EActionDiagnostic_Subprocess CurrentSubprocess, Models_Enums.EDiagnosticState CurrentState);
    }
}
