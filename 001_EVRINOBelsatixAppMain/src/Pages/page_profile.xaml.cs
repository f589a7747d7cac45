/*
 * Backs a WPF profile page that shows the client's subscription, account details, connected
 * devices and notifications, all filled through write-only properties set by the owner. The
 * subscription setter also stores the client, and the add-subscribe button reads it to choose
 * which browser page to open. The device and notification setters switch between a table or list
 * and a replacement banner, depending on whether there are items, and the device setter also
 * updates shared flags on AppConfigWPF. Header and logout clicks are re-raised as the page's own
 * events. Clearing or closing notifications acts directly on the list and on the notification API.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using EVRINO.Belsatix.Busines;
using EVRINO.Belsatix.Busines.Definitions;
using EVRINO.Belsatix.App.Main.Common;
using EVRINO.Belsatix.App.Main.Pages.Modals;
using EVRINO.Belsatix.App.Main.Models;
using EVRINO.Belsatix.App.Main.Models.Models_Enums;


namespace EVRINO.Belsatix.App.Main.Pages
{
    public partial class Page_Profile : UserControl
    {
        public delegate void EvHandler_LogOut(int ID, string DeviceID);

        /// <summary>
        /// Setting true disables the device table and logout button at once. Setting false
        /// re-enables them only after a five-second delay.
        /// </summary>
        public bool Prop_Buttons_Disabled { set => Setter_Disabled(value); }

        public List<CDevice> Prop_DataSource_Devices
        {
            set
            {
                // The table is reset to an empty list first, so a null or empty value leaves an
                // empty table. In that case the device counter text and the AppConfigWPF flags
                // keep their previous values.
                DeviceTable.Prop_DataSource = new List<CDevice>();

                if (value != null)
                {
                    if (value.Count > 0)
                    {
                        DeviceTable.Prop_DataSource = value;

                        

                        // A non-negative limit shows the count against the limit, for example "3
                        // из 5" for three devices and a limit of five, and marks devices as
                        // loaded. A negative limit clears the text and the flag.
                        if (AppDatas_Api.SubscribeClient_MaxAllowedDevices >= 0)
                        {
                            TextBlock_Devices.Text = $"{value.Count} из {AppDatas_Api.SubscribeClient_MaxAllowedDevices}";

                            AppConfigWPF.Flag_DevicesLoaded = true;
                        }
                        else
                        {
                            TextBlock_Devices.Text = "";

                            AppConfigWPF.Flag_DevicesLoaded = false;
                        }



                        // The limit is compared even when it is negative. With a limit of -1, any
                        // non-empty list sets the exceeded flag to true.
                        if (value.Count > AppDatas_Api.SubscribeClient_MaxAllowedDevices)
                        {
                            AppConfigWPF.Flag_ExceededDeviceLimit = true;
                        }
                        else
                        {
                            AppConfigWPF.Flag_ExceededDeviceLimit = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The getter is private. Button_AddSubscribe_Click reads the backing field directly to
        /// pick between the renew and purchase pages.
        /// </summary>
        public CSubscribeClient Prop_SubscribeClient
        {
            private get => _subscribeClient;

            set
            {
                if (value != null)
                {
                    // Missing tariff, type or end date is shown as "-" rather than left blank.
                    Profile_SubscribeBlock.Prop_Cost = value.Tariff_Summ?.ToString() ?? "-";
                    Profile_SubscribeBlock.Prop_Type = value.Subscribe_Type_RU??"-";
                    Profile_SubscribeBlock.Prop_ValidDate = value.Date_End?.ToShortDateString() ?? "-";

                    Profile_SubscribeBlock.Visibility = Visibility.Visible;
                    ReplacementBanner_Subscribes.Visibility = Visibility.Collapsed;

                    Button_AddSubscribe.Prop_Text = $"Продлить подписку";
                }
                else
                {
                    Profile_SubscribeBlock.Prop_Cost = "";
                    Profile_SubscribeBlock.Prop_Type = "";
                    Profile_SubscribeBlock.Prop_ValidDate = "";

                    Profile_SubscribeBlock.Visibility = Visibility.Collapsed;
                    ReplacementBanner_Subscribes.Visibility = Visibility.Visible;

                    Button_AddSubscribe.Prop_Text = $"Оформить подписку";
                }

                // The field is assigned after the UI update, so it matches what is on screen once
                // the setter returns.
                _subscribeClient = value;
            }
        }
        private CSubscribeClient _subscribeClient = null;

        public CClientData Prop_ClientData
        {
            set
            {
                // A null value changes nothing, so the previously shown email, phone and provider
                // icons remain.
                if (value != null)
                {
                    Profile_BasicInformation.Prop_EMail = value.Account_Email ?? "";
                    Profile_BasicInformation.Prop_Phone = value.Account_Phone ?? "";
                    Profile_BasicInformation.Prop_AppleVisibility = value.Account_Apple;
                    Profile_BasicInformation.Prop_GoogleVisibility = value.Account_Google;
                    Profile_BasicInformation.Prop_VkontakteVisibility = value.Account_Vk;
                    Profile_BasicInformation.Prop_YandexVisibility = value.Account_Yandex;
                }
                else
                {
                }
            }
        }

        public List<CNotification> Prop_DataSource_Notifications { set => Setter_DataSource_Notifications(value); }


        // Класс-обертка
        private class NotificationViewModel
        {
            /// <summary>
            /// The ID is matched against the line component's Prop_ID when a line is closed.
            /// </summary>
            public int ID { get; set; }
            public string Content_RU { get; set; } = string.Empty;
            public string Date_Act_String { get; set; } = string.Empty;
            public bool IsUnread { get; set; }
            /// <summary>
            /// LineColor alternates by position and is recomputed after a removal, so stripes stay
            /// in order.
            /// </summary>
            public EColor LineColor { get; set; }
            public CNotification NotificationObject { get; set; } = null;
        }




        public event RoutedEventHandler Ev_Subscriptions_Click;
        public event RoutedEventHandler Ev_Notifications_Click;
        public event RoutedEventHandler Ev_Logout;




        /// <summary>
        /// Uses the window that hosts this control, or falls back to the first open MainWindow when
        /// the control is not attached to one. The result is null if neither exists.
        /// </summary>
        MainWindow _mainWindow => Window.GetWindow(this) as MainWindow ?? Application.Current.Windows.OfType<MainWindow>().FirstOrDefault();


        public Page_Profile()
        {
            InitializeComponent();


            // Starts blank until a device list with a non-negative limit is assigned.
            TextBlock_Devices.Text = "";
        }


        private async void Setter_Disabled(bool flag)
        {
            if (flag == true)
            {
                DeviceTable.Prop_Disabled = true;
                Button_Logout.Prop_Disabled = true;
            }
            else
            {
                // Re-enabling is delayed, while disabling is immediate. A true set during the wait
                // is overridden when the earlier delay finishes.
                EnableButtons();
            }
        }

        private async void EnableButtons()
        {
            // The continuation resumes on the UI thread captured by the await, which lets it touch
            // the controls directly.
            await Task.Delay(5000);

            DeviceTable.Prop_Disabled = false;
            Button_Logout.Prop_Disabled = false;
        }


        private void Common_BlockHeader_Subscribes_Click(object sender, RoutedEventArgs e)
        {
            Ev_Subscriptions_Click?.Invoke(this, e);
        }

        private void Component_Common_BlockHeader_Notifications(object sender, RoutedEventArgs e)
        {
            Ev_Notifications_Click?.Invoke(this, e);
        }

        private void Button_Logout_Click(object sender, RoutedEventArgs e)
        {
            Ev_Logout?.Invoke(this, e);
        }

        private void Button_AddSubscribe_Click(object sender, RoutedEventArgs e)
        {
            // --- Клиент имеет подписку: Перенаправить на 'ClientArea', 'Продлить подписку' ---
            if (_subscribeClient != null)
            {
                // The title passed to the browser page depends only on whether a subscription was
                // stored by Prop_SubscribeClient.
                _mainWindow.Page_WebBrowser_Open("Продление подписки", "","portal.example");
            }

            // --- Клиент не имеет подписки: Перенаправить на 'ClientArea', 'Купить подписку' ---
            else
            {
                _mainWindow.Page_WebBrowser_Open("Покупка подписки", "", "portal.example");
            }
        }

        private void Table_ConnectedDevices_Ev_DevicesChanged(object sender, RoutedEventArgs e)
        {
            // A change in connected devices restarts the shared status timer once, so the device
            // and profile data are reloaded.
            MainWindow.Data_Timer_Status.Start_Once();   // перезапуск таймера загрузки данных
        }

        private async void Button_ClearNotify_Click(object sender, RoutedEventArgs e)
        {
            // The confirmation modal only wires up handlers here. No notification is changed until
            // Ok is pressed.
            Pages_Modal_ExtendedModal pages_Modal_Delele_Item = new()
            {
                Prop_TitleText = $"Вы уверены, что хотите пометить все уведомления прочитанными?",
                Prop_ContentText = "",
                Prop_OkText = "Да",
                Prop_CancelText = "Отменить"
            };

            pages_Modal_Delele_Item.Ev_Ok += async (senderModal, eModal) =>
            {
                _mainWindow.Dialog_Close();


                
                // The list is hidden before the API calls run, so the page looks cleared even
                // while marking is still in progress.
                Button_ClearNotify.Visibility = Visibility.Collapsed;
                ReplacementBanner_Notification.Visibility = Visibility.Visible;
                ListBox_Notifications.Visibility = Visibility.Collapsed;



                // Marking runs on a thread pool thread so the per-item API calls do not block the
                // UI. It uses AppDatas_Api.List_Notifications_Unreaded rather than the displayed
                // list.
                await Task.Run(() =>
                {
                    Notifications notifications = new Notifications();

                    if (AppDatas_Api.List_Notifications_Unreaded != null)
                    {
                        foreach (var item in AppDatas_Api.List_Notifications_Unreaded)
                        {
                            notifications.MarkAs_Read(item.ID);
                        }
                    }
                });


                // Clearing the items source drops the view models, so a later close event finds no
                // source and does nothing.
                await this.Dispatcher.InvokeAsync(() =>
                {
                    ListBox_Notifications.ItemsSource = null;
                });

            };


            pages_Modal_Delele_Item.Ev_Cancel += (senderModal, eModal) =>
            {
                _mainWindow.Dialog_Close();
            };


            _mainWindow.ModalDialog_Open(pages_Modal_Delele_Item, false);
        }

        /// <summary>
        /// A logout from the device table raises the same Ev_Logout as the logout button.
        /// </summary>
        private void DeviceTable_Ev_LogOut(object sender, RoutedEventArgs e)
        {
            Ev_Logout?.Invoke(this, e);
        }

        /// <summary>
        /// Hooks the close event of a notification line made by the list's template. Loaded comes
        /// again when a line is re-attached, so the handler is removed before it is added.
        /// </summary>
        private void NotificationsLine_Loaded(object sender, RoutedEventArgs e)
        {
            // The sender is the template's Grid, and its first child must be the notification
            // line; any other layout makes the cast throw.
            var line = (Components.Components_Profile.Component_Profile_NotificationsLine)((Grid)sender).Children[0];
            line.Ev_Close -= ConnectedDevicesLine_Ev_Close;
            line.Ev_Close += ConnectedDevicesLine_Ev_Close;
        }

        private void ConnectedDevicesLine_Ev_Close(object sender, RoutedEventArgs e)
        {
            if (sender is Components.Components_Profile.Component_Profile_NotificationsLine Line)
            {
                // The cast yields null when ItemsSource was cleared or holds another list type,
                // and the handler then does nothing.
                var source = ListBox_Notifications.ItemsSource as List<NotificationViewModel>;

                if (source != null)
                {
                    NotificationViewModel ViewModelForRemove = null;

                    foreach (var item in source)
                    {
                        if (item.ID == Line.Prop_ID)
                        {
                            ViewModelForRemove = item; 
                            break;
                        }
                    }

                    if (ViewModelForRemove != null)
                    {
                        // Only the first view model with a matching ID is removed.
                        source.Remove(ViewModelForRemove);



                        // Stripes are reassigned from the start. For example, removing the second
                        // of four lines leaves three lines coloured Gray, Transparent, Gray.
                        for (int i = 0; i < source.Count; i++)
                        {
                            if (i % 2 == 0)
                            {
                                source[i].LineColor = EColor.Gray;
                            }
                            else
                            {
                                source[i].LineColor = EColor.Transparent;
                            }
                        }


                        // Setting null first is needed because List<T> raises no change
                        // notifications. Assigning the same instance again would not refresh the
                        // ListBox.
                        ListBox_Notifications.ItemsSource = null;
                        ListBox_Notifications.ItemsSource = source;



                        // Once the last line is closed, the page switches to the same empty state
                        // that the setter shows for an empty list.
                        if (source.Count == 0)
                        {
                            ListBox_Notifications.Visibility = Visibility.Collapsed;
                            ReplacementBanner_Notification.Visibility = Visibility.Visible;
                            Button_ClearNotify.Visibility = Visibility.Collapsed;
                        }
                    }
                }
            }
        }

        //---

        private void Setter_DataSource_Notifications(List<CNotification>? value)
        {
            // Null and empty lists are treated alike: the banner is shown and the clear button is
            // hidden.
            if (value == null || value.Count == 0)
            {
                ListBox_Notifications.Visibility = Visibility.Collapsed;
                ReplacementBanner_Notification.Visibility = Visibility.Visible;
                Button_ClearNotify.Visibility = Visibility.Collapsed;
            }
            else
            {
                ListBox_Notifications.Visibility = Visibility.Visible;
                ReplacementBanner_Notification.Visibility = Visibility.Collapsed;
                Button_ClearNotify.Visibility = Visibility.Visible;



                List<NotificationViewModel?> list = new List<NotificationViewModel?>();

                for (int i = 0; i < value.Count; i++)
                {
                    CNotification notification = value[i];

                    // Index 0 is Gray, index 1 is Transparent, and so on. This matches the
                    // recolouring done after a close.
                    bool IsEven = (i % 2 == 0);

                    NotificationViewModel viewModel = new NotificationViewModel()
                    {
                        ID = notification.ID,
                        Content_RU = notification.Content_RU,
                        Date_Act_String = notification.Date_Act.ToString() ?? "-",
                        IsUnread = !notification.Flag_Read,
                        LineColor = IsEven ? EColor.Gray : EColor.Transparent,
                        NotificationObject = notification
                    };


                    list.Add(viewModel);
                }


                // A fresh list is assigned on each call, so lines closed earlier reappear if the
                // owner sets the same notifications again.
                ListBox_Notifications.ItemsSource = list;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }
    }
}
