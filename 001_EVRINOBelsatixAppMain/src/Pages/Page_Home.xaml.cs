/*
 * Home page that shows one of three diagnostic status blocks and one of three internet connection
 * blocks. On load it chooses the diagnostic block from the newest diagnostic or correction report
 * in AppVars.List_LocalReports. Starting a diagnostic first writes a fresh
 * AppVars.Diagnostic_Params, including settings for each browser found, and only then raises the
 * start event. The host reads those parameters from there. Every other button is relayed to the
 * host as a public event.
 */
using System.Windows;
using System.Windows.Controls;
using EVRINO.Belsatix.App.Main.Models.Models_Enums;
using EVRINO.BelsaTix.Infos.OsParams;
using EVRINO.Belsatix.Busines.Definitions.Corrections;
using EVRINO.Belsatix.App.Main.Common;
using EVRINO.Belsatix.App.Main.Components.Components_Browsers;
using EVRINO.Belsatix.Common.Enums;


namespace EVRINO.Belsatix.App.Main.Pages
{
    /// <summary>
    /// Логика взаимодействия для Page_Home.xaml
    /// </summary>
    public partial class Page_Home : UserControl
    {
        public Page_Home()
        {
            InitializeComponent();
        }

        #region Props

        /// <summary>
        /// Write-only. The setter hides all three blocks and then shows the one chosen, so at most
        /// one is visible. An enum value not listed leaves all three hidden and shows an error
        /// message box.
        /// </summary>
        public EDiagnosticBlocks Prop_Mode_DiagnosticBlock
        {
            set
            {

                HideAll_DiagnosticBlocks();

                switch (value)
                {
                    case EDiagnosticBlocks.Default:
                        Control_DiagnosticBlock_Default.Visibility = Visibility.Visible;
                        break;
                    case EDiagnosticBlocks.Normal:
                        Control_DiagnosticBlock_Normal.Visibility = Visibility.Visible;
                        break;
                    case EDiagnosticBlocks.Warning:
                        Control_DiagnosticBlock_Warning.Visibility = Visibility.Visible;
                        break;
                    default:
                        MessageBox.Show("Ошибка");
                        break;
                }

            }
        }
        
        /// <summary>
        /// Works like the diagnostic block setter: hide all three connection blocks, then show the
        /// one for WiFi, Ethernet or Disconnected. Any other value leaves none visible and shows
        /// the error box.
        /// </summary>
        public EInternetBlocks Prop_Mode_InternetBlocks
        {
            set
            {

                HideAll_InternetBlocks();

                switch (value)
                {
                    case EInternetBlocks.WiFi:
                        Control_Internet_WiFi.Visibility = Visibility.Visible;
                        break;
                    case EInternetBlocks.Ethernet:
                        Control_Internet_Ethernet.Visibility = Visibility.Visible;
                        break;
                    case EInternetBlocks.Disconnected:
                        Control_Internet_Disconnected.Visibility = Visibility.Visible;
                        break;
                    default:
                        MessageBox.Show("Ошибка");
                        break;
                }

            }
        }

        #endregion


        #region Custom Events

        /// <summary>
        /// Raised by the matching control handlers below, with this page as sender.
        /// </summary>
        public event RoutedEventHandler Ev_SecureNetwork_Button_Click;
        public event RoutedEventHandler Ev_ButtonVPN_Click;
        public event RoutedEventHandler Ev_Diagnostic_Click;
        public event RoutedEventHandler Ev_OpenResult_Click;
        public event RoutedEventHandler Ev_ManualSetting_Click;
        public event RoutedEventHandler Ev_ShowPassword;

        #endregion


        #region Methods
        /// <summary>
        /// Hidden rather than Collapsed, so the hidden blocks keep their place in the layout.
        /// </summary>
        private void HideAll_DiagnosticBlocks()
        {
            this.Control_DiagnosticBlock_Default.Visibility = Visibility.Hidden;
            this.Control_DiagnosticBlock_Normal.Visibility = Visibility.Hidden;
            this.Control_DiagnosticBlock_Warning.Visibility = Visibility.Hidden;
        }
        private void HideAll_InternetBlocks()
        {
            Control_Internet_WiFi.Visibility = Visibility.Hidden;
            Control_Internet_Ethernet.Visibility = Visibility.Hidden;
            Control_Internet_Disconnected.Visibility = Visibility.Hidden;
        }
        #endregion


