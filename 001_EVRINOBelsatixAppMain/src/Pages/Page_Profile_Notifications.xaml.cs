/*
 * Shows the user's notifications in a table and marks them read, both through the business layer
 * and on screen. The Prop_DataSource_Notifications setter turns each business notification into a
 * row model and rebinds the table, showing a replacement banner when it gets null. Rows can be
 * marked read in three ways: the read-all button, a per-row button wired when its template grid
 * loads, or the close button of a modal opened by clicking a title. Each way calls MarkAs_Read on
 * a new Busines.Notifications and sets the row's State_Point to inactive. The back button only
 * raises Ev_GoBack_Button_Click for the host to handle.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using EVRINO.Belsatix.App.Main.Common;
using EVRINO.Belsatix.App.Main.Components._Components_Common;
using EVRINO.Belsatix.App.Main.Helpers;
using EVRINO.Belsatix.App.Main.Models;
using EVRINO.Belsatix.App.Main.Pages.Modals;
using EVRINO.Belsatix.Busines;

namespace EVRINO.Belsatix.App.Main.Pages
{
    /// <summary>
    /// Логика взаимодействия для Page_Profile_Notifications.xaml
    /// </summary>
    public partial class Page_Profile_Notifications : UserControl
    {
        /* Поля */
        List<Model_Notifications> list_datas = new List<Model_Notifications>();


        /* События */
        public event RoutedEventHandler? Ev_GoBack_Button_Click;

        /* Цепочка инициализации */
        public Page_Profile_Notifications()
        {
            InitializeComponent();

            // The table gets the empty list at once, so it has a source before any data is set;
            // the setter later swaps in a new list object.
            NotificationsTable.ItemsSource = list_datas;
        }
        private void Component_Common_GoBack_Ev_Button_Click(object sender, RoutedEventArgs e)
        {
            Ev_GoBack_Button_Click?.Invoke(this, e);
        }

        /* Параметры */
        public List<Busines.Definitions.CNotification> Prop_DataSource_Notifications
        {
            set
            {
                // Each set starts a fresh list, so earlier rows are dropped; a null value leaves
                // the table empty and shows the banner instead.
                this.list_datas = new List<Model_Notifications>();

                if (value != null)
                {
                    this.ReplacementBanner.Visibility = Visibility.Collapsed;

                    foreach (var item in value)
                    {
                        // The row state comes from the read flag: Flag_Read true gives Disactive,
                        // false gives Active; the HTML content is reduced to text for display.
                        Models.Model_Notifications model = new Model_Notifications()
                        {
                            ID = item.ID,

                            State_Point = item.Flag_Read ? Models_Enums.EState.Disactive : Models_Enums.EState.Active,
                            Name_Notif = H_HtmlWork.GetTextByHtml(item.Content_RU),
                            Data_Notif = item.Date_Act.ToString(),
                        };


                        this.list_datas.Add(model);
                    }
                }
                else
                {
                    this.ReplacementBanner.Visibility = Visibility.Visible;
                }


                // Clearing the source before assigning the new list makes the table rebuild its
                // rows from the list just filled.
                NotificationsTable.ItemsSource = null;
                NotificationsTable.ItemsSource = list_datas;
            }
        }
        /// <summary>
        /// The window hosting this control, or else the first MainWindow open in the application;
        /// it is null if neither exists.
        /// </summary>
        MainWindow _mainWindow
        {
            get
            {
                var window = Window.GetWindow(this) as MainWindow;
                if (window != null)
                    return window;

                return System.Windows.Application.Current.Windows.OfType<MainWindow>().FirstOrDefault();
            }
        }


        private void ReadAllNotify_Button_Click(object sender, RoutedEventArgs e)
        {
            //Логика прочтения
            var notificationController = new Busines.Notifications();

            //API прочтения
            if (Common.AppDatas_Api.List_Notifications_Unreaded != null)
            {
                // The API marking walks the unread list held in AppDatas_Api, not the rows shown
                // here; each call's result is discarded with no check.
                foreach (var item in Common.AppDatas_Api.List_Notifications_Unreaded)
                {
                    _ = notificationController.MarkAs_Read(item.ID);
                }
            }


            //Визуальное прочтение
            foreach (var item in list_datas)
            {
                // Every shown row is set inactive, whether or not it appeared in the unread list.
                item.State_Point = Models_Enums.EState.Disactive;
            }

        }
        /// <summary>
        /// Hooks the read button of a row made by the table's template. Loaded comes again when a
        /// row is re-attached, so the handler is removed before it is added.
        /// </summary>
        private void Row_ReadButton_Loaded(object sender, RoutedEventArgs e)
        {
            // The row template must put the button as the grid's first child; any other element
            // there makes the cast throw.
            var button = (Component_Common_ButtonM)((Grid)sender).Children[0];
            button.Ev_Button_Click -= ReadNotify_Button_Click;
            button.Ev_Button_Click += ReadNotify_Button_Click;
        }
        private void ReadNotify_Button_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Component_Common_ButtonM button)
            {
                // The button inherits the row's model as its DataContext, which identifies the
                // notification to mark.
                if (button.DataContext is Model_Notifications notify)
                {
                    //Логика прочтения
                    var notificationController = new Busines.Notifications();

                    //API прочтения
                    if (Common.AppDatas_Api.List_Notifications_Unreaded != null)
                    {
                        // The API call is made only when the unread list exists, but the row still
                        // turns inactive below.
                        notificationController.MarkAs_Read(notify.ID);
                    }

                    //Визуальное прочтение                    
                    notify.State_Point = Models_Enums.EState.Disactive;
                }
            }
        }

        private void Title_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is TextBlock textBlock)
            {
                var model = textBlock.DataContext;


                if (model is Model_Notifications notify)
                {
                    // The modal title uses the date string from the row, and its body uses the
                    // plain text already shown in the title cell.
                    Pages_Modal_StandartModal window = new Pages_Modal_StandartModal()
                    {
                        Prop_Title = "Уведомление от " + notify.Data_Notif,
                        Prop_Content = textBlock.Text,
                        Prop_ButtonText = "Закрыть"
                    };
                    // Opening the modal does not mark anything; the notification is marked read
                    // only when the modal's button is clicked, which also closes the dialog.
                    window.Ev_Click += (o, e) =>
                    {
                        //Логика прочтения
                        var notificationController = new Busines.Notifications();

                        //API прочтения
                        if (Common.AppDatas_Api.List_Notifications_Unreaded != null)
                        {
                            notificationController.MarkAs_Read(notify.ID);
                        }

                        //Визуальное прочтение                    
                        notify.State_Point = Models_Enums.EState.Disactive;
                        _mainWindow.Dialog_Close();
                    };

                    _mainWindow.ModalDialog_Open(window);
                }

            }
        }
    }
}
