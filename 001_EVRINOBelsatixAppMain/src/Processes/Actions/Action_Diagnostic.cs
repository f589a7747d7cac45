/*
 * Runs a staged PC diagnostic on a worker thread and stores each stage's findings in the shared
 * AppVars.Diagnostic_Result object. The stages are system files and registry, then browser data,
 * then autorun entries and services. Start_Once hands the work to MainAction through Task.Run;
 * MainAction replaces the result object, runs only the checks selected in CDiagnostic_Params, and
 * raises a Started and an Ended progress event around each step, plus one FullComplete event with
 * an overall state per block. Stop clears a running flag that MainAction polls between steps, and
 * the run then ends with Ev_Stopped and no saved report. A run that gets through every check saves
 * the result through the main window's report builder and then raises Ev_Complete.
 */
using EVRINO.Belsatix.App.Main.Common;
using EVRINO.Belsatix.App.Main.Models;
using EVRINO.Belsatix.App.Main.Common.Enums;
using EVRINO.Belsatix.App.Main.Models.Models_Enums;
using EVRINO.Belsatix.Busines.Definitions.Corrections;
using EVRINO.Belsatix.Common;
using EVRINO.BelsaTix.Infos.OsParams;
using EVRINO.BelsaTix.Infos.Diagnostics;
using EVRINO.BelsaTix.Infos.Diagnostics.Definitions;
using Microsoft.Extensions.Logging;

namespace EVRINO.Belsatix.App.Main.Processes.Actions
{
    /// <summary>
    /// Keeps no diagnostic data of its own: results go into AppVars.Diagnostic_Result. A later run,
    /// whether on this instance or another one, therefore replaces whatever an earlier run wrote
    /// there.
    /// </summary>
    public class Action_Diagnostic
    {

        /// <summary>
        /// Per-type logger; only the start, stop and finish lines of a run carry the run id, while
        /// step lines are logged without it.
        /// </summary>
        private readonly ILogger _log;
        private readonly BL_Context_OsParams _bl;

        public Action_Diagnostic()
        {
            _log = AppLog.CreateLogger(GetType());
            _log.LogTrace("Constructor");
            _bl = new BL_Context_OsParams();
        }


        #region Прогресс выполнения диагностики


        /// <summary>
        /// Running flag shared between the worker thread, which sets it and reads it at every
        /// checkpoint, and the caller's thread, which clears it through Stop. MainAction also
        /// clears it when a run finishes normally.
        /// </summary>
        private bool _flag_runned = false;
        /// <summary>
        /// Becomes true only when MainAction reaches its start-up step, not when Start_Once
        /// returns, and becomes false again after Stop or a normal finish.
        /// </summary>
        public bool Prop_IsStarted { get => _flag_runned; }


        /// <summary>
        /// All these events are raised on the Task.Run worker thread, so handlers that touch UI
        /// controls must marshal to the UI thread themselves. This one fires before the result
        /// object is replaced.
        /// </summary>
        public event EventHandler? Ev_Process_Started = null;
        /// <summary>
        /// Per-step progress signature. CurrentVal holds a summed file size for file checks and an
        /// item count for browser and program checks. CurrentCount holds a file or entry count
        /// where one exists; Started events pass null for both.
        /// </summary>
        public delegate void EvHandler_Progress(EActionDiagnostic_CurrentCheck CurrentCheck, EDiagnosticState CurrentState, decimal? CurrentVal, long? CurrentCount, string CurrentMessage);
        /// <summary>
        /// Raised when each step begins, always with state Warn and no values. The file-list scan
        /// raises it once per disk.
        /// </summary>
        public event EvHandler_Progress? Ev_SubProcess_Started = null;
        /// <summary>
        /// Raised when each step ends, always with state Good whatever was found. Only the
        /// block-level FullComplete event carries a state derived from the findings.
        /// </summary>
        public event EvHandler_Progress? Ev_SubProcess_Ended = null;
        /// <summary>
        /// Block-level signature, used once per finished block (System, Browsers, Programms). Every
        /// call in this class passes null values, so only the state and the message carry
        /// information.
        /// </summary>
        public delegate void EvHandler_Subprocess(EActionDiagnostic_Subprocess CurrentSubprocess, EDiagnosticState CurrentState, decimal? CurrentVal, long? CurrentCount, string CurrentMessage);
        public event EvHandler_Subprocess? Ev_SubProcess_FullComplete = null;

        /// <summary>
        /// Raised instead of Ev_Complete when a checkpoint finds the flag cleared. No report is
        /// saved, and AppVars.Diagnostic_Result keeps whatever the finished steps already wrote
        /// into it.
        /// </summary>
        public event EventHandler? Ev_Stopped = null;
        /// <summary>
        /// Raised only after a run has passed every checkpoint and the report save has returned.
        /// </summary>
        public event EventHandler? Ev_Complete = null;



        #endregion



        #region Выполнение диагностики