        #region Control Events
        /// <summary>
        /// The block follows the last finished run kept in the local reports (a stopped run saves
        /// none): none yet shows the start block, a finished clean-up the normal block, and a
        /// diagnostic whose findings are not cleaned up yet the warning block.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Reports of other types are ignored, and the highest ID counts as the latest. For
            // example, Diagnostic 3 and Correction 5 give the normal block; adding Diagnostic 7
            // switches to the warning block. With no matching report, MaxBy returns null.
            var lastRun = AppVars.List_LocalReports.Where(x => x.ReportTypeID == EReportType.Diagnostic || x.ReportTypeID == EReportType.Correction).MaxBy(x => x.ID);
            if (lastRun == null)
                Prop_Mode_DiagnosticBlock = EDiagnosticBlocks.Default;
            else if (lastRun.ReportTypeID == EReportType.Correction)
                Prop_Mode_DiagnosticBlock = EDiagnosticBlocks.Normal;
            else
                Prop_Mode_DiagnosticBlock = EDiagnosticBlocks.Warning;
        }

        private void SecureNetwork_Button_SelectServer_Click(object sender, RoutedEventArgs e)
        {
            Ev_SecureNetwork_Button_Click?.Invoke(this, e);
        }

        private void Compotent_SecureNetwork_Ev_ToggleButton_Click(object sender, RoutedEventArgs e)
        {
            Ev_ButtonVPN_Click?.Invoke(this, e);
        }

        private void ManualSettings_Click(object sender, RoutedEventArgs e)
        {
            Ev_ManualSetting_Click?.Invoke(this, e);
        }

        private void StartDiagnostic_Click(object sender, RoutedEventArgs e)
        {
            // A new parameter object replaces any previous one each time. Garbage files, registry
            // errors, autorun and services are on; duplicate and large files are off.
            AppVars.Diagnostic_Params = new CDiagnostic_Params() { Files_Garbage = true, Registry_Errors = true, Files_Dublicates = false, Files_Large = false, Soft_Autorun = true, Soft_Services = true };

            // Each detected browser gets cache, cookies and history all turned on. A browser that
            // is not found is set to null explicitly, so it gets no settings even if the parameter
            // type gives one by default.
            if (Browsers.CheckExist_Chrome() == true)
            {
                AppVars.Diagnostic_Params.Browser_Chrome = new CDiagnostic_Params_Browser() { Browser_Cache = true, Browser_Cookies = true, Browser_History = true};
            }
            else
            {
                AppVars.Diagnostic_Params.Browser_Chrome = null;
            }

            if (Browsers.CheckExist_Edge() == true)
            {
                AppVars.Diagnostic_Params.Browser_Edge = new CDiagnostic_Params_Browser() { Browser_Cache = true, Browser_Cookies = true, Browser_History = true };
            }
            else
            {
                AppVars.Diagnostic_Params.Browser_Edge = null;
            }

            if (Browsers.CheckExist_FireFox() == true)
            {
                AppVars.Diagnostic_Params.Browser_Firefox = new CDiagnostic_Params_Browser() { Browser_Cache = true, Browser_Cookies = true, Browser_History = true };
            }
            else
            {
                AppVars.Diagnostic_Params.Browser_Firefox = null;
            }

            if (Browsers.CheckExist_Opera() == true)
            {
                AppVars.Diagnostic_Params.Browser_Opera = new CDiagnostic_Params_Browser() { Browser_Cache = true, Browser_Cookies = true, Browser_History = true };
            }
            else
            {
                AppVars.Diagnostic_Params.Browser_Opera = null;
            }

            if (Browsers.CheckExist_Yandex() == true)
            {
                AppVars.Diagnostic_Params.Browser_Yandex = new CDiagnostic_Params_Browser() { Browser_Cache = true, Browser_Cookies = true, Browser_History = true };
            }
            else
            {
                AppVars.Diagnostic_Params.Browser_Yandex = null;
            }

            // The event is raised only after every browser has been checked, so handlers see the
            // complete AppVars.Diagnostic_Params.
            Ev_Diagnostic_Click?.Invoke(this, e);
        }

        private void OpenResult_Click(object sender, RoutedEventArgs e)
        {
            Ev_OpenResult_Click?.Invoke(this, e);
        }

        /// <summary>
        /// The WiFi block's show-password request is passed on unchanged, with this page as sender.
        /// </summary>
        private void Control_Internet_WiFi_ShowPassword(object sender, RoutedEventArgs e)
        {
            Ev_ShowPassword?.Invoke(this, e);
        }
        #endregion
    }
}
