/*
 * A settings page shows one of two sections, main parameters or VPN exceptions. Menu buttons
 * switch between them, and a fading overlay covers the swap. The page also runs an update check:
 * it opens a loading modal and subscribes to the result events of an Action_Update. Each result
 * handler marshals onto the UI thread and opens a mandatory-update, optional-update or
 * already-up-to-date modal. Clicks in the main parameters section are re-raised to the page's
 * owner as Ev_TunnelCheckbox_Click.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using EVRINO.Belsatix.App.Main.Common;
using EVRINO.Belsatix.App.Main.Models.Models_Enums;
using EVRINO.Belsatix.App.Main.Pages.Modals;
using EVRINO.Belsatix.App.Main.Processes.Actions;

namespace EVRINO.Belsatix.App.Main.Pages
{
    public partial class Page_AppParams : UserControl
    {
        /// <summary>
        /// Holds the section currently shown. It starts as MainParams and lets a click on the
        /// already active menu button be ignored.
        /// </summary>
        EAppParams AppParams_PageActive;
        public event RoutedEventHandler? Ev_TunnelCheckbox_Click;
        /// <summary>
        /// Fades the overlay in over 0.2 s. With FillBehavior.Stop the animated value is released
        /// when the run ends, so Opacity returns to the border's non-animated value.
        /// </summary>
        public DoubleAnimation Animation_OpacityIn = new()
        {
            From = 0,
            To = 1,
            Duration = TimeSpan.FromSeconds(0.2),
            FillBehavior = FillBehavior.Stop,
            EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseIn },
        };

        /// <summary>
        /// The 0.2 s duration matches the 200 ms wait in AnimateSwitching_End, after which the
        /// overlay is hidden.
        /// </summary>
        public DoubleAnimation Animation_OpacityOut = new()
        {
            From = 1,
            To = 0,
            Duration = TimeSpan.FromSeconds(0.2),
            FillBehavior = FillBehavior.Stop,
            EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseIn },
        };
        private MainWindow _mainWindow
        {
            get
            {
                if (Window.GetWindow(this) is MainWindow win)
                    return win;

                return Application.Current.Windows.OfType<MainWindow>().FirstOrDefault()!;
            }
        }
        public Page_AppParams()
        {
            // Set before InitializeComponent, so the field already names MainParams when the XAML
            // is loaded.
            AppParams_PageActive = EAppParams.MainParams;

            InitializeComponent();
        }


        private void Button_GoBack_Ev_Button_Click(object sender, RoutedEventArgs e)
        {
            _mainWindow.Open_PrevPage();
        }

        /// <summary>
        /// Clears both menu buttons and hides both panels, so that after a switch only the one
        /// chosen in MenuButton_Click is shown.
        /// </summary>
        private void DisableAll()
        {
            Button_MainParams.Prop_State = false;
            Button_ExceptionsVPN.Prop_State = false;

            Content_MainParams.Visibility = Visibility.Hidden;
            Content_ExceptionsVPN.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Only menu buttons are handled. Example: with MainParams active, clicking ExceptionsVPN
        /// stores the new section, fades the overlay in, swaps the panels after 200 ms and then
        /// fades the overlay out.
        /// </summary>
        private async void MenuButton_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Components.Components_AppParams.Component_AppParams_MenuButton button)
            {

                if (AppParams_PageActive == button.Prop_ButtonName)
                    return;

                // The field is updated before the await, so a second click on the same button
                // during the delay returns early at the check above.
                AppParams_PageActive = button.Prop_ButtonName;

                AnimateSwitching_Start();

                // This matches the 0.2 s fade-in, so the panels are swapped while the overlay
                // covers them.
                await Task.Delay(200);

                DisableAll();

                button.Prop_State = true;

                switch (button.Prop_ButtonName)
                {

                    case EAppParams.MainParams:

                        Content_MainParams.Visibility = Visibility.Visible;
                        break;

                    case EAppParams.ExceptionsVPN:

                        Content_ExceptionsVPN.Visibility = Visibility.Visible;
                        break;

                    // Any other enum value shows a message box; because DisableAll has already
                    // run, both panels stay hidden.
                    default:
                        MessageBox.Show("Нет такого варианта");
                        break;
                }


                AnimateSwitching_End();
            }


        }

        private void AnimateSwitching_Start()
        {
            Border_ContentAnimation.Visibility = Visibility.Visible;
            Border_ContentAnimation.BeginAnimation(OpacityProperty, Animation_OpacityIn);
        }


        /// <summary>
        /// Not awaited by MenuButton_Click, so the click handler finishes while this method still
        /// waits to hide the overlay.
        /// </summary>
        private async void AnimateSwitching_End()
        {
            Border_ContentAnimation.BeginAnimation(OpacityProperty, Animation_OpacityOut);

            await Task.Delay(200);
            Border_ContentAnimation.Visibility = Visibility.Hidden;

        }
        
        private void CheckUpdate_Click(object sender, RoutedEventArgs e)
        {
            // When the API is off, a support modal opens and no update check is made.
            if(!AppConfigWPF.ApiEnabled)
            {
                Pages_Modal_Support pages_Modal_Support = new();

                pages_Modal_Support.Ev_Close += (s, t) =>
                {
                    _mainWindow.Dialog_Close();
                };

                _mainWindow.ModalDialog_Open(pages_Modal_Support);

                return;
            }

            Page_Modal_Loading page_Modal_Loading = new()
            {
                Prop_Text = "Идет проверка...",
            };

            _mainWindow.ModalDialog_Open(page_Modal_Loading);


            // All result handlers are attached before CheckForUpdate is called at the end of this
            // method, so whichever event the check raises has a handler.
            Action_Update action_Update = new();

            action_Update.Ev_ForceUpdate += (o, x) =>
            {
                // Dispatcher.Invoke runs the modal code on this page's UI thread, whichever thread
                // raises the event.
                this.Dispatcher.Invoke(() =>
                {
                    // Uses the planned-update description when it is not blank. Otherwise it
                    // builds a mandatory-update text that includes Version_isUpdatePlanned.
                    var desc = !string.IsNullOrWhiteSpace(AppConfigWPF.Desc_isUpdatePlanned)
                        ? AppConfigWPF.Desc_isUpdatePlanned
                        : $"Данное обновление является обязательным\nВерсия обновления: {AppConfigWPF.Version_isUpdatePlanned}";

                    // Marked as required, and only Ev_Ok gets a handler here, so the modal offers
                    // no cancel path from this page.
                    Pages_Modal_Update pages_Modal_Update = new()
                    {
                        Prop_ContentText = desc,
                        Prop_Required = true
                    };

                    pages_Modal_Update.Ev_Ok += (obj, i) =>
                    {
                        // A new Action_Update, separate from the one that ran the check, performs
                        // the download.
                        Action_Update action_Update = new();

                        action_Update.UpdateBelsaTix();

                        // The handler is attached after UpdateBelsaTix is called. The app shuts
                        // down once the download finishes, presumably so the update can be
                        // applied.
                        action_Update.Ev_DownloadFinished += (o, x) =>
                        {
                            this.Dispatcher.Invoke(() =>
                            {
                                Application.Current.Shutdown();
                            });
                        };

                        // After the download has started, a loading modal is shown until
                        // Ev_DownloadFinished shuts the application down.
                        Page_Modal_Loading page_Modal_Loading = new()
                        {
                            Prop_Text = "Идет обновление..."
                        };

                        _mainWindow.ModalDialog_Open(page_Modal_Loading);
                    };

                    _mainWindow.ModalDialog_Open(pages_Modal_Update);
                });
                
            };

            // Handles an optional update. It is built like the mandatory case but with
            // Prop_Required false, optional-update text and a cancel handler.
            action_Update.Ev_NewerFound += (o, ex) =>
            {
                this.Dispatcher.Invoke(() =>
                {
                    var desc = !string.IsNullOrWhiteSpace(AppConfigWPF.Desc_isUpdatePlanned)
                        ? AppConfigWPF.Desc_isUpdatePlanned
                        : $"Необязательное обновление\nВерсия обновления: {AppConfigWPF.Version_isUpdatePlanned}";

                    Pages_Modal_Update pages_Modal_Update = new()
                    {
                        Prop_ContentText = desc,
                        Prop_Required = false
                    };

                    pages_Modal_Update.Ev_Ok += (obj, i) =>
                    {
                        Action_Update action_Update = new();

                        action_Update.UpdateBelsaTix();

                        action_Update.Ev_DownloadFinished += (o, x) =>
                        {
                            this.Dispatcher.Invoke(() =>
                            {
                                Application.Current.Shutdown();
                            });
                        };

                        Page_Modal_Loading page_Modal_Loading = new()
                        {
                            Prop_Text = "Идет обновление..."
                        };

                        _mainWindow.ModalDialog_Open(page_Modal_Loading);
                    };

                    // Cancelling only closes the dialog, so the current version keeps running.
                    pages_Modal_Update.Ev_Cancel += (on, p) =>
                    {
                        _mainWindow.Dialog_Close();
                    };

                    _mainWindow.ModalDialog_Open(pages_Modal_Update);
                });
                
            };

            // Shows the installed AppConfigWPF.Version in a modal with a single close button.
            action_Update.Ev_NewerNotFound += (o, ex) =>
            {
                this.Dispatcher.Invoke(() =>
                {
                    Pages_Modal_StandartModal pages_Modal_StandartModal = new()
                    {
                        Prop_ButtonText = "Закрыть",
                        Prop_Title = "Установлена последняя версия приложения!",
                        Prop_Content = $"У вас самая актуальная версия приложения {AppConfigWPF.Version}.",
                    };

                    pages_Modal_StandartModal.Ev_Click += (sb, b) =>
                    {
                        _mainWindow.Dialog_Close();
                    };

                    _mainWindow.ModalDialog_Open(pages_Modal_StandartModal);
                });
                
            };

            // Starts the check after all handlers are attached; this click handler then returns
            // without waiting for a result.
            action_Update.CheckForUpdate();

        }

        /// <summary>
        /// Re-raises the section's click with this page as the sender and the original event args.
        /// </summary>
        private void Content_MainParams_Ev_Click(object sender, RoutedEventArgs e)
        {
            Ev_TunnelCheckbox_Click?.Invoke(this, e);
        }
    }
}
