/*
 * A check page gates access to an AI chat behind several conditions. When the user clicks the
 * check button, two device-related checks run first: whether devices have finished loading and
 * whether the device limit is exceeded. A three-second checking animation follows, and after it
 * the page checks API availability, login state and the AI subscription flag. The outcome either
 * raises Ev_Success or opens a modal through the host MainWindow. StartAnimation and StopAnimation
 * are an exact pair that swap the same five elements between hidden and visible.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using EVRINO.Belsatix.App.Main.Common;
using EVRINO.Belsatix.App.Main.Pages.Modals;

namespace EVRINO.Belsatix.App.Main.Pages
{
    /// <summary>
    /// Логика взаимодействия для Page_AiChat_Check.xaml
    /// </summary>
    public partial class Page_AiChat_Check : UserControl
    {
        /// <summary>
        /// Raised only after the delay, and only when the user is logged in and Status_FlagAi is
        /// true; the sender is this page and the original click args are passed on.
        /// </summary>
        public event RoutedEventHandler Ev_Success;

        /// <summary>
        /// Looked up on every read: it uses the window that contains this control, otherwise the
        /// first MainWindow among the application's open windows.
        /// </summary>
        private MainWindow _mainWindow
        {
            get
            {
                if (Window.GetWindow(this) is MainWindow win)
                    return win;

                return Application.Current.Windows.OfType<MainWindow>().FirstOrDefault()!;
            }
        }

        public Page_AiChat_Check()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Both device checks run only when the AI or VPN flag is set, so a user with neither flag
        /// skips them. Each check returns before the animation starts.
        /// </summary>
        private async void Button_CheckSubscribe_Click(object sender, RoutedEventArgs e)
        {
            // Example: devices not yet loaded and Status_FlagAi true shows the wait modal, and the
            // handler returns without animating.
            if (!AppConfigWPF.Flag_DevicesLoaded && (AppConfigWPF.Status_FlagAi || AppConfigWPF.Status_FlagVpn))
            {
                Pages_Modal_StandartModal modal_DeviceLimit = new()
                {
                    Prop_Title = "Идет загрузка устройств...",
                    Prop_Content = "Пожалуйста подождите",
                    Prop_ButtonText = "Закрыть"
                };

                modal_DeviceLimit.Ev_Click += (a, b) =>
                {
                    _mainWindow.Dialog_Close();
                };

                _mainWindow.ModalDialog_Open(modal_DeviceLimit);

                return;
            }

            // Reached only once devices have loaded, so the limit check never fires while loading
            // is still in progress.
            if (AppConfigWPF.Flag_ExceededDeviceLimit && (AppConfigWPF.Status_FlagAi || AppConfigWPF.Status_FlagVpn))
            {
                Pages_Modal_ExtendedModal modal_DeviceLimit = new()
                {
                    Prop_TitleText = "Ошибка",
                    Prop_ContentText = "Превышен лимит доступных для подключения устройств, вы можете отключить лишние устройства в профиле",
                    Prop_CancelText = "Закрыть",
                    Prop_OkText = "Профиль"
                };

                modal_DeviceLimit.Ev_Cancel += (d, g) =>
                {
                    _mainWindow.Dialog_Close();
                };

                // The Ok button closes the dialog before opening the profile page.
                modal_DeviceLimit.Ev_Ok += (i, m) =>
                {
                    _mainWindow.Dialog_Close();
                    _mainWindow.Page_Profile_Open();
                };

                _mainWindow.ModalDialog_Open(modal_DeviceLimit);
                return;
            }

            StartAnimation();

            // While this await runs, Button_Check is hidden by StartAnimation, so the check cannot
            // be clicked again until StopAnimation restores it.
            await Task.Delay(3000);

            StopAnimation();

            // Checked after the animation, so the user sees the check run even when the API is
            // turned off.
            if(!AppConfigWPF.ApiEnabled)
            {
                Pages_Modal_Support pages_Modal_Support = new();

                pages_Modal_Support.Ev_Close += (n, o) =>
                {
                    _mainWindow.Dialog_Close();
                };

                _mainWindow.ModalDialog_Open(pages_Modal_Support);

                return;
            }

            if (AppConfigWPF.IsLogined)
            {
                if (AppConfigWPF.Status_FlagAi)
                {
                    Ev_Success?.Invoke(this, e);
                }
                else
                {
                    Pages_Modal_ExtendedModal pages_Modal_Close_Item = new()
                    {
                        Prop_TitleText = "У вас нет подписки AI",
                        Prop_ContentText = "Купите подписку сейчас и пользуйтесь всеми возможностями belsaTix!",
                        Prop_OkText = "Купить",
                        Prop_CancelText = "Отменить"
                    };

                    pages_Modal_Close_Item.Ev_Cancel += (p, s) =>
                    {
                        _mainWindow.Dialog_Close();
                        // Cancelling leaves this page and goes to the home page instead of
                        // returning to the check.
                        _mainWindow.Page_Home_Open();
                    };

                    pages_Modal_Close_Item.Ev_Ok += (t, x) =>
                    {
                        _mainWindow.Dialog_Close();
                        _mainWindow.Page_WebBrowser_Open("Покупка подписки", "", "subscription.example");
                    };

                    _mainWindow.ModalDialog_Open(pages_Modal_Close_Item);
                }
            }
            else
            {
              // Reached for any user who is not logged in, whether or not they have an AI
              // subscription.
              _mainWindow.ShowNeedLoginDialog();
            }
        }

        private void StartAnimation()
        {
            Button_Check.Visibility = Visibility.Hidden;
            QRBanner_QRCode.Visibility = Visibility.Hidden;
            TextBlock_Information.Visibility = Visibility.Hidden;

            TextBlock_Check.Visibility = Visibility.Visible;

            Canvas_CheckAnimations.Visibility = Visibility.Visible;
        }

        private void StopAnimation()
        {
            Button_Check.Visibility = Visibility.Visible;
            QRBanner_QRCode.Visibility = Visibility.Visible;
            TextBlock_Information.Visibility = Visibility.Visible;

            TextBlock_Check.Visibility = Visibility.Hidden;

            Canvas_CheckAnimations.Visibility = Visibility.Hidden;
        }
    }
}
