/*
 * Drives the diagnostic page. Start resets the three result sections (system, browser, programs)
 * and the two stages of buttons and headings, and disables any section none of whose checks is
 * selected in AppVars.Diagnostic_Params. It then creates a shared Action_Diagnostic on MainWindow
 * and subscribes to its progress events before starting it. Each event carries a check or
 * subprocess id and updates the matching section through Dispatcher.Invoke, while two page fields
 * collect problem counts and sizes that each full-complete event writes to the footer and then
 * clears. When the run completes the stage-2 panels open, and the cleaning button turns
 * AppVars.Diagnostic_Result into AppVars.Correction_Params before raising its event.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using EVRINO.Belsatix.App.Main.Common;
using EVRINO.Belsatix.App.Main.Common.Enums;
using EVRINO.Belsatix.App.Main.Models.Models_Enums;
using EVRINO.Belsatix.App.Main.Processes.Actions;
using EVRINO.Belsatix.Busines.Definitions.Corrections;
using EVRINO.Belsatix.Common.Helpers;
using EVRINO.BelsaTix.Infos.Diagnostics.Definitions;

namespace EVRINO.Belsatix.App.Main.Pages
{
    /// <summary>
    /// Interaction logic for Page_Diagnostic.xaml
    /// </summary>
    public partial class Page_Diagnostic : UserControl
    {
        private readonly ILogger _log;

        /// <summary>
        /// Running problem total shared by all three sections. Browser and program handlers add the
        /// rounded CurrentVal and finished system checks add CurrentCount. It is zeroed in Start
        /// and after each subprocess fully completes.
        /// </summary>
        private long _problems_count;
        /// <summary>
        /// Running size total, added only from the CurrentVal of finished system checks. It is
        /// shown in the system footer via H_Size.Get_Size and cleared together with
        /// _problems_count.
        /// </summary>
        private decimal _problems_size;

        public Page_Diagnostic()
        {
            InitializeComponent();
        }

        #region Внешние методы и свойства

        /// <summary>
        /// Raised by the matching button handlers below, passing on the original click args; the
        /// page itself does no navigation.
        /// </summary>
        public event RoutedEventHandler Ev_GoBack;
        public event RoutedEventHandler Ev_Cleaning;
        public event RoutedEventHandler Ev_SettingFixes;
        public event RoutedEventHandler Ev_Cancel;


        /// <summary>
        /// Ev_NoParameters is raised from Start with null args when no diagnostic option is
        /// selected; Ev_DiagnosticStart is raised first thing in Start.
        /// </summary>
        public event RoutedEventHandler Ev_NoParameters;
        public event RoutedEventHandler Ev_DiagnosticStart;


        /// <summary>
        /// Can be called again for a new run, because it resets every counter, section and panel
        /// height it uses before starting the diagnostic.
        /// </summary>
        public void Start()
        {
            // Raised before any reset, so a handler still sees the previous run's state on the
            // page.
            Ev_DiagnosticStart?.Invoke(this, new RoutedEventArgs());

            // Сбрасываем данные по проблемам
            this._problems_count = 0;
            // Reset here because the totals carry over between handler calls; a run that ended
            // without a full-complete event would otherwise leak its totals into the next run.
            this._problems_size = 0;

            // Hide end text and clear state, placeholder and footer so no section still shows a
            // previous run's results.
            DiagnosticSection_System.Prop_ShowEndText = false;
            DiagnosticSection_Browser.Prop_ShowEndText = false;
            DiagnosticSection_Program.Prop_ShowEndText = false;

            DiagnosticSection_System.Prop_State = EDiagnosticState.Default;
            DiagnosticSection_Browser.Prop_State = EDiagnosticState.Default;
            DiagnosticSection_Program.Prop_State = EDiagnosticState.Default;

            DiagnosticSection_System.Prop_TextNA = "Ожидание...";
            DiagnosticSection_Browser.Prop_TextNA = "Ожидание...";
            DiagnosticSection_Program.Prop_TextNA = "Ожидание...";

            DiagnosticSection_System.Prop_Footer = "";
            DiagnosticSection_Browser.Prop_Footer = "";
            DiagnosticSection_Program.Prop_Footer = "";

            // Анимации верхних/нижних блоков
            AnimateHeight(StackPanel_GoBack, 0);
            // Stage-1 layout: back panel collapsed, first button row at 52 and first heading at
            // 36. Data_Action_Diagnostic_Ev_Complete swaps these heights for stage 2.
            AnimateHeight(StackPanel_ButtonsStage1, 52);
            AnimateHeight(StackPanel_ButtonsStage2, 0);
            AnimateHeight(StackPanel_TopTextStage1, 36);
            AnimateHeight(StackPanel_TopTextStage2, 0);

            // Настраиваем начальное состояние разделов
            if (!AppVars.Diagnostic_Params.Files_Garbage && !AppVars.Diagnostic_Params.Files_Dublicates && !AppVars.Diagnostic_Params.Files_Large && !AppVars.Diagnostic_Params.Registry_Errors)
            {
                // The system section covers files and registry and is disabled only when all four
                // of those flags are false.
                DiagnosticSection_System.Prop_TextNA = "Проверка отключена";
                DiagnosticSection_System.Prop_State = EDiagnosticState.Disabled;
            }
            // Browsers are selected by a non-null per-browser params object rather than a flag, so
            // null for all five disables the section.
            if (AppVars.Diagnostic_Params.Browser_Chrome == null && AppVars.Diagnostic_Params.Browser_Edge == null && AppVars.Diagnostic_Params.Browser_Firefox == null && AppVars.Diagnostic_Params.Browser_Opera == null && AppVars.Diagnostic_Params.Browser_Yandex == null)
            {
                DiagnosticSection_Browser.Prop_TextNA = "Проверка отключена";
                DiagnosticSection_Browser.Prop_State = EDiagnosticState.Disabled;
            }
            // The programs section needs autorun or services checking enabled.
            if (!AppVars.Diagnostic_Params.Soft_Autorun && !AppVars.Diagnostic_Params.Soft_Services)
            {
                DiagnosticSection_Program.Prop_TextNA = "Проверка отключена";
                DiagnosticSection_Program.Prop_State = EDiagnosticState.Disabled;
            }

            // Стартуем диагностику
            if (AppVars.Diagnostic_Params.OneOfParamsTrue())
            {
                // Each run replaces the shared MainWindow instance with a new one. All handlers
                // are attached before Start_Once so events raised once the run begins reach this
                // page.
                MainWindow.Data_Action_Diagnostic = new Action_Diagnostic();
                MainWindow.Data_Action_Diagnostic.Ev_Process_Started += Data_Action_Diagnostic_Ev_Process_Started;
                MainWindow.Data_Action_Diagnostic.Ev_SubProcess_Started += Data_Action_Diagnostic_Ev_SubProcess_Started;
                MainWindow.Data_Action_Diagnostic.Ev_SubProcess_Ended += Data_Action_Diagnostic_Ev_SubProcess_Ended;
                MainWindow.Data_Action_Diagnostic.Ev_Complete += Data_Action_Diagnostic_Ev_Complete;
                MainWindow.Data_Action_Diagnostic.Ev_SubProcess_FullComplete += Data_Action_Diagnostic_Ev_SubProcess_FullComplete;
                MainWindow.Data_Action_Diagnostic.Start_Once(AppVars.Diagnostic_Params);
            }
            else
            {
                _log?.LogWarning("Не выбран ни один из параметров диагностики");
                // Passes null instead of RoutedEventArgs, so a handler must not read its args.
                Ev_NoParameters?.Invoke(this, null);
            }
        }

        #endregion

        #region Обработчики событий диагностики

        private void Data_Action_Diagnostic_Ev_Process_Started(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Handles the start of one check. It routes by check id to one of three sections, turns
        /// that section's waiting indicator on, and shows the incoming state and message.
        /// </summary>
        private void Data_Action_Diagnostic_Ev_SubProcess_Started(EActionDiagnostic_CurrentCheck CurrentCheck, EDiagnosticState CurrentState, decimal? CurrentVal, long? CurrentCount, string CurrentMessage)
        {
            switch (CurrentCheck)
            {
                case EActionDiagnostic_CurrentCheck.Files_Garbage:
                case EActionDiagnostic_CurrentCheck.Files_Dublicates:
                case EActionDiagnostic_CurrentCheck.Files_Large:
                case EActionDiagnostic_CurrentCheck.Registry_Errors:
                    // Section controls belong to the UI thread, so updates go through
                    // Dispatcher.Invoke, which runs the lambda there and blocks the caller until
                    // it has finished.
                    Dispatcher.Invoke(() =>
                    {
                        DiagnosticSection_System.Prop_ShowWaiting = true;
                        DiagnosticSection_System.Prop_State = CurrentState;
                        DiagnosticSection_System.Prop_Text = CurrentMessage ?? "";
                        // The system footer shows only the size but is written when either total
                        // is positive; before any system check has ended both are zero and the
                        // footer stays empty.
                        if (this._problems_count > 0 || this._problems_size > 0) DiagnosticSection_System.Prop_Footer = "Найдено: " + H_Size.Get_Size(this._problems_size);
                    });
                    break;
                case EActionDiagnostic_CurrentCheck.Browser_Chrome:
                case EActionDiagnostic_CurrentCheck.Browser_Edge:
                case EActionDiagnostic_CurrentCheck.Browser_Firefox:
                case EActionDiagnostic_CurrentCheck.Browser_Opera:
                case EActionDiagnostic_CurrentCheck.Browser_Yandex:
                    // Math.Round on a decimal rounds halves to even, so a CurrentVal of 2.5 adds
                    // 2, 3.5 adds 4 and 2.4 adds 2.
                    if (CurrentVal != null) this._problems_count += (int)Math.Round((decimal)CurrentVal);
                    Dispatcher.Invoke(() =>
                    {
                        DiagnosticSection_Browser.Prop_ShowWaiting = true;
                        DiagnosticSection_Browser.Prop_State = CurrentState;
                        DiagnosticSection_Browser.Prop_Text = CurrentMessage ?? "";
                        // Browser and program footers show the bare running count; the labelled
                        // form is written only on full completion.
                        DiagnosticSection_Browser.Prop_Footer = $"{this._problems_count}";
                    });
                    break;
                case EActionDiagnostic_CurrentCheck.Soft_Autorun:
                case EActionDiagnostic_CurrentCheck.Soft_Services:
                    // Same counting as browsers: CurrentVal, not CurrentCount, feeds the count.
                    if (CurrentVal != null) this._problems_count += (int)Math.Round((decimal)CurrentVal);
                    Dispatcher.Invoke(() =>
                    {
                        DiagnosticSection_Program.Prop_ShowWaiting = true;
                        DiagnosticSection_Program.Prop_State = CurrentState;
                        DiagnosticSection_Program.Prop_Text = CurrentMessage ?? "";
                        DiagnosticSection_Program.Prop_Footer = $"{this._problems_count}";
                    });
                    break;
            }
        }

        /// <summary>
        /// Handles the end of one check with the same routing as the start handler. It turns the
        /// waiting indicator off, and for system checks it adds CurrentVal as size and CurrentCount
        /// as count.
        /// </summary>
        private void Data_Action_Diagnostic_Ev_SubProcess_Ended(EActionDiagnostic_CurrentCheck CurrentCheck, EDiagnosticState CurrentState, decimal? CurrentVal, long? CurrentCount, string CurrentMessage)
        {
            switch (CurrentCheck)
            {
                case EActionDiagnostic_CurrentCheck.Files_Garbage:
                case EActionDiagnostic_CurrentCheck.Files_Dublicates:
                case EActionDiagnostic_CurrentCheck.Files_Large:
                case EActionDiagnostic_CurrentCheck.Registry_Errors:
                    // Example: garbage ends with CurrentVal 1048576 and CurrentCount 12, then
                    // large files with 0 and 3; the totals become a size of 1048576 and a count of
                    // 15.
                    if (CurrentVal != null) this._problems_size += (decimal)CurrentVal;
                    if (CurrentCount != null) this._problems_count += (long)CurrentCount;
                    Dispatcher.Invoke(() =>
                    {
                        DiagnosticSection_System.Prop_ShowWaiting = false;
                        DiagnosticSection_System.Prop_State = CurrentState;
                        DiagnosticSection_System.Prop_Text = CurrentMessage ?? "";
                        if (this._problems_count > 0 || this._problems_size > 0) DiagnosticSection_System.Prop_Footer = "Найдено: " + H_Size.Get_Size(this._problems_size);
                    });
                    break;
                case EActionDiagnostic_CurrentCheck.Browser_Chrome:
                case EActionDiagnostic_CurrentCheck.Browser_Edge:
                case EActionDiagnostic_CurrentCheck.Browser_Firefox:
                case EActionDiagnostic_CurrentCheck.Browser_Opera:
                case EActionDiagnostic_CurrentCheck.Browser_Yandex:
                    // As in the start handler, CurrentVal rather than CurrentCount is added to the
                    // count after being rounded to a whole number.
                    if (CurrentVal != null) this._problems_count += (int)Math.Round((decimal)CurrentVal);
                    Dispatcher.Invoke(() =>
                    {
                        DiagnosticSection_Browser.Prop_ShowWaiting = false;
                        DiagnosticSection_Browser.Prop_State = CurrentState;
                        DiagnosticSection_Browser.Prop_Text = CurrentMessage ?? "";
                        DiagnosticSection_Browser.Prop_Footer = $"{this._problems_count}";
                    });
                    break;
                case EActionDiagnostic_CurrentCheck.Soft_Autorun:
                case EActionDiagnostic_CurrentCheck.Soft_Services:
                    if (CurrentVal != null) this._problems_count += (int)Math.Round((decimal)CurrentVal);
                    Dispatcher.Invoke(() =>
                    {
                        DiagnosticSection_Program.Prop_ShowWaiting = false;
                        DiagnosticSection_Program.Prop_State = CurrentState;
                        DiagnosticSection_Program.Prop_Text = CurrentMessage ?? "";
                        DiagnosticSection_Program.Prop_Footer = $"{this._problems_count}";
                    });
                    break;
            }
        }

        /// <summary>
        /// Fires when a whole section has finished. It shows the end text, sets the final state,
        /// writes the labelled total and clears both totals so the next section counts from zero.
        /// </summary>
        private void Data_Action_Diagnostic_Ev_SubProcess_FullComplete(EActionDiagnostic_Subprocess CurrentSubprocess, EDiagnosticState CurrentState, decimal? CurrentVal, long? CurrentCount, string CurrentMessage)
        {
            switch (CurrentSubprocess)
            {
                case EActionDiagnostic_Subprocess.System:
                    Dispatcher.Invoke(() =>
                    {
                        DiagnosticSection_System.Prop_ShowEndText = true;
                        DiagnosticSection_System.Prop_State = CurrentState;
                        // Written unconditionally here, so the footer appears even when the size
                        // total is zero.
                        DiagnosticSection_System.Prop_Footer = "Найдено: " + H_Size.Get_Size(this._problems_size);
                        // Cleared inside the UI-thread lambda, after the footer has read the
                        // values.
                        this._problems_count = 0;
                        this._problems_size = 0;
                    });
                    break;
                case EActionDiagnostic_Subprocess.Browsers:
                    Dispatcher.Invoke(() =>
                    {
                        DiagnosticSection_Browser.Prop_ShowEndText = true;
                        DiagnosticSection_Browser.Prop_State = CurrentState;
                        // The labelled count replaces the bare running number shown while the
                        // browser checks were running.
                        DiagnosticSection_Browser.Prop_Footer = $"Проблем: {this._problems_count}";
                        this._problems_count = 0;
                        this._problems_size = 0;
                    });
                    break;
                case EActionDiagnostic_Subprocess.Programms:
                    Dispatcher.Invoke(() =>
                    {
                        DiagnosticSection_Program.Prop_ShowEndText = true;
                        DiagnosticSection_Program.Prop_State = CurrentState;
                        // Same ending as browsers, applied to the programs section.
                        DiagnosticSection_Program.Prop_Footer = $"Проблем: {this._problems_count}";
                        this._problems_count = 0;
                        this._problems_size = 0;
                    });
                    break;
            }
        }

        /// <summary>
        /// End of the whole run. It opens the back panel to 72, collapses the stage-1 buttons and
        /// heading and opens their stage-2 counterparts, each animated over half a second.
        /// </summary>
        private void Data_Action_Diagnostic_Ev_Complete(object sender, EventArgs e)
        {
            Dispatcher.Invoke(() =>
            {
                AnimateHeight(StackPanel_GoBack, 72);
                AnimateHeight(StackPanel_ButtonsStage1, 0);
                AnimateHeight(StackPanel_ButtonsStage2, 52);
                AnimateHeight(StackPanel_TopTextStage1, 0);
                AnimateHeight(StackPanel_TopTextStage2, 36);
            });
        }

        #endregion

        #region Вспомогательные методы

        /// <summary>
        /// Animates Height from its current value to targetHeight over 0.5 s with a quadratic
        /// ease-in-out, used for every panel show/hide on this page.
        /// </summary>
        private void AnimateHeight(StackPanel stackPanel, double targetHeight)
        {
            var animation = new DoubleAnimation
            {
                From = stackPanel.Height,
                To = targetHeight,
                Duration = TimeSpan.FromSeconds(0.5),
                EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseInOut }
            };

            // BeginAnimation replaces any animation already running on Height, so a Start right
            // after Complete continues from the current animated height. The end value is held
            // after the animation finishes.
            stackPanel.BeginAnimation(HeightProperty, animation);
        }

        #endregion

        #region Обработчики XAML-событий (UI)

        /// <summary>
        /// The cancel, back and setting-fixes buttons only forward the click to the page's host
        /// through their events.
        /// </summary>
        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Ev_Cancel?.Invoke(this, e);
        }

        private void GoBack_Button_Click(object sender, RoutedEventArgs e)
        {
            Ev_GoBack?.Invoke(this, e);
        }

        /// <summary>
        /// Builds AppVars.Correction_Params from the diagnostic results, using only checks that
        /// were enabled and returned data, then raises Ev_Cleaning.
        /// </summary>
        private void Cleaning_Button_Click(object sender, RoutedEventArgs e)
        {
            // Создаем параметры очистки на основании результатов диагностики
            var cParams = new CCorrection_Params();

            // A result list is passed on only when its check was enabled and found at least one
            // item; otherwise that CCorrection_Params list keeps its default.
            if (AppVars.Diagnostic_Params.Files_Garbage && AppVars.Diagnostic_Result.Files_Garbage != null && AppVars.Diagnostic_Result.Files_Garbage.Count > 0)
                cParams.List_FilesGarbage_ToDel = AppVars.Diagnostic_Result.Files_Garbage;

            if (AppVars.Diagnostic_Params.Soft_Autorun && AppVars.Diagnostic_Result.Soft_Autorun != null && AppVars.Diagnostic_Result.Soft_Autorun.Count > 0)
                cParams.List_ProgrammsAutoruns_ToStop = AppVars.Diagnostic_Result.Soft_Autorun;

            // Services are reduced to their ServiceName values.
            if (AppVars.Diagnostic_Params.Soft_Services && AppVars.Diagnostic_Result.Soft_Services != null && AppVars.Diagnostic_Result.Soft_Services.Count > 0)
                cParams.List_ProgrammsServices_ToStop = AppVars.Diagnostic_Result.Soft_Services.Select(x => x.ServiceName).ToList();

            // A browser gets a correction object whenever it was checked and has a result, even if
            // all its counts are zero. For example, Cache_Count 10, Cookie_Count 0 and
            // History_Count 3 set cache and history and leave cookies at the default.
            if (AppVars.Diagnostic_Params.Browser_Chrome != null && AppVars.Diagnostic_Result.Browser_Chrome != null)
            {
                cParams.Browser_Chrome = new CCorrection_Params_Browser();
                if (AppVars.Diagnostic_Result.Browser_Chrome.Cache_Count > 0) cParams.Browser_Chrome.Browser_Cache = true;
                if (AppVars.Diagnostic_Result.Browser_Chrome.Cookie_Count > 0) cParams.Browser_Chrome.Browser_Cookies = true;
                if (AppVars.Diagnostic_Result.Browser_Chrome.History_Count > 0) cParams.Browser_Chrome.Browser_History = true;
            }
            if (AppVars.Diagnostic_Params.Browser_Edge != null && AppVars.Diagnostic_Result.Browser_Edge != null)
            {
                cParams.Browser_Edge = new CCorrection_Params_Browser();
                if (AppVars.Diagnostic_Result.Browser_Edge.Cache_Count > 0) cParams.Browser_Edge.Browser_Cache = true;
                if (AppVars.Diagnostic_Result.Browser_Edge.Cookie_Count > 0) cParams.Browser_Edge.Browser_Cookies = true;
                if (AppVars.Diagnostic_Result.Browser_Edge.History_Count > 0) cParams.Browser_Edge.Browser_History = true;
            }
            if (AppVars.Diagnostic_Params.Browser_Firefox != null && AppVars.Diagnostic_Result.Browser_Firefox != null)
            {
                cParams.Browser_Firefox = new CCorrection_Params_Browser();
                if (AppVars.Diagnostic_Result.Browser_Firefox.Cache_Count > 0) cParams.Browser_Firefox.Browser_Cache = true;
                if (AppVars.Diagnostic_Result.Browser_Firefox.Cookie_Count > 0) cParams.Browser_Firefox.Browser_Cookies = true;
                if (AppVars.Diagnostic_Result.Browser_Firefox.History_Count > 0) cParams.Browser_Firefox.Browser_History = true;
            }
            if (AppVars.Diagnostic_Params.Browser_Opera != null && AppVars.Diagnostic_Result.Browser_Opera != null)
            {
                cParams.Browser_Opera = new CCorrection_Params_Browser();
                if (AppVars.Diagnostic_Result.Browser_Opera.Cache_Count > 0) cParams.Browser_Opera.Browser_Cache = true;
                if (AppVars.Diagnostic_Result.Browser_Opera.Cookie_Count > 0) cParams.Browser_Opera.Browser_Cookies = true;
                if (AppVars.Diagnostic_Result.Browser_Opera.History_Count > 0) cParams.Browser_Opera.Browser_History = true;
            }
            if (AppVars.Diagnostic_Params.Browser_Yandex != null && AppVars.Diagnostic_Result.Browser_Yandex != null)
            {
                cParams.Browser_Yandex = new CCorrection_Params_Browser();
                if (AppVars.Diagnostic_Result.Browser_Yandex.Cache_Count > 0) cParams.Browser_Yandex.Browser_Cache = true;
                if (AppVars.Diagnostic_Result.Browser_Yandex.Cookie_Count > 0) cParams.Browser_Yandex.Browser_Cookies = true;
                if (AppVars.Diagnostic_Result.Browser_Yandex.History_Count > 0) cParams.Browser_Yandex.Browser_History = true;
            }

            // Stored before Ev_Cleaning is raised so its handler can read the new parameters.
            AppVars.Correction_Params = cParams;

            Ev_Cleaning?.Invoke(this, e);
        }

        private void SettingFixes_Button_Click(object sender, RoutedEventArgs e)
        {
            Ev_SettingFixes?.Invoke(this, e);
        }

        #endregion

    }
}