        /// <summary>
        /// Returns as soon as the work has been queued. Because the method is async void, the
        /// caller cannot await the run and exceptions from MainAction are not handed back to it, so
        /// the end of a run is known only through Ev_Complete or Ev_Stopped.
        /// </summary>
        public async void Start_Once(CDiagnostic_Params Params)
        {
            // Task.Run moves the blocking work, including the many one-second sleeps, off the
            // calling thread.
            await Task.Run(() => MainAction(Params));
        }


        /// <summary>
        /// Only requests a stop: the step now running completes, and MainAction returns at the next
        /// checkpoint. MainAction sets the flag to true when it starts, so a Stop issued before
        /// that point does not end the run.
        /// </summary>
        public void Stop()
        {
            _flag_runned = false;
        }



        /// <summary>
        /// Runs three blocks in a fixed order: System, Browsers, Programs. A block is entered only
        /// when at least one of its checks is selected, and each step is followed by a checkpoint
        /// that raises Ev_Stopped and returns if the flag was cleared. Each block adds its findings
        /// into a local figure and maps that figure to Good when it is zero, Warn when it is below
        /// the block's threshold, and Err when it reaches the threshold, for that block's
        /// FullComplete event.
        /// </summary>
        private void MainAction(CDiagnostic_Params Params)
        {
            // Random per-run id placed in front of the start, stop and finish log lines so that
            // the lines of one run can be grouped.
            string id = Guid.NewGuid().ToString();


            Ev_Process_Started?.Invoke(this, new EventArgs());
            // Replaces the shared result object, so a previous run's results are gone from this
            // point. Sections for checks that are not selected keep the defaults of a new object.
            AppVars.Diagnostic_Result = new();
            _log.LogDebug(id + " - Запуск диагностики 'Система'.");
            // The flag is set after the reset, so the checkpoint just below fires only if Stop
            // runs on another thread between these two lines.
            _flag_runned = true;

            // Проверка после старта
            if (_flag_runned == false)
            {
                _log.LogDebug(id + " - Выполнение диагностики 'Система' досрочно завершено принудительно.");
                Ev_Stopped?.Invoke(this, new EventArgs());
                return;
            }

            // Блок 'Система'
            #region Система
            if ((Params.Files_Garbage != false) || (Params.Files_Dublicates != false) || (Params.Files_Large != false) || (Params.Registry_Errors != false))
            {
                // 'Cистема'
                decimal val_general = 0;
                // The outer test uses != false while each step tests == true, so if these flags
                // are nullable, a null value opens the block without running that step.
                // val_general mixes units: summed garbage size, plus the number of duplicate
                // groups, plus summed large-file size. Registry findings are never added, so they
                // do not affect the System state.
                _log.LogDebug("Запуск проверки системы");

                // -ФайлыГарбаж
                if (Params.Files_Garbage == true)
                {
                    _log.LogInformation("Запуск проверки мусорных файлов");
                    Ev_SubProcess_Started?.Invoke(EActionDiagnostic_CurrentCheck.Files_Garbage, EDiagnosticState.Warn, null, null, "Проверка мусорных файлов");

                    // The garbage list is stored first. Its summed size is then computed twice
                    // from that stored list: once for the event and once for val_general.
                    AppVars.Diagnostic_Result.Files_Garbage = Diag_Files_Garbage.Get_TempDirs_Files();
                    // Each Thread.Sleep(1000) blocks the worker for one second. These pauses add a
                    // fixed amount of time to every step however little work was done, and they
                    // also delay the next checkpoint that could honour Stop.
                    Thread.Sleep(1000);
                    Ev_SubProcess_Ended?.Invoke(EActionDiagnostic_CurrentCheck.Files_Garbage, EDiagnosticState.Good, Diag_Files.Get_Files_SummSize(AppVars.Diagnostic_Result.Files_Garbage), AppVars.Diagnostic_Result.Files_Garbage.Count, "Найдено " + AppVars.Diagnostic_Result.Files_Garbage.Count + " файлов");
                    val_general += Diag_Files.Get_Files_SummSize(AppVars.Diagnostic_Result.Files_Garbage);
                    Thread.Sleep(1000);
                    _log.LogDebug("Окончание проверки мусорных файлов");
                }

                // Проверка после завершения "Мусорные файлы"
                if (_flag_runned == false)
                {
                    _log.LogDebug(id + " - Выполнение диагностики 'Система' досрочно завершено принудительно.");
                    Ev_Stopped?.Invoke(this, new EventArgs());
                    return;
                }

                // -ФайлыБольшие-и-Дубликаты
                List<string> list_filenames = new();
                // The file list is built once across all disks and shared by the duplicate and
                // large-file steps. It is filled whenever either step is selected, stays empty
                // otherwise, and neither step scans the disks again.
                if ((Params.Files_Dublicates == true) || (Params.Files_Large == true))
                {
                    // Disk names come from the shared AppDatas_Os.Disks collection. If that
                    // collection is empty, list_filenames stays empty and no per-disk events are
                    // raised.
                    foreach (var Disk in AppDatas_Os.Disks.Select(x => x.Name))
                    {

                        _log.LogDebug("Запуск получения списка файлов диска " + Disk);
                        // The per-disk events use the Files_Dublicates check id even when only the
                        // large-file check was selected.
                        Ev_SubProcess_Started?.Invoke(EActionDiagnostic_CurrentCheck.Files_Dublicates, EDiagnosticState.Warn, null, null, "Поиск файлов на диске " + Disk + " начат");

                        Thread.Sleep(1000);
                        // Each disk's file names are appended in disk order, so the list can grow
                        // as large as the total number of files found on every disk.
                        var tmp_List = Diag_Files.GetAllFiles(Disk);
                        list_filenames.AddRange(tmp_List);

                        Thread.Sleep(1000);
                        Ev_SubProcess_Ended?.Invoke(EActionDiagnostic_CurrentCheck.Files_Dublicates, EDiagnosticState.Good, null, null, "Поиск файлов на диске " + Disk + " завершен");

                        _log.LogDebug("Окончание получения списка файлов диска " + Disk);
                    }
                }

                // -Дубликаты
                if (Params.Files_Dublicates == true)
                {
                    // 1
                    _log.LogDebug("Запуск проверки дубликатов среди файлов");
                    Ev_SubProcess_Started?.Invoke(EActionDiagnostic_CurrentCheck.Files_Dublicates, EDiagnosticState.Warn, null, null, "Поиск дубликатов среди файлов");

                    Thread.Sleep(1000);
                    // First pass: candidates are grouped by file size only. Only the files
                    // returned inside these size groups move on to the slower hash pass.
                    var Temp_Summ = Diag_Files_Dublicates.GetDublicates_BySize(list_filenames);
                    _log.LogDebug("Окончание получения списка дубликатов по размеру файла");

                    Thread.Sleep(1000);
                    Ev_SubProcess_Ended?.Invoke(EActionDiagnostic_CurrentCheck.Files_Dublicates, EDiagnosticState.Good, null, null, "Поиск дубликатов среди завершен");

                    Thread.Sleep(1000);
                    Ev_SubProcess_Started?.Invoke(EActionDiagnostic_CurrentCheck.Files_Dublicates, EDiagnosticState.Warn, null, null, "Поиск дубликатов хешей файлов");

                    // 2
                    Thread.Sleep(1000);
                    _log.LogDebug("Начало получения списка хешей по размеру файла");
                    var new_list = new List<string>();
                    // Flattens the size groups into one list of file names. A file listed in a
                    // size group is passed on once for each group that contains it.
                    foreach (var item in Temp_Summ)
                    {
                        new_list.AddRange(item.List_FileNames);
                    }
                    // Second pass: compares hashes of the files passed on. Its result items become
                    // the stored duplicate list.
                    var Temp_Summ_2 = Diag_Files_Dublicates.GetDublicates_ByHash(new_list);
                    _log.LogDebug("Окончание получения списка хешей по размеру файла");
                    Thread.Sleep(1000);

                    AppVars.Diagnostic_Result.Files_Dublicates = Temp_Summ_2;

                    var new_list_2 = new List<string>();
                    // Collects the Lins_FileNames of every hash group so that the event can report
                    // the total size of all files involved. For example, two groups of 3 and 2
                    // files give a Count of 2 but a size summed over 5 files.
                    foreach (var item in Temp_Summ_2)
                    {
                        new_list_2.AddRange(item.Lins_FileNames);
                    }
                    Ev_SubProcess_Ended?.Invoke(EActionDiagnostic_CurrentCheck.Files_Dublicates, EDiagnosticState.Good, Diag_Files.Get_Files_SummSize(new_list_2), AppVars.Diagnostic_Result.Files_Dublicates.Count, "Найдено " + AppVars.Diagnostic_Result.Files_Dublicates.Count + " файлов");

                    // Adds the number of hash groups, not bytes, to val_general; in the example
                    // above this adds 2.
                    val_general += AppVars.Diagnostic_Result.Files_Dublicates.Count;
                    _log.LogDebug("Окончание проверки дубликатов");
                }

                // Проверка после завершения "Дубликаты"
                if (_flag_runned == false)
                {
                    _log.LogDebug(id + " - Выполнение диагностики 'Система' досрочно завершено принудительно.");
                    Ev_Stopped?.Invoke(this, new EventArgs());
                    return;
                }

                // -ФайлыБольшие
                if (Params.Files_Large == true)
                {
                    _log.LogDebug("Запуск проверки списка больших файлов");

                    Thread.Sleep(1000);
                    Ev_SubProcess_Started?.Invoke(EActionDiagnostic_CurrentCheck.Files_Dublicates, EDiagnosticState.Warn, null, null, "Поиск данных больших файлов");

                    Thread.Sleep(1000);
                    _log.LogDebug("Начало получения списка больших файлов");
                    // Reuses the shared list from the disk scan, so it sees exactly the files
                    // collected above.
                    var list = Diag_Files_Large.GetLargeFiles(list_filenames);
                    _log.LogDebug("Окончение получения списка больших файлов");

                    Thread.Sleep(1000);
                    AppVars.Diagnostic_Result.Files_Large = list;
                    // DefaultIfEmpty(0) makes an empty result sum to 0, both in the event value
                    // and in val_general.
                    Ev_SubProcess_Ended?.Invoke(EActionDiagnostic_CurrentCheck.Files_Large, EDiagnosticState.Good, AppVars.Diagnostic_Result.Files_Large.Select(x => x.Size).DefaultIfEmpty(0).Sum(), AppVars.Diagnostic_Result.Files_Large.Count, "Найдено " + AppVars.Diagnostic_Result.Files_Large.Count + " файлов");

                    val_general += AppVars.Diagnostic_Result.Files_Large.Select(x => x.Size).DefaultIfEmpty(0).Sum();
                }

                // Проверка после завершения "Большие"
                if (_flag_runned == false)
                {
                    _log.LogDebug(id + " - Выполнение диагностики 'Система' досрочно завершено принудительно.");
                    Ev_Stopped?.Invoke(this, new EventArgs());
                    return;
                }

                // - Реестр
                if (Params.Registry_Errors == true)
                {
                    _log.LogDebug("Начало проверки реестра - шаг 1");
                    Ev_SubProcess_Started?.Invoke(EActionDiagnostic_CurrentCheck.Registry_Errors, EDiagnosticState.Warn, null, null, "Поиск ошибок в реестре Step1");
                    Thread.Sleep(1000);
                    // The Step1 result becomes the stored registry list. Step2 items are appended
                    // to that same list, so Step1 must run first for the list to exist.
                    AppVars.Diagnostic_Result.Registry_Errors = Diag_Registry_Errors.GetRegistryErrors_Step1();
                    Ev_SubProcess_Ended?.Invoke(EActionDiagnostic_CurrentCheck.Registry_Errors, EDiagnosticState.Good, null, AppVars.Diagnostic_Result.Registry_Errors.Count, "Реестр проанализирован Step1");
                    _log.LogDebug("Окончание проверки реестра - шаг 1");

                    Thread.Sleep(1000);    
                    _log.LogDebug("Начало проверки реестра - шаг 2");
                    Ev_SubProcess_Started?.Invoke(EActionDiagnostic_CurrentCheck.Registry_Errors, EDiagnosticState.Warn, null, null, "Поиск ошибок в реестре Step2");
                    Thread.Sleep(1000);
                    var registry_errors_step2 = Diag_Registry_Errors.GetRegistryErrors_Step2();
                    AppVars.Diagnostic_Result.Registry_Errors.AddRange(registry_errors_step2);
                    // The event's count covers only the Step2 additions, while the stored list
                    // holds the items from both steps.
                    Ev_SubProcess_Ended?.Invoke(EActionDiagnostic_CurrentCheck.Registry_Errors, EDiagnosticState.Good, null, registry_errors_step2.Count, "Реестр проанализирован Step2");

                    Thread.Sleep(1000);
                    _log.LogDebug("Окончание проверки реестра - шаг 2");
                }

                EDiagnosticState tmp_state = EDiagnosticState._NotSet;
                // Worked example: garbage size 600, plus 3 duplicate groups, plus no large files,
                // gives 603, which is below 1000, so Warn. A total of 1000 or more gives Err. A
                // total of 0, which is also the result when only the registry check ran, gives
                // Good.
                if (val_general > 0)
                {
                    if (val_general < 1000)
                        tmp_state = EDiagnosticState.Warn;
                    else
                        tmp_state = EDiagnosticState.Err;
                }
                else
                    tmp_state = EDiagnosticState.Good;

                // Raised whenever the block was entered, even if no step inside it ran.
                Ev_SubProcess_FullComplete?.Invoke(EActionDiagnostic_Subprocess.System, tmp_state, null, null, "Проверка системы завершена");
                Thread.Sleep(1000);

                // Проверка после окончания "Система"
                if (_flag_runned == false)
                {
                    _log.LogDebug(id + " - Выполнение диагностики 'Система' досрочно завершено принудительно.");
                    Ev_Stopped?.Invoke(this, new EventArgs());
                    return;
                }
            }
            #endregion


            // Блок 'браузеры'
            #region Браузеры
            if ((Params.Browser_Chrome != null) || (Params.Browser_Edge != null) || (Params.Browser_Firefox != null) || (Params.Browser_Opera != null) || (Params.Browser_Yandex != null))
            {
                // The browser block opens when any browser parameter object is non-null. val adds
                // the cache, cookie and history counts of all browsers together. Each browser with
                // non-null parameters gets a fresh CDiagnostic_Browser, and only the counts of
                // checks that actually ran are set on it.
                decimal val = 0;

                // -ХРОМ
                if (Params.Browser_Chrome != null)
                    AppVars.Diagnostic_Result.Browser_Chrome = new CDiagnostic_Browser();


                // The null-conditional operator skips all three checks for a browser whose
                // parameters are null. The comparison with true is needed because ?. yields a
                // bool?.
                if (Params.Browser_Chrome?.Browser_Cache == true)
                {
                    Ev_SubProcess_Started?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Chrome, EDiagnosticState.Warn, null, null, "Анализ Chrome - Кэш");
                    // Chrome_Cache_Get is called twice: once for the stored count and once for
                    // val. Its work therefore runs twice per check, and the two numbers come from
                    // separate calls.
                    AppVars.Diagnostic_Result.Browser_Chrome.Cache_Count = Diag_Browsers_Chrome.Chrome_Cache_Get();
                    val += Diag_Browsers_Chrome.Chrome_Cache_Get();
                    // For browser steps the count travels in CurrentVal, and CurrentCount stays
                    // null.
                    Ev_SubProcess_Ended?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Chrome, EDiagnosticState.Good, AppVars.Diagnostic_Result.Browser_Chrome.Cache_Count, null, "Кэш Chrome проанализирован");
                    Thread.Sleep(1000);
                }

