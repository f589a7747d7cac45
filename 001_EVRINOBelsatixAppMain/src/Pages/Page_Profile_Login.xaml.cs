/*
 * Signs a user in either by a one-time code sent to an email address or Russian phone number, or
 * through a third-party provider shown in an embedded browser. For the code path,
 * Button_GetCode_Click validates the input and starts SendCode, which requests the code on a
 * background thread and records in _flag_email which channel was used. It then animates the page
 * into code-entry mode and starts a 300-second resend countdown. Button_SendCode_Click later reads
 * _login and _flag_email to pick the matching login call. The provider path sets _authentificator
 * and waits for OnGotRedirect, which turns the redirect URL into user data. Both paths store the
 * client identity in AppProps, generate a new DeviceID and raise Ev_Success.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using EVRINO.Belsatix.App.Main.Common;
using EVRINO.Belsatix.App.Main.Components.Components_Profile;
using EVRINO.Belsatix.App.Main.ViewModels;
using EVRINO.Belsatix.Business_Apple.Common;
using EVRINO.Belsatix.Business_Google.Common;
using EVRINO.Belsatix.Business_VK.Common;
using EVRINO.Belsatix.Business_Yandex.Common;
using EVRINO.Belsatix.Busines;
using EVRINO.Belsatix.Busines.Common;
using EVRINO.Belsatix.Common;

namespace EVRINO.Belsatix.App.Main.Pages
{
    public partial class Page_Profile_Login : UserControl
    {
        readonly ILogger log = AppLog.CreateLogger(typeof(Page_Profile_Login));
        DispatcherTimer? timer_TextBlock_ResendCode;
        /// <summary>
        /// One business client instance serves every code request and login call, including those
        /// run on pool threads through Task.Run.
        /// </summary>
        readonly Busines.Clients _bl_Clients = new();
        /// <summary>
        /// Set as the DataContext in the constructor; its GotRedirect, Logout and UserCancel events
        /// drive the third-party browser flow.
        /// </summary>
        public ViewModel_Browser BrowserViewModel;
        private Component_Profile_BrowserPage? _browserPage;
        /// <summary>
        /// Replaced on each provider button click; OnGotRedirect chooses the login call from its
        /// runtime type.
        /// </summary>
        private Business_Auth.Interfaces.IAuthentificator _authentificator;
        public event RoutedEventHandler? Ev_Success;
        /// <summary>
        /// Carries a user-facing message; OnGotRedirect raises it with an empty string when the
        /// provider login returns no identity.
        /// </summary>
        public event EvHandler_Error? Ev_Error;
        /// <summary>
        /// Seconds left before the resend button appears; 300 is shown as 05:00 and restored
        /// whenever the countdown ends or StopTimer runs.
        /// </summary>
        int timeLeft = 300;
        /// <summary>
        /// Null means no code request has succeeded yet; true means the code went to an email
        /// address, false means a phone number.
        /// </summary>
        bool? _flag_email = null;
        /// <summary>
        /// Set after the over-long-input warning; the next click that passes validation only clears
        /// it and sends nothing.
        /// </summary>
        bool flag_LoginCancel = false;
        /// <summary>
        /// Falls back to the first open MainWindow when this control is not yet attached to a
        /// window, and can still be null.
        /// </summary>
        MainWindow? L_MainWindow => Window.GetWindow(this) as MainWindow ?? Application.Current.Windows.OfType<MainWindow>().FirstOrDefault();
        /// <summary>
        /// Holds the raw input until SendCode replaces it with the normalized phone number.
        /// </summary>
        string? _login = default!;

        public delegate void EvHandler_LoginServices(string ID);
        public delegate void EvHandler_Error(object Sender, string Error);

        /// <summary>
        /// Event handlers are attached once here, so BrowserViewModel must stay the same instance
        /// for them to keep firing.
        /// </summary>
        public Page_Profile_Login()
        {
            InitializeComponent();
            BrowserViewModel = new ViewModel_Browser();
            DataContext = BrowserViewModel;
            BrowserViewModel.GotRedirect += OnGotRedirect;
            BrowserViewModel.Logout += OnLogout;
            BrowserViewModel.UserCancel += OnUserCancel;
        }

        /// <summary>
        /// FillBehavior.HoldEnd keeps the end value on Height after 0.5 s, so the animation governs
        /// the property until another animation on Height replaces it.
        /// </summary>
        private static void HeightAnimation(FrameworkElement Elem, double EndValue, double StartValue)
        {
            DoubleAnimation animation = new()
            {
                From = StartValue,
                To = EndValue,
                Duration = TimeSpan.FromSeconds(0.5),
                FillBehavior = FillBehavior.HoldEnd,
                EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseInOut }
            };
            Elem.BeginAnimation(FrameworkElement.HeightProperty, animation);
        }

        /// <summary>
        /// Over-long input is rejected with a modal whose close handler also hides the loading
        /// overlay.
        /// </summary>
        private async void Button_GetCode_Click(object sender, RoutedEventArgs e)
        {
            if (Input_Login.Prop_text.Length > 109)
            {
                Pages.Modals.Pages_Modal_StandartModal? pages_Modal_Warn = new()
                {
                    Prop_Title = "Ошибка",
                    Prop_Content = "Максимальное количество символов в поле 110",
                    Prop_ButtonText = "Закрыть"
                };
                pages_Modal_Warn.Ev_Click += (sender, e) =>
                {
                    L_MainWindow.Dialog_Close();
                    LoadingAnimation_Off();
                };
                L_MainWindow.ModalDialog_Open(pages_Modal_Warn, false);
                flag_LoginCancel = true;
                return;
            }
            _flag_email = null;
            _login = Input_Login.Prop_text;
            // Without an internet connection Ev_Error is raised and no request is made.
            if (!AppConfigWPF.InetAviable)
            {
                Ev_Error?.Invoke(sender, "Интернет недоступен в настоящий момент. Вход недоступен.");
                return;
            }
            // Input that fails the email and Russian-phone checks raises Ev_Error and returns
            // before any request is made.
            if (!Clients.CheckEmail(_login) && !Clients.CheckPhone_Russian(_login, out string? RU_Phone) && string.IsNullOrWhiteSpace(RU_Phone))
            {
                Ev_Error?.Invoke(sender, "Введите корректно телефон или почту");
                Input_GetCode.Act_Focuse();
                return;
            }
            if (flag_LoginCancel)
            {
                flag_LoginCancel = false;
                return;
            }

            // SendCode is not awaited, so the page switches to code entry while the request is
            // still running; a failed request opens its modal on top of that view.
            SendCode();
            HeightAnimation(StackPannel_SubText, 0, StackPannel_SubText.ActualHeight);
            HeightAnimation(StackPanel_LoginBlocks, 0, StackPanel_LoginBlocks.ActualHeight);
            HeightAnimation(Grid_Separator, 0, Grid_Separator.ActualHeight);
            Input_Login.Visibility = Visibility.Collapsed;
            Input_GetCode.Visibility = Visibility.Visible;
            Button_SendCode.Visibility = Visibility.Visible;
            Button_GetCode.Visibility = Visibility.Collapsed;

            // The wait matches the 0.5-second animation length, so the collapse finishes before
            // the code-entry rows expand.
            await Task.Delay(500);
            StackPannel_SubText.Height = 0;

            // These target heights of 44 and 88 are the start values that GoToStart animates back
            // down from.
            HeightAnimation(StackPannel_SubCodeText, 44, 0);
            HeightAnimation(Button_GoBack, 88, 0);

            Button_ResendCode.Visibility = Visibility.Collapsed;
            TextBlock_ResendCode_Timer.Visibility = Visibility.Visible;
            TextBlock_ResendCode.Visibility = Visibility.Visible;
            StartTimer();
            Input_GetCode.Act_Focuse();
        }

        /// <summary>
        /// Shared by the first request and the resend button; an input that passes the email check
        /// is always treated as email, even if it would also pass the phone check.
        /// </summary>
        public async void SendCode()
        {
            if (!string.IsNullOrWhiteSpace(_login))
            {
                if (Clients.CheckEmail(_login))
                {
                    // The blocking request runs on a pool thread, and the await resumes on the
                    // dispatcher, so the modal below can touch the UI.
                    int? Response = await Task.Run(() =>
                    {
                        return _bl_Clients.Email_GetCode(_login);
                    });
                    // A null response leaves _flag_email null, so a later code submission stops at
                    // the check in Button_SendCode_Click.
                    if (Response == null)
                    {
                        Pages.Modals.Pages_Modal_StandartModal Pages_Modal_Warn = new()
                        {
                            Prop_Title = "Сервис не доступен, попробуйте войти позже.",
                            Prop_Content = "",
                            Prop_ButtonText = "Закрыть"
                        };
                        Pages_Modal_Warn.Ev_Click += (sender, e) =>
                        {
                            L_MainWindow.Dialog_Close();
                            LoadingAnimation_Off();
                        };
                        L_MainWindow.ModalDialog_Open(Pages_Modal_Warn, false);
                        return;
                    }
                    _flag_email = true;
                }
                else if (Clients.CheckPhone_Russian(_login, out string? RU_Phone) && !string.IsNullOrWhiteSpace(RU_Phone))
                {
                    // The normalized number is stored so that Phone_Login later receives the same
                    // value the code was sent to.
                    _login = RU_Phone;
                    int? Response = await Task.Run(() =>
                    {
                        return _bl_Clients.Phone_GetCode(_login);
                    });
                    if (Response == null)
                    {
                        Pages.Modals.Pages_Modal_StandartModal Pages_Modal_Warn = new()
                        {
                            Prop_Title = "Сервис не доступен, попробуйте войти позже.",
                            Prop_Content = "",
                            Prop_ButtonText = "Закрыть"
                        };
                        Pages_Modal_Warn.Ev_Click += (sender, e) =>
                        {
                            L_MainWindow.Dialog_Close();
                            LoadingAnimation_Off();
                        };
                        L_MainWindow.ModalDialog_Open(Pages_Modal_Warn, false);
                        return;
                    }
                    _flag_email = false;
                }
                else
                {
                    // Input that passes neither check gets an error modal, and _flag_email is set
                    // to false.
                    Pages.Modals.Pages_Modal_StandartModal Pages_Modal_Warn = new()
                    {
                        Prop_Title = "Введите корректно телефон или почту",
                        Prop_Content = "",
                        Prop_ButtonText = "Закрыть"
                    };
                    Pages_Modal_Warn.Ev_Click += (sender, e) =>
                    {
                        L_MainWindow.Dialog_Close();
                    };
                    L_MainWindow.ModalDialog_Open(Pages_Modal_Warn, false);
                    _flag_email = false;
                }
            }
        }
        /// <summary>
        /// The code is read from Input_GetCode; the value first read from Input_Code1 is
        /// overwritten.
        /// </summary>
        private async void Button_SendCode_Click(object sender, RoutedEventArgs e)
        {
            string code = Input_Code1.Prop_text;
            code = Input_GetCode.Prop_Text;
            if (string.IsNullOrWhiteSpace(code))
            {
                Pages.Modals.Pages_Modal_StandartModal Pages_Modal_Warn = new()
                {
                    Prop_Title = "Ошибка отправки.",
                    Prop_Content = "Вы не ввели код.",
                    Prop_ButtonText = "Закрыть"
                };
                // Closing the empty-code warning returns the page to the login step instead of
                // leaving it in code entry.
                Pages_Modal_Warn.Ev_Click += (a, b) =>
                {
                    GoToStart();
                    L_MainWindow.Dialog_Close();
                };
                L_MainWindow.ModalDialog_Open(Pages_Modal_Warn, false);
                return;
            }
            LoadingAnimation_On();
            // Reached when SendCode failed or has not finished yet, because _flag_email is still
            // null in both cases.
            if (_flag_email is null || string.IsNullOrWhiteSpace(_login))
            {
                Pages.Modals.Pages_Modal_StandartModal Pages_Modal_Warn = new()
                {
                    Prop_Title = "Ошибка. Обратитесь к разработчику.",
                    Prop_Content = "",
                    Prop_ButtonText = "Закрыть"
                };
                Pages_Modal_Warn.Ev_Click += (a, b) =>
                {
                    L_MainWindow.Dialog_Close();
                    LoadingAnimation_Off();
                };
                L_MainWindow.ModalDialog_Open(Pages_Modal_Warn, false);
                return;
            }

            (int? ClientID, string? ClientGuid) res;
            // The cast cannot throw because the null case returned above.
            if ((bool)_flag_email)
            {
                res = await Task.Run(() =>
                {
                    return _bl_Clients.Email_Login(_login, code);
                });
            }
            else
            {
                res = await Task.Run(() =>
                {
                    return _bl_Clients.Phone_Login(_login, code);
                });
            }

            // A null ID or Guid opens a wrong-code modal; closing it restores the main grid and
            // marks the code input with an error.
            if (res.ClientID == null || res.ClientGuid == null)
            {
                Pages.Modals.Pages_Modal_StandartModal Pages_Modal_Warn = new()
                {
                    Prop_Title = "Неверный код",
                    Prop_Content = "",
                    Prop_ButtonText = "Закрыть"
                };
                Pages_Modal_Warn.Ev_Click += (i, m) =>
                {
                    L_MainWindow.Dialog_Close();
                    LoadingAnimation_Off();
                    Input_GetCode.Act_Error();
                };
                L_MainWindow.ModalDialog_Open(Pages_Modal_Warn, false);
                return;
            }
            // On this path the loading overlay is switched off and the code is marked invalid.
            if (res.ClientID < 0 || string.IsNullOrWhiteSpace(res.ClientGuid))
            {
                LoadingAnimation_Off();
                InvalidCode();
                return;
            }

            // The identity is stored globally and every successful login gets a fresh random
            // DeviceID before Ev_Success lets listeners act on it.
            AppProps.ClientID = res.ClientID;
            AppProps.ClientGuid = res.ClientGuid;
            AppConfigWPF.DeviceID = Guid.NewGuid().ToString();
            MainWindow.Data_Timer_Status.Start_Once();
            Ev_Success?.Invoke(this, e);

            // Code inputs are cleared after success so a later visit to this page starts with an
            // empty code field.
            Input_Code1.Prop_text = "";
            Input_GetCode.Prop_Text = "";
        }

        /// <summary>
        /// Reverses the code-entry transition: the code rows collapse first, then after 500 ms the
        /// login rows grow back to 96, 112 and 44.
        /// </summary>
        public async void GoToStart()
        {
            HeightAnimation(StackPannel_SubCodeText, 0, 44);
            HeightAnimation(Button_GoBack, 0, 88);
            Input_Login.Visibility = Visibility.Visible;
            Input_GetCode.Visibility = Visibility.Collapsed;
            Button_SendCode.Visibility = Visibility.Collapsed;
            Button_GetCode.Visibility = Visibility.Visible;

            await Task.Delay(500);
            StackPannel_SubText.Height = 0;
            HeightAnimation(StackPannel_SubText, 96, 0);
            HeightAnimation(StackPanel_LoginBlocks, 112, 0);
            HeightAnimation(Grid_Separator, 44, 0);

            // Stopping the countdown also resets timeLeft to 300, so the next StartTimer shows
            // 05:00 again.
            StopTimer();
        }

        /// <summary>
        /// Clears both the login input and the code inputs.
        /// </summary>
        public void ClearInputs()
        {
            Input_Login.Prop_text = "";
            Input_Login.Prop_text = "";
            Input_Code1.Prop_text = "";
            Input_GetCode.Prop_Text = "";
        }

        private void Button_Goback_Click(object sender, RoutedEventArgs e)
        {
            GoToStart();
            Input_Login.Act_Focuse();
            Input_Code1.Prop_text = "";
            Input_GetCode.Prop_Text = "";
        }

        /// <summary>
        /// Requests a new code and restarts the countdown; the button is only visible after the
        /// previous countdown reached zero.
        /// </summary>
        private void Button_ResendCode_Click(object sender, RoutedEventArgs e)
        {
            SendCode();
            Button_ResendCode.Visibility = Visibility.Collapsed;
            TextBlock_ResendCode_Timer.Visibility = Visibility.Visible;
            TextBlock_ResendCode.Visibility = Visibility.Visible;
            StartTimer();
            Input_Code1.Prop_text = "";
            Input_GetCode.Prop_Text = "";
        }
        /// <summary>
        /// A new DispatcherTimer is created on each call; UpdateTimerText runs at once so the text
        /// is right before the first one-second tick.
        /// </summary>
        private void StartTimer()
        {
            timer_TextBlock_ResendCode = new DispatcherTimer
            {
                Interval = TimeSpan.FromSeconds(1)
            };
            timer_TextBlock_ResendCode.Tick += Timer_Tick;
            timer_TextBlock_ResendCode.Start();
            UpdateTimerText();
        }

        private void StopTimer()
        {
            if (timer_TextBlock_ResendCode != null)
            {
                timer_TextBlock_ResendCode.Stop();
                timeLeft = 300;
            }
        }

        /// <summary>
        /// Each tick takes one second off; at zero the timer stops, the resend button replaces the
        /// countdown text, and timeLeft returns to 300.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            timeLeft--;
            if (timeLeft <= 0)
            {
                timer_TextBlock_ResendCode?.Stop();
                Button_ResendCode.Visibility = Visibility.Visible;
                TextBlock_ResendCode_Timer.Visibility = Visibility.Collapsed;
                TextBlock_ResendCode.Visibility = Visibility.Collapsed;
                timeLeft = 300;
            }
            else
            {
                UpdateTimerText();
            }
        }

        /// <summary>
        /// Minutes and seconds come from integer division and remainder, for example 125 gives 2
        /// and 5, shown as 02:05.
        /// </summary>
        private void UpdateTimerText()
        {
            TextBlock_ResendCode_Timer.Text = $"{timeLeft / 60:D2}:{timeLeft % 60:D2}";
        }
        /// <summary>
        /// Swaps the hint text for the invalid-code message; Input_Code_TextChanged swaps them
        /// back.
        /// </summary>
        private void InvalidCode()
        {
            TextBlock_SubCodeText_InvalidCode.Visibility = Visibility.Visible;
            TextBlock_SubCodeText.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Hides the whole form behind the loading panel until LoadingAnimation_Off or
        /// OnGotRedirect shows it again.
        /// </summary>
        private void LoadingAnimation_On()
        {
            Grid_Main.Visibility = Visibility.Collapsed;
            StackPanel_Loading.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// The one-second delay keeps the loading panel visible for at least that long after a
        /// modal is closed.
        /// </summary>
        public async void LoadingAnimation_Off()
        {
            await Task.Delay(1000);
            Grid_Main.Visibility = Visibility.Visible;
            StackPanel_Loading.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Any edit of the code hides the invalid-code message left by InvalidCode.
        /// </summary>
        private void Input_Code_TextChanged(object sender, RoutedEventArgs e)
        {
            TextBlock_SubCodeText_InvalidCode.Visibility = Visibility.Collapsed;
            TextBlock_SubCodeText.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Each provider button builds its own authenticator, passes its URL to a new browser page
        /// and hides the form behind the provider grid.
        /// </summary>
        private void Google_Button_Click(object sender, RoutedEventArgs e)
        {
            _authentificator = new Google_Authentificator(log);
            _browserPage = new Component_Profile_BrowserPage(_authentificator.CreateUserUrl(), BrowserViewModel);
            BrowserViewModel.CurrentContent = _browserPage;
            Grid_ThirdPartyServices.Visibility = Visibility.Visible;
            Grid_Main.Visibility = Visibility.Collapsed;
        }
        private void Apple_Button_Click(object sender, RoutedEventArgs e)
        {
            _authentificator = new Apple_Authentificator(log);
            _browserPage = new Component_Profile_BrowserPage(_authentificator.CreateUserUrl(), BrowserViewModel);
            BrowserViewModel.CurrentContent = _browserPage;
            Grid_ThirdPartyServices.Visibility = Visibility.Visible;
            Grid_Main.Visibility = Visibility.Collapsed;
        }
        private void Yandex_Button_Click(object sender, RoutedEventArgs e)
        {
            _authentificator = new Yandex_Authentificator(log);
            _browserPage = new Component_Profile_BrowserPage(_authentificator.CreateUserUrl(), BrowserViewModel);
            BrowserViewModel.CurrentContent = _browserPage;
            Grid_ThirdPartyServices.Visibility = Visibility.Visible;
            Grid_Main.Visibility = Visibility.Collapsed;
        }
        private void Vkontakte_Button_Click(object sender, RoutedEventArgs e)
        {
            _authentificator = new VK_Authentificator(log);
            _browserPage = new Component_Profile_BrowserPage(_authentificator.CreateUserUrl(), BrowserViewModel);
            BrowserViewModel.CurrentContent = _browserPage;
            Grid_ThirdPartyServices.Visibility = Visibility.Visible;
            Grid_Main.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Raised by BrowserViewModel once the browser reaches the provider redirect; the URL is
        /// exchanged for user data asynchronously.
        /// </summary>
        private async void OnGotRedirect(object? sender, AuthEventArgs e)
        {
            (int? ClientID, string? ClientGuid) res = new(null, null);
            Grid_ThirdPartyServices.Visibility = Visibility.Collapsed;
            StackPanel_Loading.Visibility = Visibility.Visible;
            Business_Auth.Interfaces.IUser? user = await _authentificator.GetUserDataAsync(e.Redirect_Url);
            if (user == null || user.User_Id == null)
            {
                Pages.Modals.Pages_Modal_StandartModal Pages_Modal_Warn = new()
                {
                    Prop_Title = "Не удалось авторизоваться, попробуйте войти позже.",
                    Prop_Content = "",
                    Prop_ButtonText = "Закрыть"
                };
                Pages_Modal_Warn.Ev_Click += (b, d) =>
                {
                    L_MainWindow.Dialog_Close();
                    LoadingAnimation_Off();
                };
                L_MainWindow.ModalDialog_Open(Pages_Modal_Warn, false);
                // After this return the loading panel is hidden and Grid_Main shown again when the
                // modal is closed, because the reset at the end of this method is skipped.
                return;
            }
            // The login call is chosen by the authenticator type; if none of the four types
            // matches, res stays (null, null) and Ev_Error is raised.
            if (_authentificator is VK_Authentificator)
            {
                res = await Task.Run(() =>
                {
                    return _bl_Clients.VK_Login(user.User_Id, user.Email, user.Phone);
                });
            }
            else if (_authentificator is Google_Authentificator)
            {
                res = await Task.Run(() =>
                {
                    return _bl_Clients.Google_Login(user.User_Id, user.Email, user.Phone);
                });
            }
            else if (_authentificator is Apple_Authentificator)
            {
                res = await Task.Run(() =>
                {
                    return _bl_Clients.Apple_Login(user.User_Id, user.Email, user.Phone);
                });
            }
            else if (_authentificator is Yandex_Authentificator)
            {
                res = await Task.Run(() =>
                {
                    return _bl_Clients.Yandex_Login(user.User_Id, user.Email, user.Phone);
                });
            }
            if (res.ClientID != null && res.ClientGuid != null)
            {
                AppProps.ClientID = res.ClientID;
                AppProps.ClientGuid = res.ClientGuid;
                AppConfigWPF.DeviceID = Guid.NewGuid().ToString();
                Ev_Success?.Invoke(this, new RoutedEventArgs());
            }
            else
            {
                Ev_Error?.Invoke(this, "");
            }
            // Whether login succeeded or failed, the loading panel stays for two seconds before
            // the form is shown again.
            await Task.Delay(2000);
            StackPanel_Loading.Visibility = Visibility.Collapsed;
            Grid_Main.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Clearing CurrentContent removes the browser page from the view model's content.
        /// </summary>
        private void OnLogout(object? sender, EventArgs e)
        {
            BrowserViewModel.CurrentContent = null;
        }
        private void OnUserCancel(object? sender, EventArgs e)
        {
            BrowserViewModel.CurrentContent = null;
        }
        /// <summary>
        /// Leaves the provider view and shows the form again without touching the authenticator.
        /// </summary>
        private void ThirdPartyServices_GoBack_Click(object sender, RoutedEventArgs e)
        {
            Grid_ThirdPartyServices.Visibility = Visibility.Collapsed;
            Grid_Main.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// On load the prompt text for email or phone is written into Input_Login.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Input_Login.Prop_text = "Эл. почта или телефон";
        }

        /// <summary>
        /// Enter runs the same handler as the get-code button; Handled stops the key from routing
        /// further.
        /// </summary>
        private void Input_Login_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                Button_GetCode_Click(sender, e);
                e.Handled = true;
            }
        }

        /// <summary>
        /// In the code field, Enter submits the code and Escape returns to the login step.
        /// </summary>
        private void Input_Code1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                Button_SendCode_Click(sender, e);
                e.Handled = true;
            }
            else if (e.Key == Key.Escape)
            {
                Button_Goback_Click(sender, e);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Opens the FAQ dialog through the main window.
        /// </summary>
        private void Component_Common_TransparentButton_Ev_Button_Click(object sender, RoutedEventArgs e)
        {
            L_MainWindow.Dialod_FAQ_Open();
        }
    }
}
