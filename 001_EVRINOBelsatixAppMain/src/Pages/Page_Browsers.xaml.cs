/*
 * A WPF user control that shows per-process network traffic, the current kind of internet
 * connection, and a checklist of installed browsers to diagnose. The host pushes data in through
 * two write-only properties: one refills a collection bound to the grid, and the other switches
 * which connection block is visible. On load, the control detects browsers and caches their
 * presence in five flags. Button_Diagnostics_Click later reads those flags to build
 * AppVars.Diagnostic_Params from the user's checkboxes. Most buttons only re-raise their click as
 * a public event with this control as sender, so the hosting window decides what happens.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

using EVRINO.Belsatix.App.Main.Common;
using EVRINO.Belsatix.App.Main.Models;
using EVRINO.Belsatix.App.Main.Models.Models_Enums;
using EVRINO.Belsatix.App.Main.Pages.Modals;
using EVRINO.Belsatix.Busines.Definitions.Corrections;
using EVRINO.Belsatix.Common.Helpers;
using EVRINO.BelsaTix.Infos.OsParams;
using EVRINO.BelsaTix.Infos.OsParams.Definitions;

namespace EVRINO.Belsatix.App.Main.Pages;
/// <summary>
/// Логика взаимодействия для Page_Browsers.xaml
/// </summary>
public partial class Page_Browsers : UserControl
{
    // Внутренние переменные
    private readonly ObservableCollection<NetworkTraffic> _list_Data_NetProcess = new();
    /// <summary>
    /// These flags are set only by DetectBrowsers and read by Button_Diagnostics_Click. Until
    /// DetectBrowsers has run they stay false, and every browser entry in the diagnostic params
    /// would then be set to null.
    /// </summary>
    private bool _browser_exist_chrome;
    private bool _browser_exist_edge;
    private bool _browser_exist_firefox;
    private bool _browser_exist_opera;
    private bool _browser_exist_yandex;

    /// <summary>
    /// Resolved on every access: first the window that contains this control, otherwise the first
    /// MainWindow among the application's open windows. It yields null when neither is found.
    /// </summary>
    private MainWindow _mainWindow { get => System.Windows.Window.GetWindow(this) as MainWindow ?? System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.OfType<MainWindow>(System.Windows.Application.Current.Windows)); }

    // Свойства
    public List<CNetInfo_Processes> Prop_Datas_NetProcesses
    {
        set
        {
            // Clearing first makes each assignment replace the rows rather than append to them.
            // The grid is bound to this same collection instance in the constructor, so it
            // refreshes through collection notifications without ItemsSource being set again.
            _list_Data_NetProcess.Clear();
            // A null or empty list leaves the grid empty and shows the replacement banner in its
            // place.
            if (value != null && value.Count > 0)
            {
                ReplacementBanner_Network.Visibility = Visibility.Hidden;

                // Добавление свойства
                foreach (var item in value)
                {
                    // Each process becomes one row holding its name and its download speed, cast
                    // to decimal and formatted by H_Size.Get_Size.
                    var id = new NetworkTraffic()
                    {
                        Name = item.Name,
                        Traffic = H_Size.Get_Size((decimal)item.Speed_Download)
                    };
                    _list_Data_NetProcess.Add(id);
                }
            }
            else
            {
                ReplacementBanner_Network.Visibility = Visibility.Visible;
            }
        }
    }
    /// <summary>
    /// Write-only: assigning a value hides all three connection blocks and then shows at most one
    /// of them.
    /// </summary>
    public EInternetBlocks Prop_Mode_InternetBlocks
    {
        set
        {
            // Hiding everything first guarantees that at most one block is visible afterwards,
            // even when the previous value showed a different block.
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
                // Any value not listed leaves all three blocks hidden and shows an error message
                // box.
                default:
                    MessageBox.Show("Ошибка");
                    break;
            }
        }
    }

    // Ивенты
    public event RoutedEventHandler Ev_Button_NetworkControl_Click;
    public event RoutedEventHandler Ev_SecureNetwork_Button_Click;
    public event RoutedEventHandler Ev_Button_Diagnostics_Click;
    public event RoutedEventHandler Ev_Button_WiFiDetailed_Click;
    public event RoutedEventHandler Ev_Button_RouretSetting_Click;
    public event RoutedEventHandler Ev_Button_WiFiEnviroment_Click;
    public event RoutedEventHandler Ev_ButtonVPN_Click;
    public event RoutedEventHandler Ev_ShowPassword;

    // Конструктор
    public Page_Browsers()
    {
        // This must run before ItemsSource is set, because DataGrid_Main only exists once the XAML
        // has been loaded.
        InitializeComponent();

        // Список показателей трафика
        DataGrid_Main.ItemsSource = _list_Data_NetProcess;
    }

    /// <summary>
    /// Only the False and True states of the header checkbox act on the list. Any other state
    /// leaves the current selection unchanged.
    /// </summary>
    private void BlockHeader_Checkbox_Click(object sender, RoutedEventArgs e)
    {
        if (BlockHeader_BrowserDiagnostic.Prop_CheckBoxState == EBoolState.False)
        {
            BrowserDiagnosticList.DeselectAll();
        }
        else if (BlockHeader_BrowserDiagnostic.Prop_CheckBoxState == EBoolState.True)
        {
            BrowserDiagnosticList.SelectAll();
        }
    }
    private void HideAll_InternetBlocks()
    {
        Control_Internet_WiFi.Visibility = Visibility.Hidden;
        Control_Internet_Ethernet.Visibility = Visibility.Hidden;
        Control_Internet_Disconnected.Visibility = Visibility.Hidden;
    }

    /// <summary>
    /// These forwarders re-raise the click with this control as sender and pass the original event
    /// args through unchanged.
    /// </summary>
    private void Button_NetworkControl_Click(object sender, RoutedEventArgs e)
        => Ev_Button_NetworkControl_Click?.Invoke(this, e);
    private void Button_SecureNetwork_Click(object sender, RoutedEventArgs e)
        => Ev_SecureNetwork_Button_Click?.Invoke(this, e);

    // ПРоверка браузеров
    public void DetectBrowsers()
    {
        // Проверка браузера Chrome
        _browser_exist_chrome = Browsers.CheckExist_Chrome();
        // Presence drives the row's visibility. The version is queried only for a browser that was
        // found, and a null version is stored as an empty string.
        BrowserDiagnosticList.Prop_Chrome_Visibility = _browser_exist_chrome;
        if (_browser_exist_chrome)
        {
            BrowserDiagnosticList.Prop_Chrome_Version = Browsers.GetVersion_Chrome() ?? "";
        }

        // Проверка браузера Edge
        _browser_exist_edge = Browsers.CheckExist_Edge();
        BrowserDiagnosticList.Prop_Edge_Visibility = _browser_exist_edge;
        if (_browser_exist_edge)
        {
            BrowserDiagnosticList.Prop_Edge_Version = Browsers.GetVersion_Edge() ?? "";
        }

        // Проверка браузера FireFox
        _browser_exist_firefox = Browsers.CheckExist_FireFox();
        BrowserDiagnosticList.Prop_Firefox_Visibility = _browser_exist_firefox;
        if (_browser_exist_firefox)
        {
            BrowserDiagnosticList.Prop_Firefox_Version = Browsers.GetVersion_FireFox() ?? "";
        }

        // Проверка браузера Opera
        _browser_exist_opera = Browsers.CheckExist_Opera();
        BrowserDiagnosticList.Prop_Opera_Visibility = _browser_exist_opera;
        if (_browser_exist_opera)
        {
            BrowserDiagnosticList.Prop_Opera_Version = Browsers.GetVersion_Opera() ?? "";
        }

        // Проверка браузера Yandex
        _browser_exist_yandex = Browsers.CheckExist_Yandex();
        BrowserDiagnosticList.Prop_Yandex_Visibility = _browser_exist_yandex;
        if (_browser_exist_yandex)
        {
            BrowserDiagnosticList.Prop_Yandex_Version = Browsers.GetVersion_Yandex() ?? "";
        }
    }

    // Кнопка  - Диагностика
    private void Button_Diagnostics_Click(object sender, RoutedEventArgs e)
    {
        // If either a diagnostic or a correction is already running, a modal explains this and
        // nothing else happens. AppVars is not touched and no event is raised.
        if (MainWindow.Data_Action_Diagnostic.Prop_IsStarted || MainWindow.Data_Action_Correction.Prop_IsStarted)
        {
            var id = new Pages_Modal_StandartModal()
            {
                Prop_Title = "Уже идет проверка или очистка системы.",
                Prop_Content = """
                    Дождитесь окончания перед началом новой проверки.
                    """,
                Prop_ButtonText = "Закрыть",
            };
            id.Ev_Click += (a, d) =>
            {
                // Closing goes through the same window lookup as opening, so the dialog is closed
                // on the window that showed it.
                _mainWindow.Dialog_Close();
            };
            _mainWindow.ModalDialog_Open(id, false);
        }
        else
        {
            // A new params object on each click keeps earlier selections from carrying over. The
            // ??= below keeps any browser entry the constructor may already have created.
            AppVars.Diagnostic_Params = new CDiagnostic_Params();

            // Проверка браузеров
            if (_browser_exist_chrome)
            {
                // For a detected browser, its cache, cookie and history checkbox states are copied
                // into its entry.
                AppVars.Diagnostic_Params.Browser_Chrome ??= new();
                AppVars.Diagnostic_Params.Browser_Chrome.Browser_Cache = BrowserDiagnosticList.Prop_Chrome_Cache_Checked;
                AppVars.Diagnostic_Params.Browser_Chrome.Browser_Cookies = BrowserDiagnosticList.Prop_Chrome_Cookie_Checked;
                AppVars.Diagnostic_Params.Browser_Chrome.Browser_History = BrowserDiagnosticList.Prop_Chrome_History_Checked;
            }
            else
            {
                // A null entry leaves this browser out of the diagnostic run.
                AppVars.Diagnostic_Params.Browser_Chrome = null;
            }

            // Edge, Firefox, Opera and Yandex repeat the Chrome pattern below: fill the entry when
            // the browser was detected, otherwise set it to null.
            if (_browser_exist_edge)
            {
                AppVars.Diagnostic_Params.Browser_Edge ??= new();
                AppVars.Diagnostic_Params.Browser_Edge.Browser_Cache = BrowserDiagnosticList.Prop_Edge_Cache_Checked;
                AppVars.Diagnostic_Params.Browser_Edge.Browser_Cookies = BrowserDiagnosticList.Prop_Edge_Cookie_Checked;
                AppVars.Diagnostic_Params.Browser_Edge.Browser_History = BrowserDiagnosticList.Prop_Edge_History_Checked;
            }
            else
            {
                AppVars.Diagnostic_Params.Browser_Edge = null;
            }

            if (_browser_exist_firefox)
            {
                AppVars.Diagnostic_Params.Browser_Firefox ??= new();
                AppVars.Diagnostic_Params.Browser_Firefox.Browser_Cache = BrowserDiagnosticList.Prop_Firefox_Cache_Checked;
                AppVars.Diagnostic_Params.Browser_Firefox.Browser_Cookies = BrowserDiagnosticList.Prop_Firefox_Cookie_Checked;
                AppVars.Diagnostic_Params.Browser_Firefox.Browser_History = BrowserDiagnosticList.Prop_Firefox_History_Checked;
            }
            else
            {
                AppVars.Diagnostic_Params.Browser_Firefox = null;
            }

            if (_browser_exist_opera)
            {
                AppVars.Diagnostic_Params.Browser_Opera ??= new();
                AppVars.Diagnostic_Params.Browser_Opera.Browser_Cache = BrowserDiagnosticList.Prop_Opera_Cache_Checked;
                AppVars.Diagnostic_Params.Browser_Opera.Browser_Cookies = BrowserDiagnosticList.Prop_Opera_Cookie_Checked;
                AppVars.Diagnostic_Params.Browser_Opera.Browser_History = BrowserDiagnosticList.Prop_Opera_History_Checked;
            }
            else
            {
                AppVars.Diagnostic_Params.Browser_Opera = null;
            }

            if (_browser_exist_yandex)
            {
                AppVars.Diagnostic_Params.Browser_Yandex ??= new();
                AppVars.Diagnostic_Params.Browser_Yandex.Browser_Cache = BrowserDiagnosticList.Prop_Yandex_Cache_Checked;
                AppVars.Diagnostic_Params.Browser_Yandex.Browser_Cookies = BrowserDiagnosticList.Prop_Yandex_Cookie_Checked;
                AppVars.Diagnostic_Params.Browser_Yandex.Browser_History = BrowserDiagnosticList.Prop_Yandex_History_Checked;
            }
            else
            {
                AppVars.Diagnostic_Params.Browser_Yandex = null;
            }

            // Проверяем чтобы хотя бы какой то параметр был включен
            if (!AppVars.Diagnostic_Params.OneOfParamsTrue())
            {
                // When no option is selected, a modal asks the user to choose one and the
                // diagnostics event is not raised. AppVars.Diagnostic_Params has still been
                // replaced by the new object at this point.
                var id = new Pages_Modal_StandartModal()
                {
                    Prop_Title = "Выберите пожалуйста один из вариантов проверки",
                    Prop_Content = "",
                    Prop_ButtonText = "Закрыть",
                };
                id.Ev_Click += (g, i) =>
                {
                    _mainWindow.Dialog_Close();
                };
                _mainWindow.ModalDialog_Open(id, false);
            }
            else Ev_Button_Diagnostics_Click?.Invoke(this, e);
        }
    }
    /// <summary>
    /// This mirrors the list's combined checkbox state back into the header checkbox. It is the
    /// reverse direction of BlockHeader_Checkbox_Click, so the header can reflect a partial
    /// selection made row by row.
    /// </summary>
    private void BrowserDiagnosticList_CheckBoxes_Changed(object sender, RoutedEventArgs e)
        => BlockHeader_BrowserDiagnostic.CheckBox_Main.Prop_ChechBoxState = BrowserDiagnosticList.Prop_CheckBox_All_State;
    
    // Кнопка WiFi Подробная
    private void Button_WiFiDetaled_Click(object sender, RoutedEventArgs e)
        => Ev_Button_WiFiDetailed_Click?.Invoke(this, e);
    // Кнопка настроек роутера
    private void Button_RouterSettings_Click(object sender, RoutedEventArgs e)
        => Ev_Button_RouretSetting_Click?.Invoke(this, e);
    // Кнопка WiFi Окружение
    private void Button_WiFiEnviroment_Click(object sender, RoutedEventArgs e)
        => Ev_Button_WiFiEnviroment_Click?.Invoke(this, e);

    // Чек бокс Secure Network
    private void SecureNetwork_Block_ToggleButton_Checked(object sender, RoutedEventArgs e)
    {
    }
    private void SecureNetwork_Block_ToggleButton_Unchecked(object sender, RoutedEventArgs e)
    {
    }

    /// <summary>
    /// The Secure Network block's toggle click is surfaced to the host as the VPN event.
    /// </summary>
    private void SecureNetwork_Block_Ev_ToggleButton_Click(object sender, RoutedEventArgs e)
        => Ev_ButtonVPN_Click?.Invoke(this, e);

    private void Control_InternetParams_Disconnected_Loaded(object sender, RoutedEventArgs e)
    {
    }

    private void Control_Internet_Disconnected_Loaded(object sender, RoutedEventArgs e)
    {

    }

    // Запуск проверки скорости сета
    private void CheckNetworkSpeed_Click(object sender, RoutedEventArgs e)
        => Grid_CheckNetworkSpeed.Visibility = Visibility.Visible;

    // Возвращение обратно
    private void Button_CheckNetwork_GoBack_Click(object sender, RoutedEventArgs e)
        => Grid_CheckNetworkSpeed.Visibility = Visibility.Hidden;

    // Проверка браузеров при загрузке страницы
    private void UserControl_Loaded(object sender, RoutedEventArgs e)
    {
        // This runs on every Loaded event, and WPF raises Loaded again whenever the control
        // re-enters the visual tree, so browser presence is refreshed each time. The banner is
        // shown only when none of the five browsers was found.
        DetectBrowsers();

        // Флаг наличия замещающего баннера
        if (BrowserDiagnosticList.Prop_Chrome_Visibility || BrowserDiagnosticList.Prop_Edge_Visibility
            || BrowserDiagnosticList.Prop_Firefox_Visibility || BrowserDiagnosticList.Prop_Opera_Visibility
            || BrowserDiagnosticList.Prop_Yandex_Visibility)
            ReplacementBanner_Browsers.Visibility = Visibility.Hidden;
        else ReplacementBanner_Browsers.Visibility = Visibility.Visible;
    }

    // Ивент показа пароля
    private void Control_Internet_WiFi_Ev_ShowPassword(object sender, RoutedEventArgs e)
    {
        // Relays the Wi-Fi block's show-password request to the host with this control as sender.
        Ev_ShowPassword?.Invoke(this, e);
    }
}
