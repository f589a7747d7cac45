/*
 * Shows one notification row whose look is driven by dependency properties; each property's change
 * callback copies its value into a child element. The close button and the modal dialog, opened by
 * clicking the text, both mark the notification with Prop_ID as read through Busines.Notifications
 * and then shrink the row's height to zero before collapsing it. The close path also removes the
 * matching entry from AppDatas_Api.List_Notifications_Unreaded and raises Ev_Close, which the
 * modal path does not. Both paths act only when Prop_ID is positive, and the dialogs are opened
 * and closed through the MainWindow found by _mainWindow.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using EVRINO.Belsatix.App.Main.Common;
using EVRINO.Belsatix.App.Main.Models.Models_Enums;
using EVRINO.Belsatix.App.Main.Pages.Modals;
using EVRINO.Belsatix.Busines;

namespace EVRINO.Belsatix.App.Main.Components.Components_Profile;

public partial class Component_Profile_NotificationsLine : UserControl
{
    #region // Default
        public Component_Profile_NotificationsLine()
    {
        InitializeComponent();
    }
    #endregion

    #region // Props
        /// <summary>
        /// Defaults to 0, which the click handlers treat as no notification, so neither marking as
        /// read nor the removal animation runs.
        /// </summary>
        public int          Prop_ID             { get { return (int)GetValue(Prop_IDProperty); } set { SetValue(Prop_IDProperty, value); } }
        public static readonly DependencyProperty Prop_IDProperty =
            DependencyProperty.Register(nameof(Prop_ID), typeof(int), typeof(Component_Profile_NotificationsLine), new PropertyMetadata(0));
    #endregion

    #region // ApplyUserClick
        public bool         Prop_ApplyUserClick { get { return (bool)GetValue(Prop_ApplyUserClickProperty);} set { SetValue(Prop_ApplyUserClickProperty, value); } }
        public static readonly DependencyProperty Prop_ApplyUserClickProperty =
            DependencyProperty.Register(nameof(Prop_ApplyUserClick), typeof(bool), typeof(Component_Profile_NotificationsLine), new PropertyMetadata(false, OnProp_ApplyUserClickChanged));
        /// <summary>
        /// WPF calls this only when the value actually changes, and the default is false, so
        /// Border_Animate keeps its XAML visibility until the property is first set to true.
        /// </summary>
        private static void OnProp_ApplyUserClickChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var component  = (Component_Profile_NotificationsLine)d;
            bool    newValue  = (bool)e.NewValue;

            if (newValue)
            {
                component.Border_Animate.Visibility = Visibility.Visible;
            }
            else
            {
                component.Border_Animate.Visibility = Visibility.Collapsed;
            }
        }
    #endregion
    #region // Color
        public EColor      Prop_Color { get { return (EColor)GetValue(Prop_ColorProperty);} set { SetValue(Prop_ColorProperty, value); } }
        public static readonly DependencyProperty Prop_ColorProperty =
            DependencyProperty.Register(nameof(Prop_Color), typeof(EColor), typeof(Component_Profile_NotificationsLine), new PropertyMetadata(EColor.Transparent, OnProp_ColorChanged));
        private static void OnProp_ColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var component  = (Component_Profile_NotificationsLine)d;
            EColor    newValue  = (EColor)e.NewValue;

            // Only Transparent and Gray are handled; any other value leaves the current background
            // as it is.
            switch (newValue)
            {
                // Because the default is Transparent, this branch runs only after another colour
                // has been set first.
                case EColor.Transparent:
                    component!.Grid_Background.Background = new SolidColorBrush(Colors.Transparent);
                    break;
                case EColor.Gray:
                    component!.Grid_Background.Background = (SolidColorBrush)component.FindResource("BackgroundMain_Brush");
                    break;
            }
        }
    #endregion
    #region // State_Point
        public bool         Prop_State_Point { get { return (bool)GetValue(Prop_State_PointProperty);} set { SetValue(Prop_State_PointProperty, value); } }
        public static readonly DependencyProperty Prop_State_PointProperty =
            DependencyProperty.Register(nameof(Prop_State_Point), typeof(bool), typeof(Component_Profile_NotificationsLine), new PropertyMetadata(false, OnProp_State_PointChanged));
        private static void OnProp_State_PointChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var component  = (Component_Profile_NotificationsLine)d;
            bool    newValue  = (bool)e.NewValue;

            if (newValue)
            {
                component.Point_Main.Visibility = Visibility.Visible;
            }
            else
            {
                component.Point_Main.Visibility = Visibility.Collapsed;
            }
        }
    #endregion
    #region // Text
        public string       Prop_Text { get { return (string)GetValue(Prop_TextProperty);} set { SetValue(Prop_TextProperty, value); } }
        public static readonly DependencyProperty Prop_TextProperty =
            DependencyProperty.Register(nameof(Prop_Text), typeof(string), typeof(Component_Profile_NotificationsLine), new PropertyMetadata(string.Empty, OnProp_TextChanged));
        private static void OnProp_TextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var component  = (Component_Profile_NotificationsLine)d;
            string    newValue = (string)e.NewValue;
            // The text is kept in TextList_Main.Prop_Name, and the modal handler later reads it
            // back from there as the dialog content.
            component.TextList_Main.Prop_Name = newValue;
        }
    #endregion
    #region // SubText
        public string       Prop_SubText { get { return (string)GetValue(Prop_SubTextProperty);} set { SetValue(Prop_SubTextProperty, value); } }
        public static readonly DependencyProperty Prop_SubTextProperty =
            DependencyProperty.Register(nameof(Prop_SubText), typeof(string), typeof(Component_Profile_NotificationsLine), new PropertyMetadata(string.Empty, OnProp_SubTextChanged));
        private static void OnProp_SubTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var component  = (Component_Profile_NotificationsLine)d;
            string    newValue = (string)e.NewValue;
            // Stored on TextList_Main, where the modal handler reads it to build the dialog title.
            component.TextList_Main.Prop_SubText = newValue;
        }
    #endregion
        /// <summary>
        /// Prefers the window that hosts this control and otherwise takes the first open
        /// MainWindow; it can still be null, which is why the callers use ?. on it.
        /// </summary>
        private MainWindow _mainWindow
        {
            get
            {
                if (Window.GetWindow(this) is MainWindow window)
                    return window;
                else
                    return Application.Current.Windows.OfType<MainWindow>().FirstOrDefault()!;
            }
        }


    #region // ButtonClick
    public event RoutedEventHandler Ev_Close;
    /// <summary>
    /// The local unread entry is removed before the server call, so it is gone even if
    /// MarkAs_ReadAsync returns false; the row then stays visible and Ev_Close is not raised.
    /// </summary>
    private async void NotifactrionLine_Close_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            if (Prop_ID > 0)
            {
                // Matches by ID and takes the first match; if the list is null or holds no match,
                // the code skips the removal but still marks the notification as read.
                var notificationToRemove = AppDatas_Api.List_Notifications_Unreaded?.FirstOrDefault(n => n.ID == Prop_ID);
                if (notificationToRemove != null)
                {
                    await Application.Current.Dispatcher.InvokeAsync(() =>
                    {
                        AppDatas_Api.List_Notifications_Unreaded?.Remove(notificationToRemove);
                    });
                }

                var bl_Notifications = new Busines.Notifications();
                bool res = await bl_Notifications.MarkAs_ReadAsync(Prop_ID);

                if(res)
                {
                    // The height animation runs only when the service reports success.
                    await Application.Current.Dispatcher.InvokeAsync(() =>
                    {
                        // Duration is zero, so the height jumps straight from the current
                        // ActualHeight to 0, and HoldEnd keeps it at 0 after the animation
                        // completes.
                        var heightAnimation = new DoubleAnimation
                        {
                            From           = Grid_Main.ActualHeight,
                            To             = 0,
                            Duration       = TimeSpan.FromSeconds(0),
                            FillBehavior   = FillBehavior.HoldEnd,
                            EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseInOut },
                        };
                        heightAnimation.Completed += (s,  args) =>
                        {
                            Grid_Main.Visibility = Visibility.Collapsed;
                            // Raised only after the row has collapsed, and it forwards the
                            // original click arguments.
                            Ev_Close?.Invoke(this, e);
                        };

                        Grid_Main.BeginAnimation(Grid.HeightProperty, heightAnimation);
                    });
                }
            }
        }
        catch (Exception){}
    }
    #endregion

    private void TextList_Main_PreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
        // When Prop_ApplyUserClick is false, clicking the text does nothing.
        if(Prop_ApplyUserClick)
        {
            var modal               = new Pages_Modal_StandartModal();
            // The title embeds the sub-text, and the body shows the main text as it is currently
            // stored in TextList_Main.
            modal.Prop_Title        = $"Уведомление от {TextList_Main.Prop_SubText}";
            modal.Prop_Content      = TextList_Main.Prop_Name;
            modal.Prop_ButtonText   = "Закрыть";
            modal.Ev_Click          += (senderModal, eModal) =>
            {
                // The dialog is closed first, whether or not there is an ID to mark.
                _mainWindow?.Dialog_Close();
                if (Prop_ID > 0)
                {
                    var bl_Notifications = new Busines.Notifications();
                    // Calls the synchronous variant and ignores its result, so the row collapses
                    // even if marking as read fails.
                    bl_Notifications.MarkAs_Read(Prop_ID);

                    // Unlike the close button, this path animates over 0.2 seconds, does not touch
                    // the unread list and raises no Ev_Close.
                    var heightAnimation = new DoubleAnimation
                    {
                        From      = Grid_Main.ActualHeight,
                        To        = 0,
                        Duration  = TimeSpan.FromSeconds(0.2),
                        FillBehavior   = FillBehavior.HoldEnd,
                        EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseInOut },
                    };
                    heightAnimation.Completed += (s, eComplete) =>
                    {
                        Grid_Main.Visibility = Visibility.Collapsed;
                    };

                    Grid_Main.BeginAnimation(Grid.HeightProperty, heightAnimation);
                }
            };

            // The Ev_Click handler is attached before the modal opens, so the button is wired up
            // from its first display.
            _mainWindow?.ModalDialog_Open(modal, false);
        } 
    }
}
