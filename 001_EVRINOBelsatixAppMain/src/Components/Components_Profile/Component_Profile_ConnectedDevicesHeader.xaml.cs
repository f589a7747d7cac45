/*
 * Lists connected devices as rows and handles a row's request to sign that device out. AddLine
 * builds one Component_Profile_ConnectedDevicesLine per device, bolds it when its ID matches
 * AppConfigWPF.DeviceID_ID, subscribes to its delete event and appends it to the stack panel. A
 * delete press opens a confirmation modal through the main window. On confirm, the modal is closed
 * and Devices.RemoveDevice runs on a background task. For the current device, Ev_LogOut is raised
 * afterwards; for any other device, the row collapses first and an error modal appears if removal
 * returns false.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using EVRINO.Belsatix.App.Main;
using EVRINO.Belsatix.App.Main.Common;
using EVRINO.Belsatix.App.Main.Models;
using EVRINO.Belsatix.App.Main.Models.Models_Enums;
using EVRINO.Belsatix.App.Main.Pages.Modals;
using EVRINO.Belsatix.Busines;
using System;
using System.Threading.Tasks;

namespace EVRINO.Belsatix.App.Main.Components.Components_Profile
{
    /// <summary>
    /// Interaction logic for Component_Profile_ConnectedDevicesHeader.xaml
    /// </summary>
    public partial class Component_Profile_ConnectedDevicesHeader : UserControl
    {


        /// <summary>
        /// Raised after the current device's removal task finishes, forwarding the confirm button's
        /// event args; subscribers carry out the log-out itself.
        /// </summary>
        public event RoutedEventHandler Ev_LogOut;
        /// <summary>
        /// Resolved on every access: the window that contains this control, or else the first
        /// MainWindow among the application's open windows. Every dialog open and close below goes
        /// through it.
        /// </summary>
        private MainWindow _mainWindow => Window.GetWindow(this) as MainWindow ?? Application.Current.Windows.OfType<MainWindow>().FirstOrDefault();


        public Component_Profile_ConnectedDevicesHeader()
        {
            InitializeComponent();

        }
        /// <summary>
        /// Color selects the row background, and ID is compared with AppConfigWPF.DeviceID_ID to
        /// decide bold text. Rows appear in the order AddLine is called.
        /// </summary>
        public void AddLine(int ID, string DeviceID, string Name, string Activity, string Version, EColor Color)
        {
            var Newline = new Component_Profile_ConnectedDevicesLine()
            {
                Prop_ID = ID,
                Prop_DeviceID = DeviceID,
                Prop_Name = Name,
                Prop_Activity = Activity,
                Prop_Version = Version,
                Prop_Color = Color,
                Prop_Bold = AppConfigWPF.DeviceID_ID == ID
            };
            // Every row shares this one handler, which receives the row itself as Sender.
            Newline.Ev_DeletePressed += ConnectedDevicesLine_Ev_DeletePressed;
            StackPannel_Main.Children.Add(Newline);
        }
        /// <summary>
        /// Removes every row from the panel; Clear below does the same.
        /// </summary>
        public void CleanLines()
        {
            StackPannel_Main.Children.Clear();
        }




        private void ConnectedDevicesLine_Ev_DeletePressed(object Sender, int ID, string DeviceID, string DeviceName)
        {
            // The current device is matched here by its string DeviceID, not by the numeric ID
            // used for bolding.
            if (DeviceID == AppConfigWPF.DeviceID)
            {
                var modal = new Pages_Modal_ExtendedModal()
                {
                    Prop_TitleText = $"Это ваше текущее устройство '{DeviceName}'. Вы точно хотите выйти?",
                    Prop_ContentText = "",
                    Prop_OkText = "Да",
                    Prop_CancelText = "Отменить"
                };
                modal.Ev_Cancel += (object sender, RoutedEventArgs e) =>
                {
                    _mainWindow.Dialog_Close();
                };
                // Confirming closes the modal first, then runs RemoveDevice off the UI thread;
                // Ev_LogOut fires once that task completes.
                modal.Ev_Ok += async (object sender, RoutedEventArgs e) =>
                {
                    _mainWindow.Dialog_Close();
                    Devices bl_devices = new();
                    var logoutSuccess = await Task.Run(() => bl_devices.RemoveDevice(ID, DeviceID));
                    Ev_LogOut?.Invoke(this, e);
                };
                _mainWindow.ModalDialog_Open(modal);
            }
            else
            {
                var modal = new Pages_Modal_ExtendedModal()
                {
                    Prop_TitleText = $"Вы хотите выйти с устройства '{DeviceName}'?",
                    Prop_ContentText = "",
                    Prop_OkText = "Да",
                    Prop_CancelText = "Отменить"
                };
                modal.Ev_Cancel += (object sender, RoutedEventArgs e) =>
                {
                    _mainWindow.Dialog_Close();
                };
                modal.Ev_Ok += async (object sender, RoutedEventArgs e) =>
                {
                    // Sender is the row that raised the delete; if it is some other object, the
                    // cast yields null and no animation runs.
                    var line = Sender as Component_Profile_ConnectedDevicesLine;
                    if (line != null)
                    {
                        // The row starts collapsing before removal is attempted, so it leaves the
                        // view at once.
                        line.CollapseLine();
                    }
                    _mainWindow.Dialog_Close();
                                        Devices bl_devices = new();
                                        var logoutSuccess = await Task.Run(() => bl_devices.RemoveDevice(ID, DeviceID));
                                        // A false result from RemoveDevice opens a single-button
                                        // error modal whose button just closes the dialog.
                                        if (!logoutSuccess)
                    {
                        var error = new Pages.Modals.Pages_Modal_StandartModal()
                        {
                            Prop_Title = "Ошибка удаления записи, попробуйте позже",
                            Prop_Content = "",
                            Prop_ButtonText = "Закрыть"
                        };
                        error.Ev_Click += (object sender, RoutedEventArgs e) =>
                        {
                            _mainWindow.Dialog_Close();
                        };
                        _mainWindow.ModalDialog_Open(error);
                        return;
                    }
                };
                _mainWindow.ModalDialog_Open(modal);
            }

        }
        public void Clear()
        {
            StackPannel_Main.Children.Clear();
        }
    }
}
