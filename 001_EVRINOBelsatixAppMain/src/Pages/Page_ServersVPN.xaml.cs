/*
 * Drives a WPF page that lists VPN servers in a data grid, sorts them by column header, and
 * connects to or disconnects from a server through a button in each row. The server list setter
 * turns each server record into a row model, and the sort handler reorders that same list before
 * rebinding the grid. A row button click goes to Connect_VPN, or through a confirmation modal on
 * the main window to Disconnect_VPN and then Connect_VPN. The process_Connect flag blocks a second
 * connect until the connect action raises its success or offline event. The IsConnection,
 * IsConnected and IsDisabled flags on the grid items carry the visual state and are reset on each
 * outcome.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using EVRINO.Belsatix.Busines.Definitions;
using EVRINO.Belsatix.App.Main.Models;
using EVRINO.Belsatix.App.Main.Models.Models_Enums;
using EVRINO.Belsatix.App.Main.Processes.Actions;
using EVRINO.Belsatix.App.Main.Helpers;
using EVRINO.Belsatix.App.Main.Components.Components_Table;
using EVRINO.Belsatix.App.Main.Pages.Modals;
using EVRINO.Belsatix.App.Main.Common;

using EVRINO.Units_Core;

using Microsoft.Extensions.Logging;

namespace EVRINO.Belsatix.App.Main.Pages;

// По возможности, в конструкторах держать только InitializeComponent();
public partial class Page_ServersVPN : UserControl
{
    /// <summary>
    /// Read only through ?. calls, so nothing is logged while it is null.
    /// </summary>
    private readonly ILogger _log;

    // Главное окно, в котором открываются модальные окна
    private MainWindow _mainWindow => Window.GetWindow(this) as MainWindow ?? Application.Current.Windows.OfType<MainWindow>().FirstOrDefault();
    
    // Храним вывод на странице
    private List<Model_CountryVPN> _list_Countries = new List<Model_CountryVPN>();
     /// <summary>
     /// Set when a connect action starts and cleared by the success handler, the offline handler,
     /// or at once when the ID does not parse; while true, Connect_VPN only shows a wait modal.
     /// </summary>
     bool process_Connect = false;
    // Конструктор, вызывающего класса
    public Page_ServersVPN()
    {
        InitializeComponent();
    }
    /// <summary>
    /// An unavailable server is Low whatever its speed flags; otherwise High, raised to Max by the
    /// fast flag. The slow flag is checked last, so it wins: fast and slow both set gives Medium.
    /// </summary>
    private ESignalStrength GetSignalStrangth(bool Flag_Fast, bool Flag_Slow, bool Flag_isAviable)
    {
        if(!Flag_isAviable)
            return ESignalStrength.Low;
        
        ESignalStrength signalStrength = ESignalStrength.High;
            
        if(Flag_Fast)
            signalStrength = ESignalStrength.Max;
        
        if(Flag_Slow)
            signalStrength = ESignalStrength.Medium;
        return signalStrength;
    }
    // События в контенте
    // Нажатие кнопки "Back"
    // Событие вызывается по кнопке назад
    public event RoutedEventHandler Ev_GoBack_Button_Click;
    
    // Возвращает главный экран
    private void GoBack_Button_Click(object sender, RoutedEventArgs e)
    {
        Ev_GoBack_Button_Click?.Invoke(this, e);
    }

    // Возвращает активность соединения
    public event RoutedEventHandler Ev_VpnConnected;
    /// <summary>
    /// Raised after the two-second wait that follows a disconnect, with the row button as sender.
    /// </summary>
    public event RoutedEventHandler Ev_VpnDisConnected;
    /// <summary>
    /// Reads the clicked header's Prop_Sort: AtoZ sorts ascending, any other value descending. Each
    /// sort starts from the current order of _list_Countries.
    /// </summary>
    private void Sort_Click(object sender, RoutedEventArgs e)
    {
        // Сортировка по нажатому заголовку столбца
            if(sender is Component_Table_SortHeader cell)
            {
                switch (cell.Name)
                {
                    case "Table_Header_CountryName":
                            // Clears the name header's sort state so it stops showing a sort on
                            // its own column.
                            Table_Header_CountryType.Prop_Sort = ESort.Default;
                            
                            if(Table_Header_CountryName.Prop_Sort == ESort.AtoZ)
                                _list_Countries = _list_Countries.OrderBy(p => p.CountryName).ToList();
                            else
                                _list_Countries = _list_Countries.OrderByDescending(p => p.CountryName).ToList();
                        break;
                    case "Table_Header_CountrySignal":
                            Table_Header_CountryName.Prop_Sort = ESort.Default;

                            if(Table_Header_CountrySignal.Prop_Sort == ESort.AtoZ)
                                _list_Countries = _list_Countries.OrderBy(p => p.CountrySignal).ToList();
                            else
                                _list_Countries = _list_Countries.OrderByDescending(p => p.CountrySignal).ToList();
                        break;
                    case "Table_Header_CountryType":
                            Table_Header_CountryName.Prop_Sort = ESort.Default;

                            if(Table_Header_CountryType.Prop_Sort == ESort.AtoZ)
                                _list_Countries = _list_Countries.OrderBy(p => p.VpnServerTypeID_Str).ToList();
                            else
                                _list_Countries = _list_Countries.OrderByDescending(p => p.VpnServerTypeID_Str).ToList();
                        break;
                    default:
                        MessageBox.Show("Ошибка");
                        break;
                }
                // Marks the click handled so it does not bubble further up the element tree.
                e.Handled = true;
            }
        // Rebinding runs even when sender is not a header, and it replaces the OrderNum-ordered
        // source set by Prop_List_VpnServers with the list itself.
        DataGrid_Main.ItemsSource = _list_Countries;
    }
    /// <summary>
    /// Hooks the connect button of a row made by the grid's template. Loaded comes again when a row
    /// is re-attached, so the handler is removed before it is added.
    /// </summary>
    private void Row_ConnectButton_Loaded(object sender, RoutedEventArgs e)
    {
        // The row template's Grid must hold the button as its first child; any other first child
        // makes this cast throw InvalidCastException.
        var button = (Component_Table_ButtonVPN)((Grid)sender).Children[0];
        button.Ev_Click -= Component_Common_ButtonM_Ev_Button_Click;
        button.Ev_Click += Component_Common_ButtonM_Ev_Button_Click;
    }
    private void Component_Common_ButtonM_Ev_Button_Click(object sender, RoutedEventArgs e)
    {
        // Событие нажатия кнопки
        if (sender is Component_Table_ButtonVPN component_Table_ButtonVPN)
        {
            if (component_Table_ButtonVPN.DataContext is Model_CountryVPN ModelVPN)
            {
                // A row that is not connected goes to the connect path; a connected row goes to
                // the disconnect confirmation.
                if (ModelVPN.IsConnected == false && ModelVPN.IsConnected == false)
                {
                    // A non-null ConnectedVpnServerID means another server is connected, so the
                    // user must confirm the switch first.
                    if (AppConfigWPF.ConnectedVpnServerID != null)
                    {
                        // Уже есть подключение к другому серверу, спрашиваем о переключении
                        Pages_Modal_ExtendedModal menu = new Pages_Modal_ExtendedModal
                        {
                            Prop_TitleText = "Вы уже подключены к серверу.",
                            Prop_ContentText = "Вы уверены, что хотите подключиться к другому серверу",
                            Prop_OkText = "Да",
                            Prop_CancelText = "Отменить",
                        };
                        
                        menu.Ev_Cancel += (a, b) => { _mainWindow.Dialog_Close(); };
                        // Switch order: close the modal, stop the current VPN, wait two seconds,
                        // announce the disconnect, then connect the clicked row. Disconnect_VPN
                        // gets the clicked button, so that row stays enabled and marked as
                        // connecting while the others are disabled.
                        menu.Ev_Ok += async (senderOk, d) =>
                        {
                            _mainWindow.Dialog_Close();
                            Disconnect_VPN(sender);
                            await Task.Delay(2000);
                            Ev_VpnDisConnected?.Invoke(component_Table_ButtonVPN, new RoutedEventArgs());
                            // The row button is passed as sender because Connect_VPN acts only on
                            // a Component_Table_ButtonVPN sender.
                            Connect_VPN(component_Table_ButtonVPN, d);
                            ModelVPN.IsConnection = true;
                        };
                        _mainWindow.ModalDialog_Open(menu);
                    }
                    else
                    {
                        // Marks the row as connecting before the connect starts.
                        ModelVPN.IsConnection = true;
                        Connect_VPN(sender, e);


                    }

                }
                else
                {
                    // Если сервер подключен, то спрашиваем об отключении
                    Pages_Modal_ExtendedModal menu = new Pages_Modal_ExtendedModal
                    {
                        Prop_TitleText = "Вы уверены, что хотите отключиться?",
                        Prop_ContentText = "",
                        Prop_OkText = "Да",
                        Prop_CancelText = "Отменить",
                    };
                    
                    menu.Ev_Cancel += (a, b) => { _mainWindow.Dialog_Close(); };
                    // After stopping the VPN and waiting two seconds, every row is re-enabled,
                    // since Disconnect_VPN leaves all of them disabled.
                    menu.Ev_Ok += async (n, t) =>
                    {
                        _mainWindow.Dialog_Close();
                        Disconnect_VPN(n);
                        await Task.Delay(2000);
                        Ev_VpnDisConnected?.Invoke(component_Table_ButtonVPN, new RoutedEventArgs());
                        foreach (Model_CountryVPN item in DataGrid_Main.Items)
                            item.IsDisabled = false;
                    };
                    _mainWindow.ModalDialog_Open(menu);
                }
            }
        }
    }

    /// <summary>
    /// Disables every row first so nothing can be clicked while the VPN stops. A row button sender
    /// gets its row re-enabled and flagged as connecting, which the switch path needs. After
    /// StopVpn, IsConnected is cleared on every row, and callers must re-enable the rows
    /// themselves.
    /// </summary>
    private void Disconnect_VPN(object sender = null)
    {
        foreach (Model_CountryVPN item in DataGrid_Main.Items)
            item.IsDisabled = true;

        Component_Table_ButtonVPN Button = sender as Component_Table_ButtonVPN;
        if (Button != null)
        {
            Model_CountryVPN vpnServer = Button.DataContext as Model_CountryVPN;
            if (vpnServer != null)
            {
                vpnServer.IsConnection = true;
                vpnServer.IsDisabled = false;
            }
        }
        // Деактивация vpn сервера
        H_Vpn.StopVpn();
        foreach (Model_CountryVPN item in DataGrid_Main.Items)
            item.IsConnected = false;
    }


    /// <summary>
    /// Only a Component_Table_ButtonVPN sender starts anything; any other sender leaves
    /// process_Connect and the rows untouched.
    /// </summary>
    private void Connect_VPN(object sender, RoutedEventArgs e)
    {
        if (process_Connect == false)
        {
            // Старт подключения
            if (sender is Component_Table_ButtonVPN component)
            {
                // Идентификатор и тип выбранного сервера
                string idVpn = component.Prop_ID;
                int id_Tip = component.Prop_TypeID;

                // Выбранный сервер помечаем как подключаемый, остальные блокируем
                foreach (Model_CountryVPN item in DataGrid_Main.Items)
                {
                    // Rows match by comparing the button's string ID with the row ID's text; for
                    // example Prop_ID "12" matches a row with ID 12.
                    if (component.Prop_ID == item.ID.ToString())
                        item.IsConnection = true;
                    else item.IsDisabled = true;
                }

                // Set before the ID is parsed, so a click arriving meanwhile sees the wait modal.
                process_Connect = true;

                // A non-numeric ID parses to null; the flag is then cleared at once and no action
                // is started.
                int? id = EVRINO_Convert.ToInt_Nullable(idVpn);
                if (id != null)
                {
                    var act = new Action_Vpn_Connect();

                    // All updates go through Dispatcher.Invoke because they touch bound rows and
                    // open modals on the main window.
                    act.Ev_OK_Connection += (Sender, Ev) =>
                    {
                        Dispatcher.Invoke(() =>
                        {
                            if (component.DataContext is Model_CountryVPN vpnModel)
                            {

                                // Only the clicked row's model is updated here; the other rows
                                // keep IsConnected as Disconnect_VPN or the list setter left it.
                                vpnModel.IsConnected = false;

                                if (vpnModel.ID == id)
                                {
                                    vpnModel.IsConnected = true;
                                    vpnModel.IsConnection = false;
                                }
                            }
                            Ev_VpnConnected?.Invoke(sender, new RoutedEventArgs());
                            process_Connect = false;
                            // Еще раз пробегаемся по записям и восстанавливаем активность кнопок
                            foreach (Model_CountryVPN item in DataGrid_Main.Items)
                                item.IsDisabled = false;
                            // The notification shows the server name only when the event sender is
                            // a CVpnServer; otherwise no notification appears.
                            var correctModel = Sender as CVpnServer;
                            if (correctModel != null)
                            {
                                _mainWindow.Act_VPN_Notyfy(correctModel.Name_Ru);
                            }
                        });
                    };
                    // On an offline server, connected and connecting state is cleared on all rows
                    // and an error modal opens, and only then is the flag cleared and the rows
                    // re-enabled.
                    act.Ev_Err_ServerOffline += (Sender, Ev) =>
                    {
                        Dispatcher.Invoke(() =>
                        {
                            foreach (Model_CountryVPN item in DataGrid_Main.Items)
                            {
                                item.IsConnected = false;
                                item.IsConnection = false;
                            }
                            // Выводим ошибку, что не удалось подключиться к выбранному серверу
                            var modal = new Pages_Modal_StandartModal
                            {
                                Prop_Title = "Не удалось подключиться к этому серверу",
                                Prop_Content = "",
                                Prop_ButtonText = "Закрыть",
                            };
                            modal.Ev_Click += (@as, @do) => { _mainWindow.Dialog_Close(); };
                            _mainWindow.ModalDialog_Open(modal);
                            process_Connect = false;
                            // Еще раз пробегаемся по записям и восстанавливаем активность кнопок
                            foreach (Model_CountryVPN item in DataGrid_Main.Items)
                            {
                                item.IsDisabled = false;
                                item.IsConnection = false;
                            }
                        });
                    };
                    // Starts one connect attempt for the parsed ID; the handlers above report its
                    // outcome.
                    act.Start_Once(id, false);
                }

                else
                {
                    process_Connect = false;
                }

            }
        }
        else
        {
            // Вывод модального окна, что на данный момент идет подключение и попробовать позже
            var standartmodal = new Pages_Modal_StandartModal
            {
                Prop_Title = "Дождитесь окончания подключения.",
                Prop_Content = "",
                Prop_ButtonText = "Закрыть",
            };
            // This modal only closes itself; the connect already running is not affected.
            standartmodal.Ev_Click += (ex, @if) => { _mainWindow.Dialog_Close(); };
            _mainWindow.ModalDialog_Open(standartmodal);


        }
    }

    // Выставляем состояние подключения
    public void Act_ChangeVisualState(CVpnServer Model)
    {
        // Lets outside code mark one row as connected by ID; for example Model.ID 5 sets
        // IsConnected on the row with ID 5 and clears it on all the others. IsConnection and
        // IsDisabled are not touched.
        foreach (Model_CountryVPN item in DataGrid_Main.Items)
        {
            if (item.ID == Model.ID)
            {
                item.IsConnected = true;
            }
            else
            {
                item.IsConnected = false;
            }
        }
    }


    // Список серверов для вывода
    public List<CVpnServer> Prop_List_VpnServers
    {

        set
        {
            // Each assignment rebuilds the list from scratch; a null value gives an empty grid.
            _list_Countries = new List<Model_CountryVPN>();
            // Цикл по серверам
            if (value != null)
            {
                List<CVpnServer> lodingModels = new List<CVpnServer>();
                // Rows are built fast servers first, and the grid is bound to an OrderNum ordering
                // at the end. Because OrderBy is a stable sort, fast servers stay ahead among rows
                // with the same OrderNum.
                lodingModels = value.OrderByDescending(x => x.Flag_Fast).ToList();
                foreach (CVpnServer item in lodingModels)
                {
                    string vpnServerTypeID_String = string.Empty;
                    bool Flag_IsAllowed = true;
                    // Only type IDs 2, 3 and 4 map to a letter code shown in the type column; any
                    // other ID is logged and its row is dropped.
                    switch (item.VpnServer_TypeID)
                    {
                        case 2:
                            vpnServerTypeID_String = "S";
                            break;
                        case 3:
                            vpnServerTypeID_String = "L";
                            break;
                        case 4:
                            vpnServerTypeID_String = "T";
                            break;
                        default:
                            _log?.LogWarning($"В параметр VpnServer_TypeID передано значение {item.VpnServer_TypeID} не регламентируемое кодом");
                            Flag_IsAllowed = false;
                            break;
                    }

                    // Генерируем модель
                    Model_CountryVPN row = new Model_CountryVPN
                    {
                        ID = item.ID,
                        CountryName = item.Name_Ru,
                        CountrySignal = GetSignalStrangth(item.Flag_Fast, item.Flag_Slow, item.Flag_isAviable),
                        CountryStatus = "",
                        IsDisabled = false,
                        IsConnected = item.ID == AppConfigWPF.ConnectedVpnServerID,
                        CountryCode = item.Country,
                        VpnServerTypeID = item.VpnServer_TypeID,
                        VpnServerTypeID_Str = vpnServerTypeID_String,
                        OrderNum = item.OrderNum,
                        IsFast = item.Flag_Fast ? Visibility.Visible : Visibility.Collapsed,
                    };
                    // Добавляем список в выводимую таблицу
                    if (Flag_IsAllowed)
                    {
                        // The row is still built for a dropped type, but it is not added to the
                        // list.
                        _list_Countries.Add(row);
                    }
                }
            }
            // ItemsSource gets a lazy OrderBy query over the list rather than the list itself, so
            // the grid enumerates a view sorted by OrderNum.
            DataGrid_Main.ItemsSource = _list_Countries.OrderBy(p => p.OrderNum); // Выводим отсортированный список
        }
    }
    /// <summary>
    /// Write-only; the value goes straight to the grid's height.
    /// </summary>
    public double Prop_Height
    {
        set
        {
            DataGrid_Main.Height = value;
        }

    }
    private void Image_ManipulationInertiaStarting(object sender, ManipulationInertiaStartingEventArgs e)
    {

    }
}