                // The same checkpoint follows every browser step. A stop here leaves the counts of
                // earlier browser steps in the result, with no report saved.
                if (_flag_runned == false)
                {
                    _log.LogDebug(id + " - Выполнение диагностики 'Система' досрочно завершено принудительно.");
                    Ev_Stopped?.Invoke(this, new EventArgs());
                    return;
                }

                if (Params.Browser_Chrome?.Browser_Cookies == true)
                {
                    Ev_SubProcess_Started?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Chrome, EDiagnosticState.Warn, null, null, "Анализ Chrome - Куки");
                    AppVars.Diagnostic_Result.Browser_Chrome.Cookie_Count = Diag_Browsers_Chrome.Chrome_Cookie_Get();
                    val += Diag_Browsers_Chrome.Chrome_Cookie_Get();
                    Ev_SubProcess_Ended?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Chrome, EDiagnosticState.Good, AppVars.Diagnostic_Result.Browser_Chrome.Cookie_Count, null, "Chrome куки проанализированы");
                    Thread.Sleep(1000);
                }

                if (_flag_runned == false)
                {
                    _log.LogDebug(id + " - Выполнение диагностики 'Система' досрочно завершено принудительно.");
                    Ev_Stopped?.Invoke(this, new EventArgs());
                    return;
                }

                if (Params.Browser_Chrome?.Browser_History == true)
                {
                    Ev_SubProcess_Started?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Chrome, EDiagnosticState.Warn, null, null, "Анализ Chrome - история");
                    AppVars.Diagnostic_Result.Browser_Chrome.History_Count = Diag_Browsers_Chrome.Chrome_History_Get();
                    val += Diag_Browsers_Chrome.Chrome_History_Get();
                    Ev_SubProcess_Ended?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Chrome, EDiagnosticState.Good, AppVars.Diagnostic_Result.Browser_Chrome.History_Count, null, "Chrome история проанализирована");
                    Thread.Sleep(1000);
                }

                if (_flag_runned == false)
                {
                    _log.LogDebug(id + " - Выполнение диагностики 'Система' досрочно завершено принудительно.");
                    Ev_Stopped?.Invoke(this, new EventArgs());
                    return;
                }

                // -ЭДЖ
                if (Params.Browser_Edge != null)
                    AppVars.Diagnostic_Result.Browser_Edge = new CDiagnostic_Browser();


                // Edge, Firefox, Opera and Yandex repeat the Chrome pattern: create the section,
                // run each selected check with its getter called twice, add the count to val, then
                // pass a checkpoint.
                if (Params.Browser_Edge?.Browser_Cache == true)
                {
                    Ev_SubProcess_Started?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Edge, EDiagnosticState.Warn, null, null, "Анализ Edge - Кэш");
                    AppVars.Diagnostic_Result.Browser_Edge.Cache_Count = Diag_Browsers_Edge.Edge_Cache_Get();
                    val += Diag_Browsers_Edge.Edge_Cache_Get();
                    Ev_SubProcess_Ended?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Edge, EDiagnosticState.Good, AppVars.Diagnostic_Result.Browser_Edge.Cache_Count, null, "Кэш Edge проанализирован");
                    Thread.Sleep(1000);
                }

                if (_flag_runned == false)
                {
                    _log.LogDebug(id + " - Выполнение диагностики 'Система' досрочно завершено принудительно.");
                    Ev_Stopped?.Invoke(this, new EventArgs());
                    return;
                }

                if (Params.Browser_Edge?.Browser_Cookies == true)
                {
                    Ev_SubProcess_Started?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Edge, EDiagnosticState.Warn, null, null, "Анализ Edge - Куки");
                    AppVars.Diagnostic_Result.Browser_Edge.Cookie_Count = Diag_Browsers_Edge.Edge_Cookie_Get();
                    val += Diag_Browsers_Edge.Edge_Cookie_Get();
                    Ev_SubProcess_Ended?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Edge, EDiagnosticState.Good, AppVars.Diagnostic_Result.Browser_Edge.Cookie_Count, null, "Edge куки проанализированы");
                    Thread.Sleep(1000);
                }

                if (_flag_runned == false)
                {
                    _log.LogDebug(id + " - Выполнение диагностики 'Система' досрочно завершено принудительно.");
                    Ev_Stopped?.Invoke(this, new EventArgs());
                    return;
                }

                if (Params.Browser_Edge?.Browser_History == true)
                {
                    Ev_SubProcess_Started?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Edge, EDiagnosticState.Warn, null, null, "Анализ Edge - история");
                    AppVars.Diagnostic_Result.Browser_Edge.History_Count = Diag_Browsers_Edge.Edge_History_Get();
                    val += Diag_Browsers_Edge.Edge_History_Get();
                    Ev_SubProcess_Ended?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Edge, EDiagnosticState.Good, AppVars.Diagnostic_Result.Browser_Edge.History_Count, null, "Edge история проанализирована");
                    Thread.Sleep(1000);
                }

                if (_flag_runned == false)
                {
                    _log.LogDebug(id + " - Выполнение диагностики 'Система' досрочно завершено принудительно.");
                    Ev_Stopped?.Invoke(this, new EventArgs());
                    return;
                }

                // -ФАЕРФОКС
                if (Params.Browser_Firefox != null)
                    AppVars.Diagnostic_Result.Browser_Firefox = new CDiagnostic_Browser();


                if (Params.Browser_Firefox?.Browser_Cache == true)
                {
                    Ev_SubProcess_Started?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Firefox, EDiagnosticState.Warn, null, null, "Анализ Firefox - Кэш");
                    AppVars.Diagnostic_Result.Browser_Firefox.Cache_Count = Diag_Browsers_Firefox.Firefox_Cache_Get();
                    val += Diag_Browsers_Firefox.Firefox_Cache_Get();
                    Ev_SubProcess_Ended?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Firefox, EDiagnosticState.Good, AppVars.Diagnostic_Result.Browser_Firefox.Cache_Count, null, "Кэш Firefox проанализирован");
                    Thread.Sleep(1000);
                }

                if (_flag_runned == false)
                {
                    _log.LogDebug(id + " - Выполнение диагностики 'Система' досрочно завершено принудительно.");
                    Ev_Stopped?.Invoke(this, new EventArgs());
                    return;
                }

                if (Params.Browser_Firefox?.Browser_Cookies == true)
                {
                    Ev_SubProcess_Started?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Firefox, EDiagnosticState.Warn, null, null, "Анализ Firefox - Куки");
                    AppVars.Diagnostic_Result.Browser_Firefox.Cookie_Count = Diag_Browsers_Firefox.Firefox_Cookie_Get();
                    val += Diag_Browsers_Firefox.Firefox_Cookie_Get();
                    Ev_SubProcess_Ended?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Firefox, EDiagnosticState.Good, AppVars.Diagnostic_Result.Browser_Firefox.Cookie_Count, null, "Firefox куки проанализированы");
                    Thread.Sleep(1000);
                }

                if (_flag_runned == false)
                {
                    _log.LogDebug(id + " - Выполнение диагностики 'Система' досрочно завершено принудительно.");
                    Ev_Stopped?.Invoke(this, new EventArgs());
                    return;
                }

                if (Params.Browser_Firefox?.Browser_History == true)
                {
                    Ev_SubProcess_Started?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Firefox, EDiagnosticState.Warn, null, null, "Анализ Firefox - история");
                    AppVars.Diagnostic_Result.Browser_Firefox.History_Count = Diag_Browsers_Firefox.Firefox_History_Get();
                    val += Diag_Browsers_Firefox.Firefox_History_Get();
                    Ev_SubProcess_Ended?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Firefox, EDiagnosticState.Good, AppVars.Diagnostic_Result.Browser_Firefox.History_Count, null, "Firefox история проанализирована");
                    Thread.Sleep(1000);
                }

                if (_flag_runned == false)
                {
                    _log.LogDebug(id + " - Выполнение диагностики 'Система' досрочно завершено принудительно.");
                    Ev_Stopped?.Invoke(this, new EventArgs());
                    return;
                }

                // -Опера
                if (Params.Browser_Opera != null)
                    AppVars.Diagnostic_Result.Browser_Opera = new CDiagnostic_Browser();


                if (Params.Browser_Opera?.Browser_Cache == true)
                {
                    Ev_SubProcess_Started?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Opera, EDiagnosticState.Warn, null, null, "Анализ Google Opera - Кэш");
                    AppVars.Diagnostic_Result.Browser_Opera.Cache_Count = Diag_Browsers_Opera.Opera_Cache_Get();
                    val += Diag_Browsers_Opera.Opera_Cache_Get();
                    Ev_SubProcess_Ended?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Opera, EDiagnosticState.Good, AppVars.Diagnostic_Result.Browser_Opera.Cache_Count, null, "Кэш Opera проанализирован");
                    Thread.Sleep(1000);
                }

                if (_flag_runned == false)
                {
                    _log.LogDebug(id + " - Выполнение диагностики 'Система' досрочно завершено принудительно.");
                    Ev_Stopped?.Invoke(this, new EventArgs());
                    return;
                }

                if (Params.Browser_Opera?.Browser_Cookies == true)
                {
                    Ev_SubProcess_Started?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Opera, EDiagnosticState.Warn, null, null, "Анализ Google Opera - Куки");
                    AppVars.Diagnostic_Result.Browser_Opera.Cookie_Count = Diag_Browsers_Opera.Opera_Cookie_Get();
                    val += Diag_Browsers_Opera.Opera_Cookie_Get();
                    Ev_SubProcess_Ended?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Opera, EDiagnosticState.Good, AppVars.Diagnostic_Result.Browser_Opera.Cookie_Count, null, "Opera куки проанализированы");
                    Thread.Sleep(1000);
                }

                if (_flag_runned == false)
                {
                    _log.LogDebug(id + " - Выполнение диагностики 'Система' досрочно завершено принудительно.");
                    Ev_Stopped?.Invoke(this, new EventArgs());
                    return;
                }

                if (Params.Browser_Opera?.Browser_History == true)
                {
                    Ev_SubProcess_Started?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Opera, EDiagnosticState.Warn, null, null, "Анализ Google Opera - история");
                    AppVars.Diagnostic_Result.Browser_Opera.History_Count = Diag_Browsers_Opera.Opera_History_Get();
                    val += Diag_Browsers_Opera.Opera_History_Get();
                    Ev_SubProcess_Ended?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Opera, EDiagnosticState.Good, AppVars.Diagnostic_Result.Browser_Opera.History_Count, null, "Opera история проанализирована");
                    Thread.Sleep(1000);
                }

                if (_flag_runned == false)
                {
                    _log.LogDebug(id + " - Выполнение диагностики 'Система' досрочно завершено принудительно.");
                    Ev_Stopped?.Invoke(this, new EventArgs());
                    return;
                }

                // -Яндекс
                if (Params.Browser_Yandex != null)
                    AppVars.Diagnostic_Result.Browser_Yandex = new CDiagnostic_Browser();


                if (Params.Browser_Yandex?.Browser_Cache == true)
                {
                    Ev_SubProcess_Started?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Yandex, EDiagnosticState.Warn, null, null, "Анализ Google Yandex - Кэш");
                    AppVars.Diagnostic_Result.Browser_Yandex.Cache_Count = Diag_Browsers_Yandex.Yandex_Cache_Get();
                    val += Diag_Browsers_Yandex.Yandex_Cache_Get();
                    Ev_SubProcess_Ended?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Yandex, EDiagnosticState.Good, AppVars.Diagnostic_Result.Browser_Yandex.Cache_Count, null, "Кэш Yandex проанализирован");
                    Thread.Sleep(1000);
                }

                if (_flag_runned == false)
                {
                    _log.LogDebug(id + " - Выполнение диагностики 'Система' досрочно завершено принудительно.");
                    Ev_Stopped?.Invoke(this, new EventArgs());
                    return;
                }

                if (Params.Browser_Yandex?.Browser_Cookies == true)
                {
                    Ev_SubProcess_Started?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Yandex, EDiagnosticState.Warn, null, null, "Анализ Google Yandex - Куки");
                    AppVars.Diagnostic_Result.Browser_Yandex.Cookie_Count = Diag_Browsers_Yandex.Yandex_Cookie_Get();
                    val += Diag_Browsers_Yandex.Yandex_Cookie_Get();
                    Ev_SubProcess_Ended?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Yandex, EDiagnosticState.Good, AppVars.Diagnostic_Result.Browser_Yandex.Cookie_Count, null, "Yandex куки проанализированы");
                    Thread.Sleep(1000);
                }

                if (_flag_runned == false)
                {
                    _log.LogDebug(id + " - Выполнение диагностики 'Система' досрочно завершено принудительно.");
                    Ev_Stopped?.Invoke(this, new EventArgs());
                    return;
                }

                if (Params.Browser_Yandex?.Browser_History == true)
                {
                    Ev_SubProcess_Started?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Yandex, EDiagnosticState.Warn, null, null, "Анализ Google Yandex - история");
                    AppVars.Diagnostic_Result.Browser_Yandex.History_Count = Diag_Browsers_Yandex.Yandex_History_Get();
                    val += Diag_Browsers_Yandex.Yandex_History_Get();
                    Ev_SubProcess_Ended?.Invoke(EActionDiagnostic_CurrentCheck.Browser_Yandex, EDiagnosticState.Good, AppVars.Diagnostic_Result.Browser_Yandex.History_Count, null, "Yandex история проанализирована");
                    Thread.Sleep(1000);
                }

                if (_flag_runned == false)
                {
                    _log.LogDebug(id + " - Выполнение диагностики 'Система' досрочно завершено принудительно.");
                    Ev_Stopped?.Invoke(this, new EventArgs());
                    return;
                }


                EDiagnosticState tmp_state = EDiagnosticState._NotSet;
                if (val > 0)
                {
                    // The threshold of 20 applies to all browsers combined, not to each one. For
                    // example, Chrome cache 5 plus cookies 10 gives 15, which is Warn; adding 6
                    // history entries gives 21, which is Err.
                    if (val < 20)
                        tmp_state = EDiagnosticState.Warn;
                    else
                        tmp_state = EDiagnosticState.Err;
                }
                else
                    tmp_state = EDiagnosticState.Good;

                // The Browsers FullComplete event carries only the combined state; the individual
                // counts stay in AppVars.Diagnostic_Result.
                Ev_SubProcess_FullComplete?.Invoke(EActionDiagnostic_Subprocess.Browsers, tmp_state, null, null, "Проверка браузеров завершена");
                Thread.Sleep(1000);


                // Проверка после окончания "Браузеры"
                if (_flag_runned == false)
                {
                    _log.LogDebug(id + " - Выполнение диагностики 'Система' досрочно завершено принудительно.");
                    Ev_Stopped?.Invoke(this, new EventArgs());
                    return;
                }
            }
            #endregion


            // Блок 'программы'
            #region Программы
            if ((Params.Soft_Autorun == true) || (Params.Soft_Services == true))
            {
                // Unlike the System block, this block opens only on true flags, matching its inner
                // tests. val adds the number of autorun entries and the number of services
                // returned.
                decimal val = 0;


                // Автозагрузка
                if (Params.Soft_Autorun == true)
                {
                    _log.LogDebug("Начало проверки списка автозагрузки");
                    Ev_SubProcess_Started?.Invoke(EActionDiagnostic_CurrentCheck.Soft_Autorun, EDiagnosticState.Warn, null, null, "Проверка автозагрузки");
                    Thread.Sleep(1000);
                    // GetAutoruns_All is called twice, once to store the list and once for its
                    // count, so the two counts come from separate calls.
                    AppVars.Diagnostic_Result.Soft_Autorun = Diag_Programms_Autorun.GetAutoruns_All();
                    val += Diag_Programms_Autorun.GetAutoruns_All().Count;
                    Ev_SubProcess_Ended?.Invoke(EActionDiagnostic_CurrentCheck.Soft_Autorun, EDiagnosticState.Good, AppVars.Diagnostic_Result.Soft_Autorun.Count, null, "Автозагрузка проверена");
                    Thread.Sleep(1000);
                    _log.LogDebug("Окончание проверки списка автозагрузки");
                }

                // Проверка после окончания "Автозагрузка"
                if (_flag_runned == false)
                {
                    _log.LogDebug(id + " - Выполнение диагностики 'Система' досрочно завершено принудительно.");
                    Ev_Stopped?.Invoke(this, new EventArgs());
                    return;
                }


                // -Службы
                if (Params.Soft_Services == true)
                {
                    _log.LogDebug("Начало проверки служб");
                    Ev_SubProcess_Started?.Invoke(EActionDiagnostic_CurrentCheck.Soft_Services, EDiagnosticState.Warn, null, null, "Проверка системных служб");
                    Thread.Sleep(1000);
                    // GetNotNeeded is likewise called twice: the first result is stored, and the
                    // second supplies the count added to val.
                    AppVars.Diagnostic_Result.Soft_Services = Diag_Programms_Services.GetNotNeeded();
                    val += Diag_Programms_Services.GetNotNeeded().Count;
                    Ev_SubProcess_Ended?.Invoke(EActionDiagnostic_CurrentCheck.Soft_Services, EDiagnosticState.Good, AppVars.Diagnostic_Result.Soft_Services.Count, null, "Службы проверены");
                    Thread.Sleep(1000);
                    _log.LogDebug("Начало проверки служб");
                }

                EDiagnosticState tmp_state = EDiagnosticState._NotSet;
                if (val > 0)
                {
                    // Worked example: 12 autorun entries plus 9 services gives 21, which is Err;
                    // 12 autorun entries alone give Warn; zero of both gives Good.
                    if (val < 20)
                        tmp_state = EDiagnosticState.Warn;
                    else
                        tmp_state = EDiagnosticState.Err;
                }
                else
                    tmp_state = EDiagnosticState.Good;

                Ev_SubProcess_FullComplete?.Invoke(EActionDiagnostic_Subprocess.Programms, tmp_state, null, null, "Проверка программ завершена");
                Thread.Sleep(1000);

                // Проверка после окончания "Программы"
                if (_flag_runned == false)
                {
                    _log.LogDebug(id + " - Выполнение диагностики 'Система' досрочно завершено принудительно.");
                    Ev_Stopped?.Invoke(this, new EventArgs());
                    return;
                }
            }
            #endregion



            // Окончание выполнения диагностики.
            _flag_runned = false;
            // The flag is cleared before the report is saved, so Prop_IsStarted already reads
            // false while the report is written and when Ev_Complete fires.
            _log.LogDebug(id + " - Успешное окончание диагностики 'Система'.");

            // Запись в историю выполнения
            MainWindow.Data_Action_ReportBuilder.Save_Report_Diagnostic(AppVars.Diagnostic_Result);


            // Raised after the save returns, so handlers see the saved result. If the save throws,
            // this event is not raised.
            Ev_Complete?.Invoke(this, new EventArgs());
        }

        #endregion

    }
}
