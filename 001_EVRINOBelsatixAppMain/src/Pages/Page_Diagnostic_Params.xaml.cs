/*
 * Lets the user pick which diagnostic checks to run: cleanup of each installed browser, system
 * file and registry checks, and program autorun and service checks. Each time the control loads it
 * detects the browsers, hides the lists of absent ones and stores presence flags. Each block has a
 * header checkbox. Clicking a header pushes its state down to the block's items. Changing an item
 * recomputes the header as True, False or Indeterminate. The diagnostic button refuses to start
 * while a diagnostic or correction is running, builds the shared AppVars.Diagnostic_Params from
 * the checkbox states, rejects an empty selection and then raises Ev_Diagnostic for the host to
 * handle.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using EVRINO.BelsaTix.Infos.OsParams;
using EVRINO.Belsatix.App.Main.Common;
using EVRINO.Belsatix.App.Main.Models;
using EVRINO.Belsatix.App.Main.Pages.Modals;
using EVRINO.Belsatix.Busines.Definitions.Corrections;

namespace EVRINO.Belsatix.App.Main.Pages
{
    /// <summary>
    /// Логика взаимодействия для Page_Diagnostic_Params.xaml
    /// </summary>
    public partial class Page_Diagnostic_Params : UserControl
    {
        /// <summary>
        /// Resolves the host window on every access. It first tries the window that contains this
        /// control, then falls back to the first MainWindow among the application's open windows.
        /// It yields null if neither lookup finds one.
        /// </summary>
        private MainWindow _mainWindow => Window.GetWindow(this) as MainWindow ?? Application.Current.Windows.OfType<MainWindow>().FirstOrDefault();
        /// <summary>
        /// Presence flags are written only by DetectBrowsers, so they describe the browsers as
        /// found at the last load. Button_Diagnostic_Click relies on these cached flags, while the
        /// checkbox handlers query Browsers again on every call.
        /// </summary>
        private bool _browser_exist_chrome;
        private bool _browser_exist_edge;
        private bool _browser_exist_firefox;
        private bool _browser_exist_opera;
        private bool _browser_exist_yandex;

        /// <summary>
        /// Событие кнопки возврата назад
        /// </summary>
        public event RoutedEventHandler Ev_GoBack;

        /// <summary>
        /// Событие кнопки диагностики системы
        /// </summary>
        public event RoutedEventHandler Ev_Diagnostic;


        /// <summary>
        /// Конструктор страницы Параметров диагностики
        /// </summary>
        public Page_Diagnostic_Params()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Событие отрисовки страницы
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again whenever the control re-enters the visual tree, so browser
            // presence and versions are refreshed each time the page is shown, not only once.
            DetectBrowsers();
        }

        /// <summary>
        /// Handles each of the five browsers the same way: query presence, store the flag, collapse
        /// the list when the browser is absent and fill in the version only when it is present. The
        /// method is public, so a caller can refresh detection without reloading the page.
        /// </summary>
        public void DetectBrowsers()
        {
            _browser_exist_chrome = Browsers.CheckExist_Chrome();
            DiagnosticList_Chrome.Visibility = _browser_exist_chrome ? Visibility.Visible : Visibility.Collapsed;
            if (_browser_exist_chrome)
            {
                // A null version is turned into an empty string, so the list never receives null.
                // An absent browser keeps its previous Prop_Ver, but its list is collapsed anyway.
                DiagnosticList_Chrome.Prop_Ver = Browsers.GetVersion_Chrome() ?? "";
            }
            _browser_exist_edge = Browsers.CheckExist_Edge();
            DiagnosticList_Edge.Visibility = _browser_exist_edge ? Visibility.Visible : Visibility.Collapsed;
            if (_browser_exist_edge)
            {
                DiagnosticList_Edge.Prop_Ver = Browsers.GetVersion_Edge() ?? "";
            }
            _browser_exist_firefox = Browsers.CheckExist_FireFox();
            DiagnosticList_Firefox.Visibility = _browser_exist_firefox ? Visibility.Visible : Visibility.Collapsed;
            if (_browser_exist_firefox)
            {
                DiagnosticList_Firefox.Prop_Ver = Browsers.GetVersion_FireFox() ?? "";
            }
            _browser_exist_opera = Browsers.CheckExist_Opera();
            DiagnosticList_Opera.Visibility = _browser_exist_opera ? Visibility.Visible : Visibility.Collapsed;
            if (_browser_exist_opera)
            {
                DiagnosticList_Opera.Prop_Ver = Browsers.GetVersion_Opera() ?? "";
            }
            _browser_exist_yandex = Browsers.CheckExist_Yandex();
            DiagnosticList_Yandex.Visibility = _browser_exist_yandex ? Visibility.Visible : Visibility.Collapsed;
            if (_browser_exist_yandex)
            {
                DiagnosticList_Yandex.Prop_Ver = Browsers.GetVersion_Yandex() ?? "";
            }
           
            
        }

#region Клики по основным блокам
        private void BlockHeader_Browser_CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // Only the True state checks the lists. False and Indeterminate both fall into the
            // else branch and uncheck all installed browsers. Lists of browsers that are not
            // installed are left untouched either way.
            if (BlockHeader_Browser.Prop_CheckBoxState == Models_Enums.EBoolState.True)
            {
                // Выделить все браузеры
                if (Browsers.CheckExist_Chrome())
                    DiagnosticList_Chrome.Act_CheckBoxes(true);
                if (Browsers.CheckExist_FireFox())
                    DiagnosticList_Firefox.Act_CheckBoxes(true);
                if (Browsers.CheckExist_Yandex())
                    DiagnosticList_Yandex.Act_CheckBoxes(true);
                if (Browsers.CheckExist_Opera())
                    DiagnosticList_Opera.Act_CheckBoxes(true);
                if (Browsers.CheckExist_Edge())
                    DiagnosticList_Edge.Act_CheckBoxes(true);
            }
            else
            {
                // Снять все браузеры
                if (Browsers.CheckExist_Chrome())
                    DiagnosticList_Chrome.Act_CheckBoxes(false);
                if (Browsers.CheckExist_FireFox())
                    DiagnosticList_Firefox.Act_CheckBoxes(false);
                if (Browsers.CheckExist_Yandex())
                    DiagnosticList_Yandex.Act_CheckBoxes(false);
                if (Browsers.CheckExist_Opera())
                    DiagnosticList_Opera.Act_CheckBoxes(false);
                if (Browsers.CheckExist_Edge())
                    DiagnosticList_Edge.Act_CheckBoxes(false);
            }
        }

        /// <summary>
        /// Recomputes the browser header from the lists. Example: with three browsers installed and
        /// two lists fully checked, checked is 2 and count is 3, so the header becomes
        /// Indeterminate. With 0 checked it becomes False, and with 3 checked it becomes True.
        /// </summary>
        private void Browsers_CheckBox_StateChanged(object sender, RoutedEventArgs e)
        {
            // Вычислить количество установленных браузеров
            int installedBrowsersCount = 0, installedBrowsersChecked = 0;
            if (Browsers.CheckExist_FireFox())
                installedBrowsersCount++;
            if (Browsers.CheckExist_Yandex())
                installedBrowsersCount++;
            if (Browsers.CheckExist_Chrome())
                installedBrowsersCount++;
            if (Browsers.CheckExist_Opera())
                installedBrowsersCount++;
            if (Browsers.CheckExist_Edge())
                installedBrowsersCount++;
            
            // Both counts consider only installed browsers, so a hidden list that is fully
            // checked does not raise the checked count.
            if (Browsers.CheckExist_FireFox() && DiagnosticList_Firefox.Prop_AllState == Models_Enums.EBoolState.True)
                installedBrowsersChecked++;
            if (Browsers.CheckExist_Yandex() && DiagnosticList_Yandex.Prop_AllState == Models_Enums.EBoolState.True)
                installedBrowsersChecked++;
            if (Browsers.CheckExist_Chrome() && DiagnosticList_Chrome.Prop_AllState == Models_Enums.EBoolState.True)
                installedBrowsersChecked++;
            if (Browsers.CheckExist_Opera() && DiagnosticList_Opera.Prop_AllState == Models_Enums.EBoolState.True)
                installedBrowsersChecked++;
            if (Browsers.CheckExist_Edge() && DiagnosticList_Edge.Prop_AllState == Models_Enums.EBoolState.True)
                installedBrowsersChecked++;

            // The zero test comes first, so with no browsers installed (count 0, checked 0) the
            // header becomes False, not True. A list that is only partly checked does not raise
            // the checked count. A single installed browser with only its cache box checked
            // therefore still yields False.
            if (installedBrowsersChecked == 0)
                BlockHeader_Browser.Prop_CheckBoxState = Models_Enums.EBoolState.False;
            else if (installedBrowsersChecked == installedBrowsersCount)
                BlockHeader_Browser.Prop_CheckBoxState = Models_Enums.EBoolState.True;
            else BlockHeader_Browser.Prop_CheckBoxState = Models_Enums.EBoolState.Indeterminate;
        }

        /// <summary>
        /// Copies the header's current state, whatever it is, onto all four system items. The items
        /// then match the header exactly.
        /// </summary>
        private void BlockHeader_System_Checkbox_Click(object sender, RoutedEventArgs e)
        {
            CheckBoxText_Files_Garbage.Prop_CheckBox_State = BlockHeader_System.Prop_CheckBoxState;
            CheckBoxText_Registry_Errors.Prop_CheckBox_State = BlockHeader_System.Prop_CheckBoxState;
            CheckBoxText_Files_Dublicates.Prop_CheckBox_State = BlockHeader_System.Prop_CheckBoxState;
            CheckBoxText_Files_Large.Prop_CheckBox_State = BlockHeader_System.Prop_CheckBoxState;
        }

        /// <summary>
        /// The header becomes True only when all four items are True, and False only when all four
        /// are False. Any mix gives Indeterminate. Example: Garbage and Registry True with
        /// Duplicates and Large False gives Indeterminate, and so does any item that is itself
        /// Indeterminate.
        /// </summary>
        private void CheckBoxText_System_Prop_Changed(object sender, RoutedEventArgs e)
        {
            if (CheckBoxText_Files_Garbage.Prop_CheckBox_State == Models_Enums.EBoolState.True &&
                CheckBoxText_Registry_Errors.Prop_CheckBox_State == Models_Enums.EBoolState.True &&
                CheckBoxText_Files_Dublicates.Prop_CheckBox_State == Models_Enums.EBoolState.True &&
                CheckBoxText_Files_Large.Prop_CheckBox_State == Models_Enums.EBoolState.True)
            {
                BlockHeader_System.Prop_CheckBoxState = Models_Enums.EBoolState.True;
            }
            else if (CheckBoxText_Files_Garbage.Prop_CheckBox_State == Models_Enums.EBoolState.False &&
                CheckBoxText_Registry_Errors.Prop_CheckBox_State == Models_Enums.EBoolState.False &&
                CheckBoxText_Files_Dublicates.Prop_CheckBox_State == Models_Enums.EBoolState.False &&
                CheckBoxText_Files_Large.Prop_CheckBox_State == Models_Enums.EBoolState.False)
            {
                BlockHeader_System.Prop_CheckBoxState = Models_Enums.EBoolState.False;
            }
            else BlockHeader_System.Prop_CheckBoxState = Models_Enums.EBoolState.Indeterminate;
        }

        /// <summary>
        /// Same push-down as the system block, over the two program items.
        /// </summary>
        private void BlockHeader_Programms_Checkbox_Click(object sender, RoutedEventArgs e)
        {
            CheckBoxText_Soft_Autorun.Prop_CheckBox_State = BlockHeader_Programms.Prop_CheckBoxState;
            CheckBoxText_Soft_Services.Prop_CheckBox_State = BlockHeader_Programms.Prop_CheckBoxState;
        }

        /// <summary>
        /// Same three-way rule as the system block, over two items. Example: autorun True with
        /// services False gives Indeterminate.
        /// </summary>
        private void CheckBoxText_Programm_Prop_Changed(object sender, RoutedEventArgs e)
        {
            if (CheckBoxText_Soft_Autorun.Prop_CheckBox_State == Models_Enums.EBoolState.True &&
                CheckBoxText_Soft_Services.Prop_CheckBox_State == Models_Enums.EBoolState.True)
            {
                BlockHeader_Programms.Prop_CheckBoxState = Models_Enums.EBoolState.True;
            }
            else if (CheckBoxText_Soft_Autorun.Prop_CheckBox_State == Models_Enums.EBoolState.False &&
                CheckBoxText_Soft_Services.Prop_CheckBox_State == Models_Enums.EBoolState.False)
            {
                BlockHeader_Programms.Prop_CheckBoxState = Models_Enums.EBoolState.False;
            }
            else BlockHeader_Programms.Prop_CheckBoxState = Models_Enums.EBoolState.Indeterminate;
        }
        #endregion

        #region Основные кнопки страницы
        /// <summary>
        /// Sets each header and item to True directly instead of going through the header click
        /// handlers. The lists of all five browsers are checked, including hidden ones. This has no
        /// effect on the run, because Button_Diagnostic_Click ignores lists whose browser was not
        /// detected.
        /// </summary>
        private void Check_All(object sender, RoutedEventArgs e)
        {
            BlockHeader_Browser.Prop_CheckBoxState = Models_Enums.EBoolState.True;

            BlockHeader_System.Prop_CheckBoxState = Models_Enums.EBoolState.True;
            CheckBoxText_Files_Garbage.Prop_CheckBox_State = Models_Enums.EBoolState.True;
            CheckBoxText_Registry_Errors.Prop_CheckBox_State = Models_Enums.EBoolState.True;
            CheckBoxText_Files_Dublicates.Prop_CheckBox_State = Models_Enums.EBoolState.True;
            CheckBoxText_Files_Large.Prop_CheckBox_State = Models_Enums.EBoolState.True;

            BlockHeader_Programms.Prop_CheckBoxState = Models_Enums.EBoolState.True;
            CheckBoxText_Soft_Autorun.Prop_CheckBox_State = Models_Enums.EBoolState.True;
            CheckBoxText_Soft_Services.Prop_CheckBox_State = Models_Enums.EBoolState.True;
            DiagnosticList_Chrome.Act_CheckBoxes(true);
            DiagnosticList_Edge.Act_CheckBoxes(true);
            DiagnosticList_Firefox.Act_CheckBoxes(true);
            DiagnosticList_Yandex.Act_CheckBoxes(true);
            DiagnosticList_Opera.Act_CheckBoxes(true);
        }

        /// <summary>
        /// Mirror of Check_All with False. It also clears every browser list whether or not that
        /// browser is installed.
        /// </summary>
        private void Uncheck_All(object sender, RoutedEventArgs e)
        {
            BlockHeader_Browser.Prop_CheckBoxState = Models_Enums.EBoolState.False;

            BlockHeader_System.Prop_CheckBoxState = Models_Enums.EBoolState.False;
            CheckBoxText_Files_Garbage.Prop_CheckBox_State = Models_Enums.EBoolState.False;
            CheckBoxText_Registry_Errors.Prop_CheckBox_State = Models_Enums.EBoolState.False;
            CheckBoxText_Files_Dublicates.Prop_CheckBox_State = Models_Enums.EBoolState.False;
            CheckBoxText_Files_Large.Prop_CheckBox_State = Models_Enums.EBoolState.False;

            BlockHeader_Programms.Prop_CheckBoxState = Models_Enums.EBoolState.False;
            CheckBoxText_Soft_Autorun.Prop_CheckBox_State = Models_Enums.EBoolState.False;
            CheckBoxText_Soft_Services.Prop_CheckBox_State = Models_Enums.EBoolState.False;

            DiagnosticList_Chrome.Act_CheckBoxes(false);
            DiagnosticList_Edge.Act_CheckBoxes(false);
            DiagnosticList_Firefox.Act_CheckBoxes(false);
            DiagnosticList_Yandex.Act_CheckBoxes(false);
            DiagnosticList_Opera.Act_CheckBoxes(false);
        }

        private void GoBack_Button_Click(object sender, RoutedEventArgs e)
        {
            // Forwards the original routed event arguments. Navigation back is left to whoever
            // subscribes.
            Ev_GoBack?.Invoke(this, e);
        }

        private void Button_Diagnostic_Click(object sender, RoutedEventArgs e)
        {
            // Both flags are read from MainWindow statics. When either run is active, a modal is
            // shown and the method returns before AppVars.Diagnostic_Params is touched, so any
            // earlier parameters stay as they were.
            if(MainWindow.Data_Action_Diagnostic.Prop_IsStarted || MainWindow.Data_Action_Correction.Prop_IsStarted)
            {
                var modal = new Pages_Modal_StandartModal
                {
                    Prop_Title = "Уже идет проверка или очистка системы.",
                    Prop_Content = "Дождитесь окончания перед началом новой проверки.",
                    Prop_ButtonText = "Закрыть"
                };
                // The modal's button only closes the dialog through the host window. Nothing else
                // is started or reset.
                modal.Ev_Click += (a, e) =>
                {
                    _mainWindow.Dialog_Close();
                };

                _mainWindow.ModalDialog_Open(modal, false);
                return;
            }

            // Replaces the shared parameter object with a fresh one on every successful click. An
            // item counts as selected only when its state is exactly True. An Indeterminate item
            // is treated as not selected.
            AppVars.Diagnostic_Params = new CDiagnostic_Params()
            {
                Files_Garbage = CheckBoxText_Files_Garbage.Prop_CheckBox_State == Models_Enums.EBoolState.True,
                Registry_Errors = CheckBoxText_Registry_Errors.Prop_CheckBox_State == Models_Enums.EBoolState.True,
                Files_Dublicates = CheckBoxText_Files_Dublicates.Prop_CheckBox_State == Models_Enums.EBoolState.True,
                Files_Large = CheckBoxText_Files_Large.Prop_CheckBox_State == Models_Enums.EBoolState.True,
                Soft_Autorun = CheckBoxText_Soft_Autorun.Prop_CheckBox_State == Models_Enums.EBoolState.True,
                Soft_Services = CheckBoxText_Soft_Services.Prop_CheckBox_State == Models_Enums.EBoolState.True,
            };

            // A browser gets parameters only if it was detected at the last load and its title
            // toggle is enabled. The cache, cookie and history flags are then copied from the list
            // as they are.
            if (_browser_exist_chrome && DiagnosticList_Chrome.Prop_Enabled_Title)
            {
                AppVars.Diagnostic_Params.Browser_Chrome = new CDiagnostic_Params_Browser
                {
                    Browser_Cache = DiagnosticList_Chrome.Prop_Enabled_Cache,
                    Browser_Cookies = DiagnosticList_Chrome.Prop_Enabled_Cookie,
                    Browser_History = DiagnosticList_Chrome.Prop_Enabled_History
                };
            }
            else
            {
                // An explicit null marks this browser as skipped. This holds regardless of what
                // the new parameter object holds for the property by default.
                AppVars.Diagnostic_Params.Browser_Chrome = null;
            }

            if (_browser_exist_edge && DiagnosticList_Edge.Prop_Enabled_Title)
            {
                AppVars.Diagnostic_Params.Browser_Edge = new CDiagnostic_Params_Browser
                {
                    Browser_Cache = DiagnosticList_Edge.Prop_Enabled_Cache,
                    Browser_Cookies = DiagnosticList_Edge.Prop_Enabled_Cookie,
                    Browser_History = DiagnosticList_Edge.Prop_Enabled_History
                };
            }
            else
            {
                AppVars.Diagnostic_Params.Browser_Edge = null;
            }

            if (_browser_exist_firefox && DiagnosticList_Firefox.Prop_Enabled_Title)
            {
                AppVars.Diagnostic_Params.Browser_Firefox = new CDiagnostic_Params_Browser
                {
                    Browser_Cache = DiagnosticList_Firefox.Prop_Enabled_Cache,
                    Browser_Cookies = DiagnosticList_Firefox.Prop_Enabled_Cookie,
                    Browser_History = DiagnosticList_Firefox.Prop_Enabled_History
                };
            }
            else
            {
                AppVars.Diagnostic_Params.Browser_Firefox = null;
            }

            if (_browser_exist_opera && DiagnosticList_Opera.Prop_Enabled_Title)
            {
                AppVars.Diagnostic_Params.Browser_Opera = new CDiagnostic_Params_Browser
                {
                    Browser_Cache = DiagnosticList_Opera.Prop_Enabled_Cache,
                    Browser_Cookies = DiagnosticList_Opera.Prop_Enabled_Cookie,
                    Browser_History = DiagnosticList_Opera.Prop_Enabled_History
                };
            }
            else
            {
                AppVars.Diagnostic_Params.Browser_Opera = null;
            }

            if (_browser_exist_yandex && DiagnosticList_Yandex.Prop_Enabled_Title)
            {
                AppVars.Diagnostic_Params.Browser_Yandex = new CDiagnostic_Params_Browser
                {
                    Browser_Cache = DiagnosticList_Yandex.Prop_Enabled_Cache,
                    Browser_Cookies = DiagnosticList_Yandex.Prop_Enabled_Cookie,
                    Browser_History = DiagnosticList_Yandex.Prop_Enabled_History
                };
            }
            else
            {
                AppVars.Diagnostic_Params.Browser_Yandex = null;
            }

            // When the object reports no selected option, a modal asks the user to choose one and
            // the method returns. The unusable parameters stay stored in
            // AppVars.Diagnostic_Params, but Ev_Diagnostic is not raised.
            if(!AppVars.Diagnostic_Params.OneOfParamsTrue())
            {
                var modal = new Pages_Modal_StandartModal
                {
                    Prop_ButtonText = "Закрыть",
                    Prop_Title = "Нет выбранных вариантов проверки!",
                    Prop_Content= "Пожалуйста выберите один из вариантов проверки.",
                };
                modal.Ev_Click += (a, e) =>
                {
                    _mainWindow.Dialog_Close();
                };

                _mainWindow.ModalDialog_Open(modal, false);
                return;

            }

            // Raised only after both checks pass. The subscriber reads the selection from
            // AppVars.Diagnostic_Params, since the event arguments carry only the button's routed
            // event data.
            Ev_Diagnostic?.Invoke(this, e);
        }

        #endregion

    }
}
