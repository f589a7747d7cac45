/*
 * Hosts the application's main window. It builds every page and modal once, swaps them into a
 * single content area, and keeps a one-step history of the page shown before. Menu buttons and
 * page events lead to the Page_*_Open methods, which stop or start background timers, optionally
 * fade an overlay, set MainWindow_Body.Content and update ActivePage and PreviousPage. Features
 * that need the API, a login or a subscription pass through the same chain of checks, and a
 * failing check shows a modal in one shared overlay. Timers and actions raise events that are
 * marshalled onto the UI thread to push fresh data into the pages, and Init_Timers must run before
 * any method that starts or stops the static timers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using H.NotifyIcon;
using Microsoft.Extensions.Logging;
using EVRINO.Belsatix.App.Main.Common;
using EVRINO.Belsatix.App.Main.Components.Components_Home;
using EVRINO.Belsatix.App.Main.Components.Components_MainWindow;
using EVRINO.Belsatix.App.Main.Helpers;
using EVRINO.Belsatix.App.Main.Models;
using EVRINO.Belsatix.App.Main.Models.Models_Enums;
using EVRINO.Belsatix.App.Main.Pages;
using EVRINO.Belsatix.App.Main.Pages.Modals;
using EVRINO.Belsatix.App.Main.Processes.Actions;
using EVRINO.Belsatix.App.Main.Processes.Backgrounds;
using EVRINO.Belsatix.App.Main.Processes.Timer;
using EVRINO.Belsatix.App.Main.Windows;
using EVRINO.Belsatix.Busines;
using EVRINO.Belsatix.Busines.Common;
using EVRINO.Belsatix.Busines.Definitions;
using EVRINO.Belsatix.Common;
using Action_Logined = EVRINO.Belsatix.App.Main.Processes.Actions.Action_Startup;
using DeviceLimitModals = EVRINO.Belsatix.App.Main.Pages.Modals.Pages_Modal_StandartModal;
using LimitDevicesExceededModals = EVRINO.Belsatix.App.Main.Pages.Modals.Pages_Modal_ExtendedModal;
using LogoutReadyModals = EVRINO.Belsatix.App.Main.Pages.Modals.Pages_Modal_StandartModal;
using ModalWindow_Close = EVRINO.Belsatix.App.Main.Pages.Modals.Pages_Modal_ExtendedModal;
using NoSUbscribeLeadModals = EVRINO.Belsatix.App.Main.Pages.Modals.Pages_Modal_Support;
using NoVPNSubscribeModals = EVRINO.Belsatix.App.Main.Pages.Modals.Pages_Modal_ExtendedModal;
namespace EVRINO.Belsatix.App.Main
{
	/// <summary>
	/// Логика взаимодействия для MainWindow.xaml
	/// </summary>
	public partial class MainWindow
		: System.Windows.Window
	{
		/// <summary>
		/// These action objects are static, so one instance per process is shared by every handler
		/// here. Their running state, such as Prop_IsStarted, is visible everywhere, and
		/// Page_Home_Ev_Diagnostic_Click reads it to decide whether to start a new diagnostic or
		/// just show the running one.
		/// </summary>
		public static Action_Diagnostic Data_Action_Diagnostic = new Action_Diagnostic();
		public static Action_Correction Data_Action_Correction = new Action_Correction();
		public static Action_Vpn_Connect Data_Action_Vpn_Connect = new Action_Vpn_Connect();
		public static Action_ReportBuilder Data_Action_ReportBuilder = new Action_ReportBuilder();
		/// <summary>
		/// Assigned in the constructor through AppLog, with this window's runtime type as the
		/// category.
		/// </summary>
		private readonly ILogger _log;
		/// <summary>
		/// Placeholder popup. The constructor replaces it with an instance carrying the real title
		/// and text, and Main_Window_Closed closes whichever instance is current at that time.
		/// </summary>
		private Windows.Window_Notification _popup_Window = new Windows.Window_Notification(5, false, "-", "-");
		/// <summary>
		/// Each modal, component and page below is built by a field initializer, which runs before
		/// the constructor body. Pages_Initialization can therefore subscribe to their events, and
		/// every later navigation reuses the same instance together with whatever state it holds.
		/// </summary>
		private readonly EVRINO.Belsatix.App.Main.Pages.Modals.Pages_Modal_TechnicalWorks page_Modal_TechnicalWorks = new EVRINO.Belsatix.App.Main.Pages.Modals.Pages_Modal_TechnicalWorks();
		private readonly EVRINO.Belsatix.App.Main.Pages.Modals.Pages_Modal_StandartModal pages_Modal_StandartModal = new Pages.Modals.Pages_Modal_StandartModal();
		private readonly EVRINO.Belsatix.App.Main.Pages.Modals.Pages_Modal_FAQ pages_Modal_FAQ = new Pages.Modals.Pages_Modal_FAQ();
		private readonly EVRINO.Belsatix.App.Main.Components.Components_Home.Components_Home_BlockDiagnostics components_Home_BlockDiagnostics = new Components.Components_Home.Components_Home_BlockDiagnostics();
		private readonly Components.Components_MainWindow.Component_MainWindow_OnboardingGPT component_MainWindow_OnboardingGPT = new Components.Components_MainWindow.Component_MainWindow_OnboardingGPT();
		private readonly Components.Components_MainWindow.Component_MainWindow_OnboardingTheme component_MainWindow_OnboardingTheme = new Components.Components_MainWindow.Component_MainWindow_OnboardingTheme();
		private readonly EVRINO.Belsatix.App.Main.Pages.Page_Home page_Home = new Pages.Page_Home();
		private readonly EVRINO.Belsatix.App.Main.Pages.Page_AiChat page_AiChat = new Pages.Page_AiChat();
		private readonly EVRINO.Belsatix.App.Main.Pages.Page_AiChat_Check page_AiChat_Check = new Pages.Page_AiChat_Check();
		private readonly EVRINO.Belsatix.App.Main.Pages.Page_Browsers page_Browsers = new Pages.Page_Browsers();
		private readonly EVRINO.Belsatix.App.Main.Pages.Page_Browsers_NetworkControl page_Browsers_NetworkControl = new Pages.Page_Browsers_NetworkControl();
		private readonly EVRINO.Belsatix.App.Main.Pages.Page_Browsers_WiFiDetaled page_Browsers_WiFiDetaled = new Pages.Page_Browsers_WiFiDetaled();
		private readonly EVRINO.Belsatix.App.Main.Pages.Page_Browsers_WiFiEnvironment page_Browsers_WiFiEnvironment = new Pages.Page_Browsers_WiFiEnvironment();
		private readonly EVRINO.Belsatix.App.Main.Pages.Page_Correction page_Correction = new Pages.Page_Correction();
		private readonly EVRINO.Belsatix.App.Main.Pages.Page_ServersVPN page_ServersVPN = new Pages.Page_ServersVPN();
		private readonly EVRINO.Belsatix.App.Main.Pages.Page_Diagnostic page_Diagnostic = new Pages.Page_Diagnostic();
		private readonly EVRINO.Belsatix.App.Main.Pages.Page_Diagnostic_Report page_Diagnostic_Report = new Pages.Page_Diagnostic_Report();
		private readonly EVRINO.Belsatix.App.Main.Pages.Page_Support page_Support = new Pages.Page_Support();
		private readonly EVRINO.Belsatix.App.Main.Pages.Page_Diagnostic_Params page_Diagnostic_Params = new Pages.Page_Diagnostic_Params();
		private readonly EVRINO.Belsatix.App.Main.Pages.Page_Profile page_Profile = new Pages.Page_Profile();
		private readonly EVRINO.Belsatix.App.Main.Pages.Page_Profile_Login page_Profile_Login = new Pages.Page_Profile_Login();
		private readonly EVRINO.Belsatix.App.Main.Pages.Page_Profile_Notifications page_Profile_Notifications = new Pages.Page_Profile_Notifications();
		private readonly EVRINO.Belsatix.App.Main.Pages.Page_Profile_Subscriptions page_Profile_Subscriptions = new Pages.Page_Profile_Subscriptions();
		private readonly EVRINO.Belsatix.App.Main.Pages.Page_Programms page_Programms = new Pages.Page_Programms();
		private readonly EVRINO.Belsatix.App.Main.Pages.Page_Browsers_RouterParams page_Browsers_RouterParams = new EVRINO.Belsatix.App.Main.Pages.Page_Browsers_RouterParams();
		private readonly EVRINO.Belsatix.App.Main.Pages.Page_Correction_Params page_Corretion_Params = new Pages.Page_Correction_Params();
		private readonly EVRINO.Belsatix.App.Main.Pages.Page_System page_System = new Pages.Page_System();
		private readonly EVRINO.Belsatix.App.Main.Pages.Page_System_DisksInformation page_System_DisksInformation = new Pages.Page_System_DisksInformation();
		private readonly EVRINO.Belsatix.App.Main.Pages.Page_System_WorkLoad page_System_WorkLoad = new Pages.Page_System_WorkLoad();
		private readonly EVRINO.Belsatix.App.Main.Pages.Page_Diagnostic_Result page_Diagnostic_Result = new Pages.Page_Diagnostic_Result();
		/// <summary>
		/// Separate web page for the router admin panel. Title, zoom and description are fixed
		/// here, and Page_RouterSettings_Open changes only its URL.
		/// </summary>
		private readonly EVRINO.Belsatix.App.Main.Pages.Page_WebBrowser page_RouterBrowser = new Pages.Page_WebBrowser()
		{
			Prop_Title = "Настройки роутера",
			Prop_Zoom = 1,
			Prop_Description = "Для настройки параметров роутера зайдите в панель администратора используя логин и пароль",
		};

		/// <summary>
		/// General-purpose web page. Page_WebBrowser_Open resets its title, description, URL, zoom
		/// and back handler on every use.
		/// </summary>
		private readonly EVRINO.Belsatix.App.Main.Pages.Page_WebBrowser page_WebBrowser = new Pages.Page_WebBrowser();
		/// <summary>
		/// Public, unlike the other pages, so code outside this class can reach the settings page.
		/// </summary>
		public readonly EVRINO.Belsatix.App.Main.Pages.Page_AppParams page_AppParams = new Pages.Page_AppParams();
		private readonly EVRINO.Belsatix.App.Main.Pages.Page_Accounts page_Accounts = new Pages.Page_Accounts();
		/// <summary>
		/// The background timers stay null until Init_Timers assigns them. StopTimers_Os and most
		/// Page_*_Open methods dereference them, so calling those methods earlier throws a
		/// NullReferenceException.
		/// </summary>
		public static Timer_ApiEnabled Data_Timer_ApiEnabled = null;
		public static Timer_ApiReset Data_Timer_ApiReset = null;
		public static Timer_FAQ Data_Timer_FAQ = null;
		public static Timer_InternetEnabled Data_Timer_InternetEnabled = null;
		public static Timer_Network Data_Timer_Network = null;
		public static Timer_Network_Processes Data_Timer_Network_Processes = null;
		public static Timer_Os Data_Timer_Os = null;
		public static Timer_Os_Disk Data_Timer_Os_Disk = null;
		public static Timer_Programms_Autorun Data_Timer_Programms_Autorun = null;
		public static Timer_Programms_Installed Data_Timer_Programms_Installed = null;
		public static Timer_Programms_Installed_Rarely Data_Timer_Programms_Installed_Rarely = null;
		public static Timer_Programms_Processes Data_Timer_Programms_Processes = null;
		public static Timer_Programms_Processes_User Data_Timer_Programms_Processes_User = null;
		public static Timer_Programms_Services Data_Timer_Programms_Services = null;
		public static Timer_Status Data_Timer_Status = null;
		public static Timer_Talks_AI Data_Timer_Talks_AI = null;
		public static Timer_UpdateVpnStatus Data_Timer_UpdateVpnStatus = null;
		public static Timer_VpnEnabled Data_Timer_VlessEnabled = null;
		#region Pages and historu for opening
		/// <summary>
		/// One-step history: every page opener copies ActivePage here before overwriting it, and
		/// Open_PrevPage reads it. Example: Home, then Browsers, then NetworkControl leaves
		/// PreviousPage = Browsers. Going back opens Browsers, which sets PreviousPage =
		/// NetworkControl, so a second back returns to NetworkControl rather than Home.
		/// </summary>
		private Models_Enums.E_Pages PreviousPage;
		/// <summary>
		/// Holds the last top-level section for the diagnostic page's back button. Only the Home,
		/// Support, System, Browsers and Programms openers write it.
		/// </summary>
		private Models_Enums.E_Pages PreviousPage_Diagnostic = Models_Enums.E_Pages.Page_Home;
		/// <summary>
		/// The page currently shown. The menu click handler compares the clicked button against it
		/// and ignores a click on the page that is already open.
		/// </summary>
		private Models_Enums.E_Pages ActivePage = Models_Enums.E_Pages.Page_Home;
		#endregion
		#region INIT
		/// <summary>
		/// True until the first Page_Home_Open call. That call skips StopTimers_Os, which needs the
		/// timers that may still be null, and skips the fade-in, then clears this flag.
		/// </summary>
		private bool _flag_first_start = true;
		/// <summary>
		/// Shared 0.2 s fade used for page switches, modals and the VPN caption. FillBehavior.Stop
		/// releases the property when the run ends, so afterwards the element shows its own local
		/// Opacity value again.
		/// </summary>
		public DoubleAnimation Animation_OpacityIn = new DoubleAnimation
		{
			From = 0,
			To = 1,
			Duration = TimeSpan.FromSeconds(0.2),
			FillBehavior = FillBehavior.Stop,
			EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseOut },
		};

		/// <summary>
		/// Reverse of Animation_OpacityIn with the same 0.2 s length. AnimateSwitching_End waits
		/// 200 ms to match it before collapsing the overlay.
		/// </summary>
		public DoubleAnimation Animation_OpacityOut = new DoubleAnimation
		{
			From = 1,
			To = 0,
			Duration = TimeSpan.FromSeconds(0.2),
			FillBehavior = FillBehavior.Stop,
			EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseOut },
		};

		/// <summary>
		/// Order matters here. The logger exists before anything logs, InitializeComponent runs
		/// before named XAML elements such as TextBlock_Version are touched, and
		/// Pages_Initialization wires the page events before the Loaded handler opens the first
		/// page.
		/// </summary>
		public MainWindow()
		{
			_log = AppLog.CreateLogger(GetType());
			InitializeComponent();
			// Writes one message at each of the six log levels, from trace to critical.
			_log.LogTrace("MainWindow - trace");
			_log.LogDebug("MainWindow - debug");
			_log.LogInformation("MainWindow - info");
			_log.LogWarning("MainWindow - warn");
			_log.LogError("MainWindow - err");
			_log.LogCritical("MainWindow - fatal");
			// Replaces the placeholder popup from the field initializer with one that carries the
			// app title and a reminder text. ShowBottomNotifyWindow is what shows it.
			_popup_Window = new Windows.Window_Notification(5, true, "BelsaTix", "Выполните диагностику");
			TextBlock_Version.Text = "ver: " + Common.AppConfigWPF.Version;
			Pages_Initialization();
			// When the startup flag is set, the window begins minimized, hidden and off the
			// taskbar. TaskbarIconMenu_Show reverses all three.
			if (AppVars.FlagArg_isStartup)
			{
				this.WindowState = WindowState.Minimized;
				this.Hide();
				this.ShowInTaskbar = false;
			}
		}
		#endregion

		/// <summary>
		/// Runs once the window has loaded. It opens Home and fills profile and VPN server data
		/// from AppDatas_Api. It then applies the stored theme, first-run onboarding, the periodic
		/// popup, screen-size fitting and any pending update prompt, in that order.
		/// </summary>
		private void Main_Window_Loaded(object sender, RoutedEventArgs e)
		{
			Page_Home_Open();
			Init_Profile_Datas();
			InitData_PageServersVPN();

			// Setups is created locally for each use; every read and write below goes through this
			// one instance.
			Setups setups = new Setups();
			// A missing value leaves the theme button in its default state. A stored 1 checks it,
			// and any other number unchecks it.
			int? themeVal = setups.GetIntVal(nameof(AppProps.UI_Theme_Black));
			if (themeVal.HasValue)
			{
				ThemeButton.Prop_Checked = themeVal == 1;
			}
			// A null value means onboarding has never run. The accounts button gets its badge,
			// onboarding starts and the flag is written as 1, so later launches take the else
			// branch and hide the badge.
			int? tutor_WasStarted_val = setups.GetIntVal(nameof(AppProps.UI_OnBoardingStarted));
			if (tutor_WasStarted_val == null)
			{
				MenuButton_Accounts.Prop_Subtract = Component_MainWindow_MenuButton.EVisibility.Visible;
				StartOnbording();
				setups.SetIntVal(nameof(AppProps.UI_OnBoardingStarted), 1);
			}
			else
			{
				MenuButton_Accounts.Prop_Subtract = Component_MainWindow_MenuButton.EVisibility.Collapsed;
			}
			// The bottom popup appears on the first launch and then at most once every five days,
			// counted from the stored date. Example: with a stored time of day 1 at 12:00, a
			// launch on day 6 at 11:00 shows nothing, while a launch on day 6 at 12:01 shows it
			// and stores the new time.
			DateTime? UI_NotifyWindow1_DateStart_Val = setups.GetDateTimeVal(nameof(AppProps.UI_NotifyWindow1_DateStart));
			if (UI_NotifyWindow1_DateStart_Val == null)
			{
				setups.SetDateTimeVal(nameof(AppProps.UI_NotifyWindow1_DateStart), DateTime.Now);
				ShowBottomNotifyWindow();
			}
			else
			{
				if (UI_NotifyWindow1_DateStart_Val.Value.AddDays(5) < DateTime.Now)
				{
					setups.SetDateTimeVal(nameof(AppProps.UI_NotifyWindow1_DateStart), DateTime.Now);
					ShowBottomNotifyWindow();
				}
			}
			// On narrow screens the window is shrunk and anchored to the bottom-right of the work
			// area. Example: a 1280 px wide screen gives Width 1240, MinWidth 1000 and Left =
			// WorkArea.Right - 1240.
			if (SystemParameters.PrimaryScreenWidth < 1300)
			{
				Width = SystemParameters.PrimaryScreenWidth - 40;
				MinWidth = 1000;
				Rect workingArea = SystemParameters.WorkArea;
				Left = workingArea.Right - Width;
				Top = workingArea.Bottom - Height;
			}

			// Same fitting for height: a 900 px tall screen gives Height 830 and MinHeight 700.
			// Left and Top are recomputed here so the position uses the final Width and Height
			// when both branches run.
			if (SystemParameters.PrimaryScreenHeight < 920)
			{
				Height = SystemParameters.PrimaryScreenHeight - 70;
				MinHeight = 700;
				Rect workingArea = SystemParameters.WorkArea;
				Left = workingArea.Right - Width;
				Top = workingArea.Bottom - Height;
			}
			// Pending update. A required update gets a prompt wired only for Ok, while an optional
			// one also wires Cancel to close the prompt. When no description was supplied, a
			// fallback text containing the version number is built.
			if (AppConfigWPF.FlagArg_isUpdatePlanned)
			{
				if (AppConfigWPF.FlagArg_isUpdateRequired)
				{
					string contentRequiredString = string.IsNullOrWhiteSpace(AppConfigWPF.Desc_isUpdatePlanned) ? $"Данное обновление является обязательным\nВерсия обновления: {AppConfigWPF.Version_isUpdatePlanned}" : AppConfigWPF.Desc_isUpdatePlanned;
					Pages_Modal_Update modal_UpdateRequired = new Pages_Modal_Update
					{
						Prop_ContentText = contentRequiredString,
						Prop_Required = true,
					};
					// Ok starts the update and replaces the prompt with a loading modal in the
					// shared overlay. When the download finishes,
					// Action_Update_Ev_DownloadFinished shuts the application down.
					modal_UpdateRequired.Ev_Ok += (i, m) =>
					{
						Action_Update action_Update = new Action_Update();
						action_Update.UpdateBelsaTix();
						action_Update.Ev_DownloadFinished += Action_Update_Ev_DownloadFinished;
						Page_Modal_Loading page_Modal_Loading = new Page_Modal_Loading()
						{
							Prop_Text = "Идет обновление..."
						};
						ModalDialog_Open(page_Modal_Loading);
					};
					ModalDialog_Open(modal_UpdateRequired);
				}
				else
				{
					string contentRequiredString = string.IsNullOrWhiteSpace(AppConfigWPF.Desc_isUpdatePlanned) ? $"Необязательное обновление\nВерсия обновления: {AppConfigWPF.Version_isUpdatePlanned}" : AppConfigWPF.Desc_isUpdatePlanned;
					Pages_Modal_Update modal_Update = new Pages_Modal_Update
					{
						Prop_ContentText = contentRequiredString,
						Prop_Required = false,
					};
					modal_Update.Ev_Ok += (s, x) =>
					{
						Action_Update action_Update = new Action_Update();
						action_Update.UpdateBelsaTix();
						action_Update.Ev_DownloadFinished += Action_Update_Ev_DownloadFinished;
						Page_Modal_Loading page_Modal_Loading = new Page_Modal_Loading()
						{
							Prop_Text = "Идет обновление..."
						};
						ModalDialog_Open(page_Modal_Loading);
					};
					// Cancel on the optional update closes the prompt and leaves the app running.
					modal_Update.Ev_Cancel += (@in, @is) =>
					{
						Dialog_Close();
					};
					ModalDialog_Open(modal_Update);
				}
			}

		}
		/// <summary>
		/// InvokeAsync runs Shutdown on the application dispatcher, whichever thread raises the
		/// finish event.
		/// </summary>
		private async void Action_Update_Ev_DownloadFinished(object? sender, EventArgs e)
		{
			await Application.Current.Dispatcher.InvokeAsync(() =>
			{
				Application.Current.Shutdown();
			});
		}

		/// <summary>
		/// Mouse-down handler for the title area. The chat and support pages are told to show their
		/// popups first. DragMove throws an InvalidOperationException unless the left button is
		/// down, hence the check.
		/// </summary>
		private void MainWindow_DragMove(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			this.page_AiChat.Act_ShowAllPopups();
			this.page_Support.Act_ShowAllPopups();
			if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
			{
				this.DragMove();
			}
		}


		private void MainWindow_ButtonMinimize_Click(object sender, RoutedEventArgs e)
		{
			this.WindowState = WindowState.Minimized;
		}

		/// <summary>
		/// When maximizing, MaxHeight is first capped at the primary screen's maximized height.
		/// Restoring to Normal leaves that cap in place.
		/// </summary>
		private void MainWindow_ButtonMaximize_Click(object sender, RoutedEventArgs e)
		{
			if (this.WindowState == WindowState.Normal)
			{
				this.MaxHeight = SystemParameters.MaximizedPrimaryScreenHeight;
				this.WindowState = WindowState.Maximized;
			}
			else
			{
				this.WindowState = WindowState.Normal;
			}
		}

		/// <summary>
		/// The close button only hides the window, and the process keeps running with its timers.
		/// TaskbarIconMenu_Close is the path that really closes it.
		/// </summary>
		private void Close_Button(object sender, RoutedEventArgs e)
		{
			this.Hide();
		}

		/// <summary>
		/// Close raises the Closed event, and Main_Window_Closed then shuts the application down.
		/// </summary>
		private void TaskbarIconMenu_Close(object sender, EventArgs args)
		{
			this.Close();
		}

		/// <summary>
		/// Note the parameter order: height first, then width.
		/// </summary>
		void SetWindowScale(double Height, double Width)
		{
			this.Width = Width;
			this.Height = Height;
		}

		/// <summary>
		/// Restores the size stored by Main_Window_SizeChanged. A missing or zero value for either
		/// dimension returns false and leaves the size alone. Otherwise both values are applied and
		/// it returns true.
		/// </summary>
		public bool SetWindowScale_Database()
		{
			Setups setups = new Setups();
			var Width = setups.GetIntVal(nameof(AppProps.MainWindow_Width)) ?? 0;
			var Height = setups.GetIntVal(nameof(AppProps.MainWindow_Height)) ?? 0;
			if (Width != 0 && Height != 0)
			{
				double width = Width;
				SetWindowScale(Height, width);
				return true;
			}
			else return false;
		}

		/// <summary>
		/// Handles every left-menu button, and the sender's Prop_ButtonName selects the section. If
		/// the chat's Prop_DataCount exceeds 20, Act_CleanMessages runs first, so 21 triggers it
		/// and 20 does not. All buttons are then deactivated, and each branch highlights its own
		/// button.
		/// </summary>
		private void Component_MainWindow_MenuButton_Click(object sender, RoutedEventArgs e)
		{
			Component_MainWindow_MenuButton? sendMenuBtn = sender as Component_MainWindow_MenuButton;
			if (sendMenuBtn is not null)
			{
				// After opening, the chat's ActivePage is Page_AiChat_Chat or
				// Page_AiChat_CheckSubscribe, not Page_AiChat, so clicking the chat button again
				// reopens it.
				if (sendMenuBtn.Prop_ButtonName == ActivePage) return;
				if (page_AiChat.Prop_DataCount > 20)
				{
					page_AiChat.Act_CleanMessages();
				}
				DisactiveAllMenuButton();
				switch (sendMenuBtn.Prop_ButtonName)
				{
					case Models_Enums.E_Pages.Page_Home:
						{
							Page_Home_Open();
							MenuButton_Home.Button_DoActive();
						}
						break;
					case Models_Enums.E_Pages.Page_System:
						{
							Page_System_Open();
							MenuButton_System.Button_DoActive();
						}
						break;
					case Models_Enums.E_Pages.Page_Browsers:
						{
							Page_Browsers_Open();
							MenuButton_Browsers.Button_DoActive();
						}
						break;
					case Models_Enums.E_Pages.Page_Programms:
						{
							Page_Programms_Open();
							MenuButton_Programms.Button_DoActive();
						}
						break;
					case Models_Enums.E_Pages.Page_AiChat:
						{
							// With an AI or VPN subscription, devices must have finished loading
							// and the device limit must not be exceeded. A failed check shows a
							// modal and returns before any button is highlighted, so no menu
							// button stays active after DisactiveAllMenuButton.
							if (!AppConfigWPF.Flag_DevicesLoaded && (AppConfigWPF.Status_FlagAi || AppConfigWPF.Status_FlagVpn))
							{
								var modal_DeviceLimit = new DeviceLimitModals()
								{
									Prop_Title = "Идет загрузка устройств...",
									Prop_Content = "Пожалуйста подождите",
									Prop_ButtonText = "Закрыть"
								};
								modal_DeviceLimit.Ev_Click += (sender, e) =>
								{
									Dialog_Close();
								};
								ModalDialog_Open(modal_DeviceLimit);
								return;
							}
							if (AppConfigWPF.Flag_ExceededDeviceLimit && (AppConfigWPF.Status_FlagAi || AppConfigWPF.Status_FlagVpn))
							{
								var modal_DeviceLimit = new LimitDevicesExceededModals()
								{
									Prop_TitleText = "Ошибка",
									Prop_ContentText = "Превышен лимит доступных для подключения устройств, вы можете отключить лишние устройства в профиле",
									Prop_CancelText = "Закрыть",
									Prop_OkText = "Профиль",
								};
								// In this variant Cancel still continues to the subscription-check
								// page, while Ok goes to the profile.
								modal_DeviceLimit.Ev_Cancel += (sender, e) =>
								{
									Dialog_Close();
									Page_AiChat_CheckSubscribe_Open();
								};
								modal_DeviceLimit.Ev_Ok += (sender, e) =>
								{
									Dialog_Close();
									Page_Profile_Open();
								};
								ModalDialog_Open(modal_DeviceLimit);
								return;
							}
							// Only a logged-in user with an AI subscription reaches the chat
							// itself. Everyone else lands on the subscription-check page, whose
							// Ev_Success later opens the chat.
							if (AppConfigWPF.IsLogined)
							{
								if (AppConfigWPF.Status_FlagAi)
								{
									Page_AiChat_Open();
								}
								else
								{
									Page_AiChat_CheckSubscribe_Open();
								}
							}
							else
							{
								Page_AiChat_CheckSubscribe_Open();
							}
							MenuButton_AiChat.Button_DoActive();

						}
						break;
					case Models_Enums.E_Pages.Page_Support:
						{
							// Support needs a login. Without one, the profile button is
							// highlighted and the login page opens instead.
							if (AppConfigWPF.IsLogined)
							{
								Page_Support_Open();
								MenuButton_Help.Button_DoActive();
							}
							else
							{
								MenuButton_Profile.Button_DoActive();
								Page_Profile_Login_Open();
							}
						}
						break;
					// The profile button leads to the profile when logged in and to the login form
					// otherwise.
					case Models_Enums.E_Pages.Page_Profile_Login:
						{
							MenuButton_Profile.Button_DoActive();
							if (AppConfigWPF.IsLogined)
							{
								Page_Profile_Open();
							}
							else
							{
								Page_Profile_Login_Open();
							}
						}
						break;
					// Accounts passes the same device checks and then clears the first-run badge
					// set in Main_Window_Loaded. A logged-in user without an AI or VPN
					// subscription gets a purchase prompt: Cancel returns Home and Ok opens the
					// purchase page in the in-app browser.
					case Models_Enums.E_Pages.Page_Accounts:
						{
							if (!AppConfigWPF.Flag_DevicesLoaded && (AppConfigWPF.Status_FlagAi || AppConfigWPF.Status_FlagVpn))
							{
								var modal_DeviceLimit = new DeviceLimitModals()
								{
									Prop_Title = "Идет загрузка устройств...",
									Prop_Content = "Пожалуйста подождите",
									Prop_ButtonText = "Закрыть"
								};
								modal_DeviceLimit.Ev_Click += (sender, e) =>
								{
									Dialog_Close();
								};
								ModalDialog_Open(modal_DeviceLimit);
								return;
							}
							if (AppConfigWPF.Flag_ExceededDeviceLimit && (AppConfigWPF.Status_FlagAi || AppConfigWPF.Status_FlagVpn))
							{
								var modal_DeviceLimit = new LimitDevicesExceededModals()
								{
									Prop_TitleText = "Ошибка",
									Prop_ContentText = "Превышен лимит доступных для подключения устройств, вы можете отключить лишние устройства в профиле",
									Prop_CancelText = "Закрыть",
									Prop_OkText = "Профиль",
								};
								modal_DeviceLimit.Ev_Cancel += (sender, e) =>
								{
									Dialog_Close();
								};
								modal_DeviceLimit.Ev_Ok += (sender, e) =>
								{
									Dialog_Close();
									Page_Profile_Open();
								};
								ModalDialog_Open(modal_DeviceLimit);
								return;
							}
							MenuButton_Accounts.Prop_Subtract = Component_MainWindow_MenuButton.EVisibility.Collapsed;
							MenuButton_Accounts.Button_DoActive();
							if (AppConfigWPF.IsLogined)
							{
								if (AppConfigWPF.Status_FlagAi || AppConfigWPF.Status_FlagVpn)
								{
									Page_Accounts_Open();
								}
								else
								{
									var modal_Close_Item = new ModalWindow_Close()
									{
										Prop_TitleText = "У вас нет подписки",
										Prop_ContentText = "Купите подписку сейчас и пользуйтесь всеми возможностями belsaTix!",
										Prop_OkText = "Купить",
										Prop_CancelText = "Отменить"
									};
									modal_Close_Item.Ev_Cancel += (sender, e) =>
									{
										Dialog_Close();
										Page_Home_Open();
									};
									modal_Close_Item.Ev_Ok += (sender, e) =>
									{
										Dialog_Close();
										Page_WebBrowser_Open("Покупка подписки", "", "subscription.example");
									};
									ModalDialog_Open(modal_Close_Item);
								}
							}
							else
							{
								Page_Profile_Login_Open();
							}
						}
						break;
					// Any other button name shows a plain error message box.
					default:
						{
							MessageBox.Show("Ошибка");
						}
						break;
				}
				// Marks the routed click as handled so it does not bubble further. Early returns
				// above skip this.
				e.Handled = true;
			}
		}
		/// <summary>
		/// Resets all eight menu buttons; callers then activate the one matching the page they
		/// open.
		/// </summary>
		private void DisactiveAllMenuButton()
		{
			MenuButton_Home.Button_DoDisactive();
			MenuButton_System.Button_DoDisactive();
			MenuButton_Browsers.Button_DoDisactive();
			MenuButton_Programms.Button_DoDisactive();
			MenuButton_AiChat.Button_DoDisactive();
			MenuButton_Help.Button_DoDisactive();
			MenuButton_Profile.Button_DoDisactive();
			MenuButton_Accounts.Button_DoDisactive();
		}
		/// <summary>
		/// Undoes the hidden startup state: restores the window, puts it back on the taskbar, shows
		/// it and brings it to the front.
		/// </summary>
		public void TaskbarIconMenu_Show(object sender, RoutedEventArgs e)
		{
			this.WindowState = WindowState.Normal;
			this.ShowInTaskbar = true;
			this.Show();
			this.Activate();
		}
		#region Debug
		/// <summary>
		/// Stores 1 for dark or 0 for light so Main_Window_Loaded can restore the choice, then
		/// animates the brushes to the chosen theme.
		/// </summary>
		private void Change_Theme_Click(object sender, RoutedEventArgs e)
		{
			if (ThemeButton.Prop_Checked)
			{
				new Setups().SetIntVal(nameof(AppProps.UI_Theme_Black), 1);
			}
			else
			{
				new Setups().SetIntVal(nameof(AppProps.UI_Theme_Black), 0);
			}
			ApplyTheme(ThemeButton.Prop_Checked);
		}
		#endregion
		#region Controls and Op
		/// <summary>
		/// Устанавливает контент для Полного фонового контрола
		/// </summary>
		void SetFullBlackOut_ContentControl(UserControl content)
		{
			// The full overlay holds one control at a time; the onboarding steps are swapped in
			// through here.
			BlackOut_Full_Content.Content = content;
		}
		#endregion

		/// <summary>
		/// Binds the profile page to the device list and client data currently in AppDatas_Api.
		/// Later changes arrive through the status timer events.
		/// </summary>
		private void Init_Profile_Datas()
		{
			page_Profile.Prop_DataSource_Devices = AppDatas_Api.List_Devices;
			page_Profile.Prop_ClientData = AppDatas_Api.ClientData;
		}

		/// <summary>
		/// Starts a new process through the Windows Forms restart helper, then shuts this WPF
		/// application down.
		/// </summary>
		private void Restart()
		{
			System.Windows.Forms.Application.Restart();
			Application.Current.Shutdown();
		}


		private async void Dev_OpenDevFunction(object sender, MouseButtonEventArgs e)
		{
		}

		/// <summary>
		/// Closing the main window also closes the popup and ends the whole application.
		/// </summary>
		private void Main_Window_Closed(object sender, EventArgs e)
		{
			_popup_Window.Close();
			Application.Current.Shutdown();
		}

		/// <summary>
		/// A double click on the header toggles between normal and maximized. Unlike the maximize
		/// button, this path does not set MaxHeight.
		/// </summary>
		private void Grid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			if (e.ClickCount == 2)
			{
				if (this.WindowState == WindowState.Normal)
				{
					this.WindowState = WindowState.Maximized;
				}
				else
				{
					this.WindowState = WindowState.Normal;
				}
			}
		}

		/// <summary>
		/// Hidden debug entry: a double right-click on the version text asks for a password. A
		/// match with AppConfigWPF.Debug_Pass opens a 700x450 debug window owned by this one. A
		/// mismatch replaces the password prompt with an error modal, because the overlay holds
		/// only one control.
		/// </summary>
		private void TextBlock_Version_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (e.ClickCount == 2)
			{
				var pages_Modal_Pass = new EVRINO.Belsatix.App.Main.Pages.Modals.Pages_Modal_EnteringPass();
				pages_Modal_Pass.Ev_Cancel += (sender, e) =>
				{
					Dialog_Close();
				};
				pages_Modal_Pass.Ev_Ok += (sender, e) =>
				{
					if (pages_Modal_Pass.Prop_Text == AppConfigWPF.Debug_Pass)
					{
						var pages_DebugWindow = new EVRINO.Belsatix.App.Main.Windows.Window_Debug();
						// The window's button reruns DebugData so the text shows current values.
						pages_DebugWindow.Ev_Button_DO_Click += (object? sender, EventArgs e) =>
						{
							Windows.Window_Debug? window_Debug = sender as Windows.Window_Debug;
							if (window_Debug is not null)
							{
								window_Debug.TextBox_Main.Text = DebugData().ToString();
							}
						};
						pages_DebugWindow.TextBlock_Title.Text = "Отладочные данные";
						pages_DebugWindow.Button_Do.Prop_Text = "Обновить";
						var data = DebugData();
						pages_DebugWindow.TextBox_Main.Text = data.ToString();
						pages_DebugWindow.Owner = this;
						pages_DebugWindow.Height = 450;
						pages_DebugWindow.Width = 700;
						pages_DebugWindow.Show();
						Dialog_Close();
					}
					else
					{
						EVRINO.Belsatix.App.Main.Pages.Modals.Pages_Modal_StandartModal pages_Modal_Close_Item1 = new()
						{
							Prop_ButtonText = "Закрыть",
							Prop_Content = "Неверный пароль!",
							Prop_Title = "Ошибка",
						};
						pages_Modal_Close_Item1.Ev_Click += (sender, e) =>
						{
							Dialog_Close();
						};
						ModalDialog_Open(pages_Modal_Close_Item1);
					}
				};
				ModalDialog_Open(pages_Modal_Pass);
			}
		}
		/// <summary>
		/// Collects the debug text from the three configuration classes. When Wi-Fi is connected it
		/// also adds the SSID and the stored password.
		/// </summary>
		private static StringBuilder DebugData()
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendLine(EVRINO.Belsatix.Common.AppConfig.DebugData);
			stringBuilder.AppendLine(AppConfigWPF.DebugData);
			stringBuilder.AppendLine(AppProps.DebugData);
			if (AppDatas_Os.NetInfo_Details.Wifi_Flag_Connected)
			{
				stringBuilder.AppendLine("Wifi подключен");
				stringBuilder.AppendLine("SSID: " + AppDatas_Os.NetInfo_Details.Wifi_SSID);
				stringBuilder.AppendLine("Пароль: " + AppDatas_Os.NetInfo_Details.Wifi_Password);
			}
			else
			{
				stringBuilder.AppendLine("Wifi не подключен");
			}
			return stringBuilder;
		}

		private void Open_Settings_Click(object sender, RoutedEventArgs e)
		{
			Page_AppParams_Open();
		}

		/// <summary>
		/// Persists the window size on every change, rounded to whole pixels. Math.Round uses
		/// banker's rounding, so 1023.5 becomes 1024 and 1024.5 also becomes 1024. A zero width or
		/// height, as seen before layout, is not stored.
		/// </summary>
		private void Main_Window_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
		{
			if (this.ActualWidth != 0 && this.ActualHeight != 0)
			{
				Setups setups = new Setups();
				double actualWidth = this.ActualWidth; // double
				double actualHeight = this.ActualHeight; // double

				int actualWidthInt = (int)Math.Round(actualWidth);
				int actualHeightInt = (int)Math.Round(actualHeight);
				setups.SetIntVal(nameof(AppProps.MainWindow_Width), actualWidthInt);
				setups.SetIntVal(nameof(AppProps.MainWindow_Height), actualHeightInt);
			}
		}

		/// <summary>
		/// Sets a caption containing the server name, fades it in, waits 6 seconds and fades it
		/// out. As async void, overlapping calls each run their own timeline on the same TextBlock.
		/// </summary>
		public async void Act_VPN_Notyfy(string Noitify)
		{
			TextBlock_VPN.Text = "Подключено к " + Noitify;
			TextBlock_VPN.BeginAnimation(TextBlock.OpacityProperty, Animation_OpacityIn);
			await Task.Delay(6000);
			TextBlock_VPN.BeginAnimation(TextBlock.OpacityProperty, Animation_OpacityOut);
		}


		/// <summary>
		/// Called when the internet indicator drops and auto-VPN is on, and does nothing without a
		/// connected server. H_Vpn.NextWorkingServer is asked for a server after the current one.
		/// If it returns one, the servers page and caption are updated; otherwise both
		/// secure-network switches turn off and the 2 s disconnect animation plays.
		/// </summary>
		private async void NextWorkingVPN()
		{
			if (AppConfigWPF.ConnectedVpnServerID is not null)
			{
				var newVPN = await H_Vpn.NextWorkingServer(AppConfigWPF.ConnectedVpnServerID.Value, false);
				if (newVPN is not null)
				{
					page_ServersVPN.Act_ChangeVisualState(newVPN);

					Act_VPN_Notyfy(newVPN.Name_Ru);
				}
				else
				{
					page_Browsers.Component_SecureNetwork.Prop_IsChecked = false;
					page_Home.Component_SecureNetwork.Prop_IsChecked = false;
					page_Browsers.Component_SecureNetwork.Act_Animation_Start();
					page_Home.Component_SecureNetwork.Act_Animation_Start();
					page_ServersVPN.Prop_List_VpnServers = AppDatas_Api.List_VpnServers;
					await Task.Delay(2000);
					page_Home.Component_SecureNetwork.Act_AnimationDisconnection_End();
					page_Browsers.Component_SecureNetwork.Act_AnimationDisconnection_End();
					page_Home.Component_SecureNetwork.Button_Server.Act_SetCountry(AppConfigWPF.ConnectedVpnServerCountry);
				}
			}
		}

		private void ToolTip_Main_TrayLeftMouseDown(object sender, RoutedEventArgs e)
		{
		}
		#region Dialog Windows
		private void Pages_Modal_ExtendedCleaningModal_Loaded()
		{

		}
		/// <summary>
		/// Pushes subscription data to the profile pages and sets the header label. The label shows
		/// the subscription type when logged in with a subscription, and a fixed fallback text
		/// otherwise.
		/// </summary>
		public void Subscribe_Change()
		{
			page_Profile_Subscriptions.Prop_DataSource_SubscribeClients = AppDatas_Api.List_SubscribeClient;
			page_Profile.Prop_SubscribeClient = AppDatas_Api.SubscribeClient;
			if (AppConfigWPF.IsLogined && AppDatas_Api.SubscribeClient is not null)
			{
				TextBlock_SubScribe.Text = AppDatas_Api.SubscribeClient.Subscribe_Type_RU;
			}
			else
			{
				TextBlock_SubScribe.Text = "Отсутствует";
			}
		}
		private void InitData_PageServersVPN()
		{
			page_ServersVPN.Prop_List_VpnServers = AppDatas_Api.List_VpnServers;
		}

		/// <summary>
		/// Requests one FAQ refresh and opens the modal immediately. The refreshed list reaches the
		/// modal later through Timer_FAQ_Ev_FAQUpdate.
		/// </summary>
		public void Dialod_FAQ_Open()
		{
			Data_Timer_FAQ.Start_Once();
			ModalDialog_Open(pages_Modal_FAQ);
		}

		/// <summary>
		/// Shared by Home and Browsers: shows the current Wi-Fi SSID and password, passed as a
		/// pair, in a modal.
		/// </summary>
		private void Page_Home_Ev_ShowPassword(object sender, RoutedEventArgs e)
		{
			var pages_Modals_WiFiModal = new EVRINO.Belsatix.App.Main.Pages.Modals.Pages_Modals_WiFiModal()
			{
				Prop_Password = (AppDatas_Os.NetInfo_Details.Wifi_SSID, AppDatas_Os.NetInfo_Details.Wifi_Password),
			};
			pages_Modals_WiFiModal.EV_Close_Click += (sender, e) => { Dialog_Close(); };
			ModalDialog_Open(pages_Modals_WiFiModal);
		}

		/// <summary>
		/// Ok closes the prompt and opens the login page; Cancel only closes it.
		/// </summary>
		public void ShowNeedLoginDialog()
		{
			var modal_Close_Item = new ModalWindow_Close()
			{
				Prop_TitleText = "Недоступно без авторизации",
				Prop_ContentText = "Действие возможно только для авторизованных пользователей с активной подпиской",
				Prop_OkText = "Войти",
				Prop_CancelText = "Отменить"
			};
			modal_Close_Item.Ev_Cancel += (sender, e) =>
			{
				Dialog_Close();
			};
			modal_Close_Item.Ev_Ok += (sender, e) =>
			{
				Dialog_Close();
				Page_Profile_Login_Open();
			};
			ModalDialog_Open(modal_Close_Item);
		}

		/// <summary>
		/// Closes whatever modal the partial overlay holds and removes the blur. The fade-out
		/// starts and the overlay is collapsed in the same call, and its content slot is cleared.
		/// </summary>
		public void Dialog_Close()
		{
			BlackOut_Partial.BeginAnimation(Grid.OpacityProperty, Animation_OpacityOut);
			BlackOut_Partial.Visibility = Visibility.Collapsed;
			BlackOut_Partial_Content.Content = null;
			Grid_Main_BlurEffect.Radius = 0;
		}
		/// <summary>
		/// Onboarding runs in the full-screen overlay. It starts with the GPT step, a click
		/// switches to the theme step, and a click there collapses the overlay.
		/// </summary>
		public void StartOnbording()
		{
			BlackOut_Full.Opacity = 1d;
			BlackOut_Full.Visibility = Visibility.Visible;
			SetFullBlackOut_ContentControl(component_MainWindow_OnboardingGPT);
		}
		public void StopOnbording()
		{
			BlackOut_Full.Opacity = 0d;
			BlackOut_Full.Visibility = Visibility.Collapsed;
		}
		/// <summary>
		/// The partial overlay has a single content slot, so opening a modal replaces any modal
		/// already shown. BlurEffect sets a radius of 10 on the main grid, and Dialog_Close resets
		/// it to 0.
		/// </summary>
		public void ModalDialog_Open(System.Windows.Controls.Control ModalControl, bool BlurEffect = false)
		{
			BlackOut_Partial.Opacity = 0;
			BlackOut_Partial.Visibility = Visibility.Visible;
			BlackOut_Partial.BeginAnimation(Grid.OpacityProperty, Animation_OpacityIn);
			BlackOut_Partial_Content.Content = ModalControl;
			if (BlurEffect)
			{
				Grid_Main_BlurEffect.Radius = 10;
			}
		}

		/// <summary>
		/// Closes the prompt and leaves the diagnostic running.
		/// </summary>
		private void Pages_Modal_DiagnosticCancel_Ev_Cancel(object sender, RoutedEventArgs e)
		{
			Dialog_Close();
		}

		/// <summary>
		/// Stops the shared diagnostic action, returns Home and closes the prompt.
		/// </summary>
		private void Pages_Modal_DiagnosticCancel_Ev_Ok(object sender, RoutedEventArgs e)
		{
			Data_Action_Diagnostic.Stop();
			this.Page_Home_Open();
			Dialog_Close();
		}


		/// <summary>
		/// Logout sequence. A loading modal covers the window while H_Logout_WFP.Logout runs on the
		/// thread pool. This device is then removed through Devices.RemoveDevice, passing 0 when no
		/// numeric id is set. Finally the login form is reset and opened, cached profile, chat and
		/// subscription data are cleared, the VPN stops and both switches play the 2 s disconnect
		/// animation.
		/// </summary>
		private async void Pages_Modal_logout_Ev_Ok(object sender, RoutedEventArgs e)
		{
			Page_Modal_Loading page_Modal_Loading = new Page_Modal_Loading
			{
				Prop_Text = "Выход из аккаунта"
			};
			ModalDialog_Open(page_Modal_Loading);
			await Task.Run(H_Logout_WFP.Logout);
			page_Profile.Prop_DataSource_Devices = [];
			Devices bl_devices = new Devices();
			bool res = await Task.Run(() =>
			{
				return bl_devices.RemoveDevice(AppConfigWPF.DeviceID_ID.GetValueOrDefault(), AppConfigWPF.DeviceID!);
			});
			// The loading modal closes only after both background calls have completed.
			Dialog_Close();
			page_Profile_Login.GoToStart();
			page_Profile_Login.ClearInputs();
			Page_Profile_Login_Open();
			Subscribe_Change();
			page_Profile.Prop_Buttons_Disabled = true;
			AppDatas_Api.List_Talks = new List<CTalk>();
			AppDatas_Api.List_SubscribeClient = [];
			H_Vpn.StopVpn();
			page_Accounts.Accounts_TemporaryMail.Act_GoDefault();
			page_Profile.Prop_ClientData = null!;
			page_Profile.Prop_DataSource_Notifications = null!;
			page_Profile.Prop_SubscribeClient = null!;
			page_Support.Input_MessageText.Prop_Text = "Напишите сообщение...";
			page_AiChat.InputBlock_MessageText.Prop_Text = "Напишите сообщение...";
			page_Browsers.Component_SecureNetwork.Prop_IsChecked = false;
			page_Home.Component_SecureNetwork.Prop_IsChecked = false;
			page_Browsers.Component_SecureNetwork.Act_Animation_Start();
			page_Home.Component_SecureNetwork.Act_Animation_Start();
			await Task.Delay(2000);
			page_Home.Component_SecureNetwork.Act_AnimationDisconnection_End();
			page_Browsers.Component_SecureNetwork.Act_AnimationDisconnection_End();
			page_Home.Component_SecureNetwork.Button_Server.Act_SetCountry(AppConfigWPF.ConnectedVpnServerCountry);

		}

		/// <summary>
		/// Reused by several modals as a plain close handler.
		/// </summary>
		private void Pages_Modal_logout_Ev_Cancel(object sender, RoutedEventArgs e)
		{
			Dialog_Close();
		}

		/// <summary>
		/// Opens the cleaning page, which starts the correction, then closes the prompt.
		/// </summary>
		private void Pages_Modal_logout_Ev_Ok1(object sender, RoutedEventArgs e)
		{
			Page_Cleaning_Open();
			Dialog_Close();
		}
		/// <summary>
		/// Skips the popup while the foreground application is full screen. Exceptions from Show
		/// are swallowed, so a failing popup does not break window loading.
		/// </summary>
		private void ShowBottomNotifyWindow()
		{
			if (Helpers.Helper_FullscreanCheck.IsForegroundFullScreen() == false)
			{
				try
				{
					_popup_Window.Show();
				}
				catch (Exception)
				{
				}
			}
		}
		#endregion


		#region Callback

		/// <summary>
		/// First onboarding step clicked: swap in the theme step.
		/// </summary>
		private void Component_MainWindow_OnboardingGPT_Ev_Onboarding_PreviewMouseDown(object sender, RoutedEventArgs e)
		{
			SetFullBlackOut_ContentControl(component_MainWindow_OnboardingTheme);
		}

		/// <summary>
		/// Second step clicked: collapse the full overlay. Its Opacity is left as StartOnbording
		/// set it.
		/// </summary>
		private void Component_MainWindow_OnboardingTheme_Ev_Onboarding_PreviewMouseDown(object sender, RoutedEventArgs e)
		{
			BlackOut_Full.Visibility = Visibility.Collapsed;
		}

		/// <summary>
		/// The diagnostics block opens the diagnostic parameters page.
		/// </summary>
		private void Components_Home_BlockDiagnostics_Ev_Button_Click(object sender, RoutedEventArgs e)
		{
			Page_Diagnostic_Correction_Open();
		}

		#endregion


		/// <summary>
		/// Subscribes this window to the events of each page and component. It is called once from
		/// the constructor, so each handler is attached exactly once per window. Several events
		/// share a handler: Home and Browsers both use Page_Home_Ev_SecureNetwork_Button_Click, and
		/// Home's VPN button uses the Browsers handler.
		/// </summary>
		private void Pages_Initialization()
		{
			this.components_Home_BlockDiagnostics.Ev_Button_Click += Components_Home_BlockDiagnostics_Ev_Button_Click;
			this.component_MainWindow_OnboardingGPT.Ev_PreviewMouseDown += Component_MainWindow_OnboardingGPT_Ev_Onboarding_PreviewMouseDown;
			this.component_MainWindow_OnboardingTheme.Ev_PreviewMouseDown += Component_MainWindow_OnboardingTheme_Ev_Onboarding_PreviewMouseDown;
			this.page_Home.Ev_SecureNetwork_Button_Click += Page_Home_Ev_SecureNetwork_Button_Click;
			this.page_Home.Ev_ButtonVPN_Click += Page_Browsers_Ev_ButtonVPN_Click;
			this.page_Home.Ev_Diagnostic_Click += Page_Home_Ev_Diagnostic_Click;
			this.page_Home.Ev_ManualSetting_Click += Page_Home_Ev_ManualSetting_Click;
			this.page_Home.Ev_OpenResult_Click += Page_Home_Ev_OpenResult_Click;
			this.page_Home.Ev_ShowPassword += Page_Home_Ev_ShowPassword;

			this.page_Accounts.Ev_Support += Page_Accounts_Ev_Support;

			this.page_AppParams.Ev_TunnelCheckbox_Click += Page_AppParams_Ev_TunnelCheckbox_Click;

			this.page_AiChat_Check.Ev_Success += Page_AiChat_Check_Ev_Button_Click;

			this.page_Browsers.Ev_Button_NetworkControl_Click += Page_Browsers_Ev_Button_NetworkControl_Click;
			this.page_Browsers.Ev_Button_WiFiDetailed_Click += Page_Browsers_Ev_Button_WiFiDetailed_Click;
			this.page_Browsers.Ev_SecureNetwork_Button_Click += Page_Home_Ev_SecureNetwork_Button_Click;
			this.page_Browsers.Ev_Button_RouretSetting_Click += Page_Browsers_Ev_Button_RouretSetting_Click;
			this.page_Browsers.Ev_Button_WiFiEnviroment_Click += Page_Browsers_Ev_Button_WiFiEnviroment_Click;
			this.page_Browsers.Ev_Button_Diagnostics_Click += Page_Browsers_Ev_Button_Diagnostics_Click;
			this.page_Browsers.Ev_ButtonVPN_Click += Page_Browsers_Ev_ButtonVPN_Click;
			this.page_Browsers.Ev_ShowPassword += Page_Home_Ev_ShowPassword;

			this.page_Browsers_NetworkControl.Ev_GoBack_Button_Click += Page_Browsers_NetworkControl_Ev_GoBack_Button_Click;

			this.page_Browsers_WiFiDetaled.Ev_GoBack_Button_Click += Page_Browsers_WiFiDetaled_Ev_GoBack_Button_Click;

			this.page_Browsers_WiFiEnvironment.Ev_GoBack += Page_Browsers_WiFiEnvironment_Ev_GoBack;

			this.page_Correction.Ev_Cancel += Page_Corretion_Ev_Cancel;
			this.page_Correction.Ev_Cleaned += Page_Corretion_Ev_Cleaned;

			this.page_ServersVPN.Ev_GoBack_Button_Click += Page_ServersVPN_Ev_GoBack_Button_Click;
			this.page_ServersVPN.Ev_VpnConnected += Page_Browsers_VpnConnected;
			this.page_ServersVPN.Ev_VpnDisConnected += Page_Browsers_VpnDisconnected;

			this.page_Diagnostic.Ev_Cleaning += Page_Diagnostic_Ev_Cleaning;
			this.page_Diagnostic.Ev_SettingFixes += Page_Diagnostic_Ev_SettingFixes;
			this.page_Diagnostic.Ev_Cancel += Page_Diagnostic_Ev_Cancel;
			this.page_Diagnostic.Ev_GoBack += Page_Diagnostic_Ev_GoBack;
			this.page_Diagnostic.Ev_NoParameters += Page_Diagnostic_Ev_NoParameters;
			this.page_Diagnostic.Ev_DiagnosticStart += Page_Diagnostic_Ev_DiagnosticStart;

			this.page_Diagnostic_Result.Ev_Thanks_Click += Page_Diagnostic_Result_Ev_Thanks_Click;
			this.page_Diagnostic_Result.Ev_Support_Click += Page_Diagnostic_Result_Ev_Support_Click;
			this.page_Diagnostic_Result.Ev_Result_Click += Page_Diagnostic_Result_Ev_Result_Click;
			this.page_Diagnostic_Result.Ev_GoBack_Click += Page_Diagnostic_Result_Ev_GoBack_Click;

			// Errors from the support page reuse the login error modal.
			this.page_Support.Ev_Error += Page_Profile_Login_Ev_Error;

			this.page_Modal_TechnicalWorks.Ev_Close += Page_Modal_TechnicalWorks_Ev_Close;

			this.page_Diagnostic_Params.Ev_Diagnostic += Page_Diagnostic_Params_Ev_Diagnostic;
			this.page_Diagnostic_Params.Ev_GoBack += Page_Diagnostic_Params_Ev_GoBack;

			this.page_Profile.Ev_Notifications_Click += Page_Profile_Ev_Notifications_Click;
			this.page_Profile.Ev_Subscriptions_Click += Page_Profile_Ev_Subscriptions_Click;
			this.page_Profile.Ev_Logout += Page_Profile_Account_Ev_Logout;

			this.page_Profile_Login.Ev_Success += Page_Profile_Login_Ev_Success;
			this.page_Profile_Login.Ev_Error += Page_Profile_Login_Ev_Error;

			this.page_Profile_Notifications.Ev_GoBack_Button_Click += Page_Profile_Notifications_Ev_GoBack_Button_Click;

			this.page_Profile_Subscriptions.Ev_GoBack_Button_Click += Page_Profile_Subscriptions_Ev_GoBack_Button_Click;

			this.page_Programms.Ev_Diagnostic += Page_Programms_Ev_Diagnostic;

			this.page_Browsers_RouterParams.Ev_GoBack += Page_RouterSettings_Ev_GoBack;

			this.page_RouterBrowser.Ev_GoBack += Page_RouterBrowser_Ev_GoBack;

			this.page_System.Ev_DiskInformation_Click += Page_System_Ev_Component_Common_BlockHeader_DiskInformation_Click;
			this.page_System.Ev_WorkLoad_Click += Page_System_Ev_Component_Common_BlockHeader_WorkLoad_Click;
			this.page_System.Ev_Diagnostic_Click += Page_System_Ev_Diagnostic_Click;

			this.page_System_DisksInformation.Ev_GoBack_Button_Click += Page_System_DisksInformation_Ev_GoBack_Button_Click;

			this.page_System_WorkLoad.Ev_GoBack_Button_Click += Page_System_WorkLoad_Ev_GoBack_Button_Click;
		}

		private void Page_Modal_TechnicalWorks_Ev_Close(object sender, RoutedEventArgs e)
		{
			Dialog_Close();
		}

		#region MainWindow Page callbacks

		/// <summary>
		/// Gate chain for the secure-network button, checked in order: devices still loading,
		/// device limit exceeded (both only with an AI or VPN subscription), API unavailable, not
		/// logged in, no VPN subscription. The first failing check shows its modal; if all pass,
		/// the server list page opens.
		/// </summary>
		private void Page_Home_Ev_SecureNetwork_Button_Click(object sender, RoutedEventArgs e)
		{
			if (!AppConfigWPF.Flag_DevicesLoaded && (AppConfigWPF.Status_FlagAi || AppConfigWPF.Status_FlagVpn))
			{
				var modal_DeviceLimit = new DeviceLimitModals()
				{
					Prop_Title = "Идет загрузка устройств...",
					Prop_Content = "Пожалуйста подождите",
					Prop_ButtonText = "Закрыть"
				};
				modal_DeviceLimit.Ev_Click += (sender, e) =>
				{
					Dialog_Close();
				};
				ModalDialog_Open(modal_DeviceLimit);
				return;
			}
			if (AppConfigWPF.Flag_ExceededDeviceLimit && (AppConfigWPF.Status_FlagAi || AppConfigWPF.Status_FlagVpn))
			{
				var modal_DeviceLimit = new LimitDevicesExceededModals()
				{
					Prop_TitleText = "Ошибка",
					Prop_ContentText = "Превышен лимит доступных для подключения устройств, вы можете отключить лишние устройства в профиле",
					Prop_CancelText = "Закрыть",
					Prop_OkText = "Профиль",
				};
				modal_DeviceLimit.Ev_Cancel += (sender, e) =>
				{
					Dialog_Close();
				};
				modal_DeviceLimit.Ev_Ok += (sender, e) =>
				{
					Dialog_Close();
					Page_Profile_Open();
				};
				ModalDialog_Open(modal_DeviceLimit);
				return;
			}
			// An unavailable API shows the support modal before any login check.
			if (!AppConfigWPF.ApiEnabled)
			{
				var modal_Uknown_error_api = new NoSUbscribeLeadModals();
				modal_Uknown_error_api.Ev_Close += (sender, e) =>
				{
					Dialog_Close();
				};
				ModalDialog_Open(modal_Uknown_error_api);
			}
			else if (AppConfigWPF.IsLogined)
			{
				if (!AppConfigWPF.Status_FlagVpn)
				{
					var modal_Close_Item = new NoVPNSubscribeModals()
					{
						Prop_TitleText = "У вас нет подписки VPN",
						Prop_ContentText = "Купите подписку сейчас и пользуйтесь всеми возможностями belsaTix!",
						Prop_OkText = "Купить",
						Prop_CancelText = "Отменить"
					};
					modal_Close_Item.Ev_Cancel += (sender, e) =>
					{
						Dialog_Close();
					};
					modal_Close_Item.Ev_Ok += (sender, e) =>
					{
						Dialog_Close();
						Page_WebBrowser_Open("Покупка подписки", "", "subscription.example");
					};
					ModalDialog_Open(modal_Close_Item);
				}
				else
					Page_ServersVPN_Open();
			}
			else
			{
				ShowNeedLoginDialog();
			}
		}

		private void Page_Home_Ev_OpenResult_Click(object sender, RoutedEventArgs e)
		{
			Page_FullReport_Open();
		}

		private void Page_Home_Ev_ManualSetting_Click(object sender, RoutedEventArgs e)
		{
			Page_Diagnostic_Correction_Open();
		}

		/// <summary>
		/// If a diagnostic or correction is already running, its page opens as is. Otherwise a new
		/// diagnostic starts.
		/// </summary>
		private void Page_Home_Ev_Diagnostic_Click(object sender, RoutedEventArgs e)
		{
			if (Data_Action_Diagnostic.Prop_IsStarted || Data_Action_Correction.Prop_IsStarted)
			{
				Page_Diagnostic_Open();
			}
			else
				Page_Diagnostic_Open_AndStart();
		}

		/// <summary>
		/// Tunnel setting handler; it acts only while a server is connected. After the gate checks
		/// and a non-empty server list, the VPN stops and the disconnect animation plays for 2 s.
		/// After a 2 s pause the connect animation starts, and 2 s later the last stored server is
		/// reconnected, about 6 s in all.
		/// </summary>
		private async void Page_AppParams_Ev_TunnelCheckbox_Click(object sender, RoutedEventArgs e)
		{
			if (AppConfigWPF.ConnectedVpnServerID != null)
			{
				if (!AppConfigWPF.Flag_DevicesLoaded && (AppConfigWPF.Status_FlagAi || AppConfigWPF.Status_FlagVpn))
				{
					var modal_DeviceLimit = new DeviceLimitModals()
					{
						Prop_Title = "Идет загрузка устройств...",
						Prop_Content = "Пожалуйста подождите",
						Prop_ButtonText = "Закрыть"
					};
					modal_DeviceLimit.Ev_Click += (sender, e) =>
					{
						Dialog_Close();
					};
					ModalDialog_Open(modal_DeviceLimit);
					return;
				}

				if (AppConfigWPF.Flag_ExceededDeviceLimit && (AppConfigWPF.Status_FlagAi || AppConfigWPF.Status_FlagVpn))
				{
					var modal_DeviceLimit = new LimitDevicesExceededModals()
					{
						Prop_TitleText = "Ошибка",
						Prop_ContentText = "Превышен лимит доступных для подключения устройств, вы можете отключить лишние устройства в профиле",
						Prop_CancelText = "Закрыть",
						Prop_OkText = "Профиль",
					};
					modal_DeviceLimit.Ev_Cancel += (sender, e) =>
					{
						Dialog_Close();
					};
					modal_DeviceLimit.Ev_Ok += (sender, e) =>
					{
						Dialog_Close();
						Page_Profile_Open();
					};
					ModalDialog_Open(modal_DeviceLimit);
					return;
				}
				if (!AppConfigWPF.ApiEnabled)
				{
					var modal_Uknown_error_api = new NoSUbscribeLeadModals();
					modal_Uknown_error_api.Ev_Close += (o, p) =>
					{
						Dialog_Close();
					};
					ModalDialog_Open(modal_Uknown_error_api);
				}
				else if (AppConfigWPF.IsLogined)
				{
					if (!AppConfigWPF.Status_FlagVpn)
					{
						var modal_Close_Item = new NoVPNSubscribeModals()
						{
							Prop_TitleText = "У вас нет подписки VPN",
							Prop_ContentText = "Купите подписку сейчас и пользуйтесь всеми возможностями belsaTix!",
							Prop_OkText = "Купить",
							Prop_CancelText = "Отменить"
						};
						modal_Close_Item.Ev_Cancel += (s, t) =>
						{
							Dialog_Close();
						};
						modal_Close_Item.Ev_Ok += (x, y) =>
						{
							Dialog_Close();
							Page_WebBrowser_Open("Покупка подписки", "", "subscription.example");
						};
						ModalDialog_Open(modal_Close_Item);
					}
					else
					{
						// A missing or empty server list stops here with a modal instead of
						// attempting a reconnect.
						if (AppDatas_Api.List_VpnServers is null || AppDatas_Api.List_VpnServers.Count == 0)
						{
							Pages.Modals.Pages_Modal_StandartModal page_Modal = new()
							{
								Prop_ButtonText = "Закрыть",
								Prop_Title = "Сервера недоступны.",
								Prop_Content = "Подключение к серверу сейчас недоступно, обратитесь в поддержку.",
							};
							page_Modal.Ev_Click += (sender, e) =>
							{
								Dialog_Close();
							};
							ModalDialog_Open(page_Modal);
							return;
						}
						H_Vpn.StopVpn();
						page_Browsers.Component_SecureNetwork.Prop_IsChecked = false;
						page_Home.Component_SecureNetwork.Prop_IsChecked = false;
						page_Browsers.Component_SecureNetwork.Act_Animation_Start();
						page_Home.Component_SecureNetwork.Act_Animation_Start();
						page_ServersVPN.Prop_List_VpnServers = AppDatas_Api.List_VpnServers;
						await Task.Delay(2000);
						page_Home.Component_SecureNetwork.Act_AnimationDisconnection_End();
						page_Browsers.Component_SecureNetwork.Act_AnimationDisconnection_End();
						await Task.Delay(2000);
						page_Browsers.Component_SecureNetwork.Act_Animation_Start();
						page_Home.Component_SecureNetwork.Act_Animation_Start();
						await Task.Delay(2000);
						// The reconnect uses the server id last stored in settings, with TryNext
						// set to true.
						int? vpnserverid = new Setups().GetIntVal(nameof(AppProps.Servers_LastConnectedVpnServerID));
						Action_Vpn_Connect action_Vpn_Connect = new Action_Vpn_Connect();
						// Both handlers are attached before Start_Once. They marshal through
						// Dispatcher.Invoke because the action raises them from its own thread.
						action_Vpn_Connect.Ev_OK_Connection += (Sender, Ev) =>
						{
							Dispatcher.Invoke(() =>
							{
								page_Home.Component_SecureNetwork.Prop_IsChecked = true;
								page_Browsers.Component_SecureNetwork.Prop_IsChecked = true;
								page_Home.Component_SecureNetwork.Act_AnimationConnection_End();
								page_Browsers.Component_SecureNetwork.Act_AnimationConnection_End();
								page_ServersVPN.Prop_List_VpnServers = AppDatas_Api.List_VpnServers;
								page_Home.Component_SecureNetwork.Button_Server.Act_SetCountry(AppConfigWPF.ConnectedVpnServerCountry);
								if (Sender is CVpnServer curServer)
								{
									Act_VPN_Notyfy(curServer.Name_Ru);
								}
							});
						};
						action_Vpn_Connect.Ev_Err_ServerOffline_All += (Sender, Ev) =>
						{
							Dispatcher.Invoke(() =>
							{
								page_Home.Component_SecureNetwork.Prop_IsChecked = false;
								page_Browsers.Component_SecureNetwork.Prop_IsChecked = false;
								page_Home.Component_SecureNetwork.Act_AnimationConnection_Err();
								page_Browsers.Component_SecureNetwork.Act_AnimationConnection_Err();
								page_ServersVPN.Prop_List_VpnServers = AppDatas_Api.List_VpnServers;
								page_Home.Component_SecureNetwork.Button_Server.Act_SetCountry(AppConfigWPF.ConnectedVpnServerCountry);
							});
						};
						action_Vpn_Connect.Start_Once(VpnServerID: vpnserverid, TryNext: true);
					}
				}
				else
				{
					ShowNeedLoginDialog();
				}
			}
		}

		private void Page_Accounts_Ev_Support(object sender, RoutedEventArgs e)
		{
			Page_Support_Open();
		}

		/// <summary>
		/// Opens the chat's subscription-check page. This opener waits 200 ms, the full fade time,
		/// before swapping content, where most others wait 100 ms.
		/// </summary>
		public async void Page_AiChat_CheckSubscribe_Open()
		{
			if (!AppConfigWPF.Flag_PageAnimations)
			{
				MainWindow_Body.Content = page_AiChat_Check;
				PreviousPage = ActivePage;
				ActivePage = Models_Enums.E_Pages.Page_AiChat_CheckSubscribe;
				return;
			}
			AnimateSwitching_Start();
			await Task.Delay(200);
			MainWindow_Body.Content = page_AiChat_Check;
			PreviousPage = ActivePage;
			ActivePage = Models_Enums.E_Pages.Page_AiChat_CheckSubscribe;
			AnimateSwitching_End();
		}

		/// <summary>
		/// The subscription check passed, so the chat opens.
		/// </summary>
		private void Page_AiChat_Check_Ev_Button_Click(object sender, RoutedEventArgs e)
		{
			Page_AiChat_Open();
		}

		private void Page_Browsers_Ev_Button_NetworkControl_Click(object sender, RoutedEventArgs e)
		{
			Page_Browsers_NetworkControl_Open();
		}

		private void Page_Browsers_Ev_Button_WiFiDetailed_Click(object sender, RoutedEventArgs e)
		{
			Page_Browsers_WiFiDetail_Open();
		}


		private void Page_Browsers_Ev_Button_RouretSetting_Click(object sender, RoutedEventArgs e)
		{
			Page_RouterSettings_Open();
		}

		private void Page_Browsers_Ev_Button_WiFiEnviroment_Click(object sender, RoutedEventArgs e)
		{
			Page_WiFiEnvironment_Open();
		}

		private void Page_Browsers_Ev_Button_Diagnostics_Click(object sender, RoutedEventArgs e)
		{
			Page_Diagnostic_Open_AndStart();
		}
		#endregion

		#region Correction callbacks

		/// <summary>
		/// Builds the result summary after cleaning. Each list counts as 0 when null, so the totals
		/// are never null. Example: 3 large files, no duplicate list, 2 garbage files and 1
		/// registry entry give 6 system items, and only Chrome and Edge set gives 2 browsers.
		/// Dispatcher.Invoke keeps the page updates on the UI thread.
		/// </summary>
		private void Page_Corretion_Ev_Cleaned(object sender, RoutedEventArgs e)
		{
			Dispatcher.Invoke(() =>
			{
				int? systemCount = (AppVars.Correction_Params.List_FilesLarge_ToDel?.Count ?? 0) + (AppVars.Correction_Params.List_FilesDublicates_ToDel?.Count ?? 0) + (AppVars.Correction_Params.List_FilesGarbage_ToDel?.Count ?? 0) + (AppVars.Correction_Params.List_Registry_ToDel?.Count ?? 0);
				int? browsersCount = 0;
				if (AppVars.Correction_Params.Browser_Chrome != null)
					browsersCount += 1;
				if (AppVars.Correction_Params.Browser_Edge != null)
					browsersCount += 1;
				if (AppVars.Correction_Params.Browser_Firefox != null)
					browsersCount += 1;
				if (AppVars.Correction_Params.Browser_Opera != null)
					browsersCount += 1;
				if (AppVars.Correction_Params.Browser_Yandex != null)
					browsersCount += 1;
				int? programsCount = (AppVars.Correction_Params.List_ProgrammsAutoruns_ToStop?.Count ?? 0) + (AppVars.Correction_Params.List_ProgrammsServices_ToStop?.Count ?? 0);
				Page_Diagnostic_Result_Open($"{systemCount} шт.", $"{browsersCount} шт.", $"{programsCount} шт.");
			});
		}

		private void Page_Diagnostic_Result_Ev_Thanks_Click(object sender, RoutedEventArgs e)
		{
			Page_Home_Open();
		}

		private void Page_Diagnostic_Result_Ev_Support_Click(object sender, RoutedEventArgs e)
		{
			Page_Support_Open();
		}

		private void Page_Diagnostic_Result_Ev_Result_Click(object sender, RoutedEventArgs e)
		{
			Page_FullReport_Open();
		}

		private void Page_Diagnostic_Result_Ev_GoBack_Click(object sender, RoutedEventArgs e)
		{
			Page_Home_Open();
		}

		#endregion
		#region Vpn callbacks

		/// <summary>
		/// VPN toggle on Home and Browsers. With a connected server it disconnects: the VPN stops
		/// and the 2 s disconnect animation plays. Otherwise it runs the gate chain, warns about
		/// detected antivirus software and connects to the last stored server.
		/// </summary>
		private async void Page_Browsers_Ev_ButtonVPN_Click(object sender, RoutedEventArgs e)
		{
			if (AppConfigWPF.ConnectedVpnServerID != null)
			{
				H_Vpn.StopVpn();
				page_Browsers.Component_SecureNetwork.Prop_IsChecked = false;
				page_Home.Component_SecureNetwork.Prop_IsChecked = false;
				page_Browsers.Component_SecureNetwork.Act_Animation_Start();
				page_Home.Component_SecureNetwork.Act_Animation_Start();
				page_ServersVPN.Prop_List_VpnServers = AppDatas_Api.List_VpnServers;
				await Task.Delay(2000);
				page_Home.Component_SecureNetwork.Act_AnimationDisconnection_End();
				page_Browsers.Component_SecureNetwork.Act_AnimationDisconnection_End();
				page_Home.Component_SecureNetwork.Button_Server.Act_SetCountry(AppConfigWPF.ConnectedVpnServerCountry);
			}
			else
			{

				if (!AppConfigWPF.Flag_DevicesLoaded && (AppConfigWPF.Status_FlagAi || AppConfigWPF.Status_FlagVpn))
				{
					var modal_DeviceLimit = new DeviceLimitModals()
					{
						Prop_Title = "Идет загрузка устройств...",
						Prop_Content = "Пожалуйста подождите",
						Prop_ButtonText = "Закрыть"
					};
					modal_DeviceLimit.Ev_Click += (sender, e) =>
					{
						Dialog_Close();
					};
					ModalDialog_Open(modal_DeviceLimit);
					return;
				}
				if (AppConfigWPF.Flag_ExceededDeviceLimit && (AppConfigWPF.Status_FlagAi || AppConfigWPF.Status_FlagVpn))
				{
					var modal_DeviceLimit = new LimitDevicesExceededModals()
					{
						Prop_TitleText = "Ошибка",
						Prop_ContentText = "Превышен лимит доступных для подключения устройств, вы можете отключить лишние устройства в профиле",
						Prop_CancelText = "Закрыть",
						Prop_OkText = "Профиль",
					};
					modal_DeviceLimit.Ev_Cancel += (sender, e) =>
					{
						Dialog_Close();
					};
					modal_DeviceLimit.Ev_Ok += (sender, e) =>
					{
						Dialog_Close();
						Page_Profile_Open();
					};
					ModalDialog_Open(modal_DeviceLimit);
					return;
				}
				if (!AppConfigWPF.ApiEnabled)
				{
					var modal_Uknown_error_api = new NoSUbscribeLeadModals();
					modal_Uknown_error_api.Ev_Close += (sender, e) =>
					{
						Dialog_Close();
					};
					ModalDialog_Open(modal_Uknown_error_api);
					return;
				}
				if (AppConfigWPF.IsLogined)
				{
					if (!AppConfigWPF.Status_FlagVpn)
					{
						var modal_Close_Item = new NoVPNSubscribeModals()
						{
							Prop_TitleText = "У вас нет подписки VPN",
							Prop_ContentText = "Купите подписку сейчас и пользуйтесь всеми возможностями belsaTix!",
							Prop_OkText = "Купить",
							Prop_CancelText = "Отменить"
						};
						modal_Close_Item.Ev_Cancel += (sender, e) =>
						{
							Dialog_Close();
						};
						modal_Close_Item.Ev_Ok += (sender, e) =>
						{
							Dialog_Close();
							Page_WebBrowser_Open("Покупка подписки", "", "subscription.example");
						};
						ModalDialog_Open(modal_Close_Item);
						return;
					}
					if (AppDatas_Api.List_VpnServers is null || AppDatas_Api.List_VpnServers.Count == 0)
					{
						Pages.Modals.Pages_Modal_StandartModal page_Modal = new()
						{
							Prop_ButtonText = "Закрыть",
							Prop_Title = "Сервера недоступны.",
							Prop_Content = "Подключение к серверу сейчас недоступно, обратитесь в поддержку.",
						};
						page_Modal.Ev_Click += (sender, e) =>
						{
							Dialog_Close();
						};
						ModalDialog_Open(page_Modal);
						return;
					}
					// Each name is checked with AntivirusDetector. Every installed one is appended
					// with a "; " separator, so two matches give "A; B; ".
					string[] KnownAntiviruses = { "Kaspersky", "ESET", "360 Total Security" };

					// Создаём объект детектора
					var detector = new SecurityTools.AntivirusDetector.AntivirusDetector();

					// Перебираем известные антивирусы и проверяем их установку
					int detectedCount = 0;
					string InstalledStr = string.Empty;
					foreach (string antivirusName in KnownAntiviruses)
					{
						bool isInstalled = detector.IsSpecificAntivirusInstalled(antivirusName);
						if (isInstalled)
						{
							detectedCount++;
							InstalledStr += $"{antivirusName}; ";
						}
					}
					// The warning only informs: both of its buttons just close it, and the
					// connection below starts without waiting for the user.
					if (detectedCount > 0)
					{
						var modal_DeviceLimit = new Page_Modal_AntivirusWarn()
						{
							Prop_Text = InstalledStr
						};
						modal_DeviceLimit.Ev_Ok += (sender, e) =>
						{
							Dialog_Close();
						};
						modal_DeviceLimit.Ev_Manual += (sender, e) =>
						{
							Dialog_Close();
						};
						ModalDialog_Open(modal_DeviceLimit);
					}

					// Connect path: start the connecting animation, wait 2 s, then connect to the
					// server id last stored in settings.
					if (AppConfigWPF.ConnectedVpnServerID is null)
					{
						page_Browsers.Component_SecureNetwork.Act_Animation_Start();
						page_Home.Component_SecureNetwork.Act_Animation_Start();
						await Task.Delay(2000);
						int? vpnserverid = new Setups().GetIntVal(nameof(AppProps.Servers_LastConnectedVpnServerID));
						Action_Vpn_Connect action_Vpn_Connect = new Action_Vpn_Connect();
						// The result handlers set both secure-network switches and their
						// animations to connected or failed, and refresh the server list and
						// country button. On success, the server passed as Sender also supplies
						// the caption name.
						action_Vpn_Connect.Ev_OK_Connection += (Sender, Ev) =>
						{
							Dispatcher.Invoke(() =>
							{
								page_Home.Component_SecureNetwork.Prop_IsChecked = true;
								page_Browsers.Component_SecureNetwork.Prop_IsChecked = true;
								page_Home.Component_SecureNetwork.Act_AnimationConnection_End();
								page_Browsers.Component_SecureNetwork.Act_AnimationConnection_End();
								page_ServersVPN.Prop_List_VpnServers = AppDatas_Api.List_VpnServers;
								page_Home.Component_SecureNetwork.Button_Server.Act_SetCountry(AppConfigWPF.ConnectedVpnServerCountry);
								if (Sender is CVpnServer curServer)
								{
									Act_VPN_Notyfy(curServer.Name_Ru);
								}
							});
						};
						action_Vpn_Connect.Ev_Err_ServerOffline_All += (Sender, Ev) =>
						{
							Dispatcher.Invoke(() =>
							{
								page_Home.Component_SecureNetwork.Prop_IsChecked = false;
								page_Browsers.Component_SecureNetwork.Prop_IsChecked = false;
								page_Home.Component_SecureNetwork.Act_AnimationConnection_Err();
								page_Browsers.Component_SecureNetwork.Act_AnimationConnection_Err();
								page_ServersVPN.Prop_List_VpnServers = AppDatas_Api.List_VpnServers;
								page_Home.Component_SecureNetwork.Button_Server.Act_SetCountry(AppConfigWPF.ConnectedVpnServerCountry);
							});
						};
						action_Vpn_Connect.Start_Once(VpnServerID: vpnserverid, TryNext: true);
					}
					else
					{
						// Disconnect path, matching the sequence at the top of the method.
						H_Vpn.StopVpn();
						page_Browsers.Component_SecureNetwork.Prop_IsChecked = false;
						page_Home.Component_SecureNetwork.Prop_IsChecked = false;
						page_Browsers.Component_SecureNetwork.Act_Animation_Start();
						page_Home.Component_SecureNetwork.Act_Animation_Start();
						page_ServersVPN.Prop_List_VpnServers = AppDatas_Api.List_VpnServers;
						await Task.Delay(2000);
						page_Home.Component_SecureNetwork.Act_AnimationDisconnection_End();
						page_Browsers.Component_SecureNetwork.Act_AnimationDisconnection_End();
						page_Home.Component_SecureNetwork.Button_Server.Act_SetCountry(AppConfigWPF.ConnectedVpnServerCountry);
					}
				}
				else
				{
					ShowNeedLoginDialog();
				}
			}
		}
		/// <summary>
		/// Raised by the servers page after it connects. Both switches run the connect animation,
		/// with 30 ms between start, switch state and end, and then the country button is updated.
		/// </summary>
		private async void Page_Browsers_VpnConnected(object sender, RoutedEventArgs e)
		{
			page_Home.Component_SecureNetwork.Act_Animation_Start();
			page_Browsers.Component_SecureNetwork.Act_Animation_Start();
			await Task.Delay(30);
			page_Home.Component_SecureNetwork.Prop_IsChecked = true;
			page_Browsers.Component_SecureNetwork.Prop_IsChecked = true;
			await Task.Delay(30);
			page_Home.Component_SecureNetwork.Act_AnimationConnection_End();
			page_Browsers.Component_SecureNetwork.Act_AnimationConnection_End();
			page_Home.Component_SecureNetwork.Button_Server.Act_SetCountry(AppConfigWPF.ConnectedVpnServerCountry);
		}

		/// <summary>
		/// Mirror of Page_Browsers_VpnConnected for a disconnect.
		/// </summary>
		private async void Page_Browsers_VpnDisconnected(object sender, RoutedEventArgs e)
		{
			page_Home.Component_SecureNetwork.Act_Animation_Start();
			page_Browsers.Component_SecureNetwork.Act_Animation_Start();
			await Task.Delay(30);
			page_Home.Component_SecureNetwork.Prop_IsChecked = false;
			page_Browsers.Component_SecureNetwork.Prop_IsChecked = false;
			await Task.Delay(30);
			page_Home.Component_SecureNetwork.Act_AnimationDisconnection_End();
			page_Browsers.Component_SecureNetwork.Act_AnimationDisconnection_End();
			page_Home.Component_SecureNetwork.Button_Server.Act_SetCountry(AppConfigWPF.ConnectedVpnServerCountry);
		}

		/// <summary>
		/// Goes back through the history, so it returns to whichever page opened network control.
		/// </summary>
		private void Page_Browsers_NetworkControl_Ev_GoBack_Button_Click(object sender, RoutedEventArgs e)
		{
			Open_PrevPage();
		}

		private void Page_Browsers_WiFiDetaled_Ev_GoBack_Button_Click(object sender, RoutedEventArgs e)
		{
			Page_Browsers_Open();
		}

		private void Page_Browsers_WiFiEnvironment_Ev_GoBack(object sender, RoutedEventArgs e)
		{
			Page_Browsers_Open();
		}

		/// <summary>
		/// Confirmation shown while cleaning runs. Its Ok button carries the stay label and only
		/// closes the prompt; Cancel stops the correction and returns to the diagnostic page.
		/// </summary>
		private void Page_Corretion_Ev_Cancel(object sender, RoutedEventArgs e)
		{
			var modal_Close_Item = new ModalWindow_Close()
			{
				Prop_TitleText = "Вы уверены что хотите отменить очистку компьютера?",
				Prop_ContentText = "Если вы\u00A0покинете этот экран, оптимизация вашего компьютера прервется",
				Prop_OkText = "Остаться",
				Prop_CancelText = "Отменить",
			};
			modal_Close_Item.Ev_Cancel += (sender, e) =>
			{
				Data_Action_Correction.Stop();
				Dialog_Close();
				Page_Diagnostic_Open();
			};
			modal_Close_Item.Ev_Ok += (sender, e) =>
			{
				Dialog_Close();
			};
			ModalDialog_Open(modal_Close_Item);
		}


		/// <summary>
		/// Returns to Home or Browsers, whichever opened the servers page. Any other previous page
		/// leaves the servers page shown.
		/// </summary>
		private void Page_ServersVPN_Ev_GoBack_Button_Click(object sender, RoutedEventArgs e)
		{
			if (PreviousPage == Models_Enums.E_Pages.Page_Home)
			{
				this.Page_Home_Open();
			}
			else if (PreviousPage == Models_Enums.E_Pages.Page_Browsers)
			{
				this.Page_Browsers_Open();
			}
		}

		/// <summary>
		/// Asks before cleaning: Ok opens the cleaning page through Pages_Modal_logout_Ev_Ok1, and
		/// Cancel closes the prompt.
		/// </summary>
		private void Page_Diagnostic_Ev_Cleaning(object sender, RoutedEventArgs e)
		{
			var modal_Close_Item = new ModalWindow_Close()
			{
				Prop_TitleText = "Вы готовы начать оптимизацию?",
				Prop_ContentText = "Вы\u00A0выбрали очистку элементов:\r\nОчистка дублирующих файлов ускорит работу компьютера, освободит место на диске и упростит управление файлами.\r\nВы\u00A0выбрали очистку элементов:\r\nУдаление мусорных файлов ускорит работу компьютера и\u00A0продлит срок его службы\r\nОчистка ошибок реестра может ускорить работу системы, исправить неполадки и\u00A0повысить её\u00A0стабильность. Но\u00A0будьте осторожны, чтобы не\u00A0навредить.\r\nОчистка больших файлов ускорит работу компьютера, освободит место на\u00A0диске и\u00A0упростит управление файлами, но\u00A0будьте осторожны, чтобы случайно не\u00A0удалить нужные файлы, такие как программы и\u00A0игры.\r\nОчистка истории браузера защищает ваши данные и\u00A0ускоряет работу устройства.",
				Prop_OkText = "Оптимизировать",
				Prop_CancelText = "Отменить"
			};
			modal_Close_Item.Ev_Cancel += Pages_Modal_logout_Ev_Cancel;
			modal_Close_Item.Ev_Ok += Pages_Modal_logout_Ev_Ok1;
			ModalDialog_Open(modal_Close_Item);
		}

		/// <summary>
		/// Calls Add_Points on the correction parameters page before showing it.
		/// </summary>
		private void Page_Diagnostic_Ev_SettingFixes(object sender, RoutedEventArgs e)
		{
			page_Corretion_Params.Add_Points();
			Page_Corretion_Params_Open();
		}

		/// <summary>
		/// Here too the Ok button is labelled to stay. Ev_Ok is therefore wired to the handler that
		/// only closes, and Ev_Cancel to the one that stops the diagnostic and goes Home.
		/// </summary>
		private void Page_Diagnostic_Ev_Cancel(object sender, RoutedEventArgs e)
		{
			var modal_Close_Item = new ModalWindow_Close()
			{
				Prop_TitleText = "Вы уверены что хотите отменить оптимизацию компьютера?",
				Prop_ContentText = "Если вы\u00A0покинете этот экран, оптимизация вашего компьютера не\u00A0произойдет. Оптимизация компьютера обычно включает в\u00A0себя очиску системы, браузера и\u00A0интернета и\u00A0программ.",
				Prop_OkText = "Остаться",
				Prop_CancelText = "Отменить",
			};
			modal_Close_Item.Ev_Cancel += Pages_Modal_DiagnosticCancel_Ev_Ok;
			modal_Close_Item.Ev_Ok += Pages_Modal_DiagnosticCancel_Ev_Cancel;
			ModalDialog_Open(modal_Close_Item);
		}

		/// <summary>
		/// Goes back to the section in PreviousPage_Diagnostic. Support can be stored there but has
		/// no case, so coming from Support the diagnostic page stays open.
		/// </summary>
		private void Page_Diagnostic_Ev_GoBack(object sender, RoutedEventArgs e)
		{
			switch (PreviousPage_Diagnostic)
			{
				case Models_Enums.E_Pages.Page_Home:
					{
						this.Page_Home_Open();
					}
					break;
				case Models_Enums.E_Pages.Page_System:
					{
						this.Page_System_Open();
					}
					break;
				case Models_Enums.E_Pages.Page_Browsers:
					{
						this.Page_Browsers_Open();
					}
					break;
				case Models_Enums.E_Pages.Page_Programms:
					{
						this.Page_Programms_Open();
					}
					break;
			}
		}

		private void Page_Diagnostic_Ev_NoParameters(object sender, RoutedEventArgs e)
		{
			this.Page_Diagnostic_Correction_Open();
		}

		/// <summary>
		/// A new diagnostic run sets Prop_FlagNewLoad on the correction parameters page.
		/// </summary>
		private void Page_Diagnostic_Ev_DiagnosticStart(object sender, RoutedEventArgs e)
		{
			page_Corretion_Params.Prop_FlagNewLoad = true;
		}
		#endregion
		#region Correction Params callbacks
		private void Page_Diagnostic_Params_Ev_Diagnostic(object sender, RoutedEventArgs e)
		{
			Page_Diagnostic_Open_AndStart();
		}

		private void Page_Diagnostic_Params_Ev_GoBack(object sender, RoutedEventArgs e)
		{
			Page_Home_Open();
		}
		#endregion
		#region PovateArea callbacks

		/// <summary>
		/// After a successful login, the stored device identifiers are loaded into AppConfigWPF and
		/// the completion handler is attached before Start_Once_Logined runs. On completion the
		/// handler refreshes profile, support, server and subscription data, starts the status
		/// timer and one chat fetch, and resets the browser selection. After 1 s it stops the login
		/// animation and opens the profile.
		/// </summary>
		private void Page_Profile_Login_Ev_Success(object sender, RoutedEventArgs e)
		{
			Action_Logined action_Logined = new Action_Logined();
			action_Logined.Ev_Logined_Complete += (Sender, Ev) =>
			{
				// Invoke returns once the async lambda reaches its first await. The rest, after
				// the 1 s delay, resumes on the UI thread through the dispatcher's synchronization
				// context.
				Dispatcher.Invoke(async () =>
				{
					Data_Timer_Talks_AI.Start_Once();
					page_Profile.Prop_ClientData = AppDatas_Api.ClientData;
					page_Profile.Prop_SubscribeClient = AppDatas_Api.SubscribeClient;
					page_Profile.Prop_DataSource_Notifications = AppDatas_Api.List_Notifications_Unreaded;
					page_Support.Prop_DataSource_Talks = AppDatas_Api.List_Talks;
					page_Support.Prop_List_Reports = AppVars.List_LocalReports;
					page_ServersVPN.Prop_List_VpnServers = AppDatas_Api.List_VpnServers;
					Subscribe_Change();
					Data_Timer_Status.Start_Once();
					page_Browsers.BrowserDiagnosticList.DeselectAll();
					page_Browsers.BlockHeader_BrowserDiagnostic.Prop_CheckBoxState = EBoolState.False;
					await Task.Delay(1000);
					page_Profile_Login.LoadingAnimation_Off();
					page_Profile.Prop_Buttons_Disabled = true;
					Page_Profile_Open();
				});
			};
			// BL_Context supplies the Setups instance used to read the stored identifiers.
			BL_Context bL_Context = new BL_Context();
			AppConfigWPF.DeviceID = bL_Context.Setups.GetStrVal(nameof(AppProps.DeviceID));
			AppConfigWPF.DeviceID_ID = bL_Context.Setups.GetIntVal(nameof(AppProps.DeviceID_ID));
			action_Logined.Start_Once_Logined();

		}

		private void Page_Profile_Ev_Subscriptions_Click(object sender, RoutedEventArgs e)
		{
			Page_Profile_Subscriptions_Open();
		}

		private void Page_Profile_Ev_Notifications_Click(object sender, RoutedEventArgs e)
		{
			Page_Profile_Notifications_Open();
		}

		/// <summary>
		/// Ok runs the logout sequence in Pages_Modal_logout_Ev_Ok; Cancel only closes the prompt.
		/// </summary>
		private void Page_Profile_Account_Ev_Logout(object sender, RoutedEventArgs e)
		{
			var modal_Close_Item = new ModalWindow_Close()
			{
				Prop_TitleText = "Выход из аккаунта",
				Prop_ContentText = "Пожалуйста подтвердите выход из аккаунта. После выхода некоторые функции приложения будут недоступны",
				Prop_OkText = "Выйти",
				Prop_CancelText = "Отмена"
			};
			modal_Close_Item.Ev_Cancel += Pages_Modal_logout_Ev_Cancel;
			modal_Close_Item.Ev_Ok += Pages_Modal_logout_Ev_Ok;
			ModalDialog_Open(modal_Close_Item);
		}

		/// <summary>
		/// Shows the error text from the login or support page in a one-button modal.
		/// </summary>
		private void Page_Profile_Login_Ev_Error(object? Sender, string Error)
		{
			var modal_Close_Item = new LogoutReadyModals()
			{
				Prop_Title = "Ошибка",
				Prop_Content = Error,
				Prop_ButtonText = "Закрыть"
			};
			modal_Close_Item.Ev_Click += Pages_Modal_logout_Ev_Cancel;
			ModalDialog_Open(modal_Close_Item);
		}

		private void Page_Profile_Notifications_Ev_GoBack_Button_Click(object sender, RoutedEventArgs e)
		{
			Page_Profile_Open();
		}

		private void Page_Profile_Subscriptions_Ev_GoBack_Button_Click(object sender, RoutedEventArgs e)
		{
			Page_Profile_Open();
		}
		#endregion

		private void Page_Programms_Ev_Diagnostic(object sender, RoutedEventArgs e)
		{
			Page_Diagnostic_Open_AndStart();
		}

		private void Pages_Programms_Opened_ButtonDel_Ev_Cancel(object sender, RoutedEventArgs e)
		{
			Dialog_Close();
		}

		private void Page_RouterBrowser_Ev_GoBack(object sender, RoutedEventArgs e)
		{
			Page_Browsers_Open();
		}

		private void Page_RouterSettings_Ev_GoBack(object sender, RoutedEventArgs e)
		{
			Page_Browsers_Open();
		}

		/// <summary>
		/// Shows the diagnostic page behind a start-cleaning prompt. Ok closes the prompt and opens
		/// the cleaning page.
		/// </summary>
		private void Page_Corretion_Params_Ev_Cleaning(object sender, RoutedEventArgs e)
		{
			Page_Diagnostic_Open();
			var modal_Close_Item = new ModalWindow_Close()
			{
				Prop_TitleText = "Вы готовы начать оптимизацию?",
				Prop_ContentText = "Вы\u00A0выбрали очистку элементов:\r\nОчистка дублирующих файлов ускорит работу компьютера, освободит место на диске и упростит управление файлами.\r\nВы\u00A0выбрали очистку элементов:\r\nУдаление мусорных файлов ускорит работу компьютера и\u00A0продлит срок его службы\r\nОчистка ошибок реестра может ускорить работу системы, исправить неполадки и\u00A0повысить её\u00A0стабильность. Но\u00A0будьте осторожны, чтобы не\u00A0навредить.\r\nОчистка больших файлов ускорит работу компьютера, освободит место на\u00A0диске и\u00A0упростит управление файлами, но\u00A0будьте осторожны, чтобы случайно не\u00A0удалить нужные файлы, такие как программы и\u00A0игры.\r\nОчистка истории браузера защищает ваши данные и\u00A0ускоряет работу устройства.",
				Prop_OkText = "Оптимизировать",
				Prop_CancelText = "Отменить"
			};
			modal_Close_Item.Ev_Cancel += Pages_Modal_logout_Ev_Cancel;
			modal_Close_Item.Ev_Ok += Page_Modal_StartCorrection_Ev_Ok;
			ModalDialog_Open(modal_Close_Item);
		}

		private void Page_Modal_StartCorrection_Ev_Ok(object sender, RoutedEventArgs e)
		{
			Dialog_Close();
			Page_Cleaning_Open();
		}

		private void Page_Corretion_Params_Ev_GoBack(object sender, RoutedEventArgs e)
		{
			Page_Diagnostic_Open();
		}

		private void Page_System_Ev_Component_Common_BlockHeader_DiskInformation_Click(object sender, RoutedEventArgs e)
		{
			Page_System_DisksInformation_Open();
		}

		private void Page_System_Ev_Component_Common_BlockHeader_WorkLoad_Click(object sender, RoutedEventArgs e)
		{
			Page_System_WorkLoad_Open();
		}

		private void Page_System_Ev_Diagnostic_Click(object sender, RoutedEventArgs e)
		{
			Page_Diagnostic_Open_AndStart();
		}

		private void Page_System_DisksInformation_Ev_GoBack_Button_Click(object sender, RoutedEventArgs e)
		{
			Page_System_Open();
		}

		private void Page_System_WorkLoad_Ev_GoBack_Button_Click(object sender, RoutedEventArgs e)
		{
			Page_System_Open();
		}
		#region Pages Opens
		/// <summary>
		/// Page openers share one pattern. Without page animations, content and history are set at
		/// once. With them, the overlay fades in, content is swapped after 100 ms (half the fade),
		/// and AnimateSwitching_End fades the overlay out. Each opener is async void, so callers
		/// continue before the swap; Home also resets the menu highlight and records itself as the
		/// diagnostic return target.
		/// </summary>
		public async void Page_Home_Open()
		{
			if (!_flag_first_start)
			{
				StopTimers_Os();
				if (!AppConfigWPF.Flag_PageAnimations)
				{
					MainWindow_Body.Content = page_Home;
					PreviousPage = ActivePage;
					PreviousPage_Diagnostic = Models_Enums.E_Pages.Page_Home;
					ActivePage = Models_Enums.E_Pages.Page_Home;
					return;
				}
				AnimateSwitching_Start();
				await Task.Delay(100);
			}
			else
			{
				_flag_first_start = false;
			}
			DisactiveAllMenuButton();
			MenuButton_Home.Button_DoActive();
			MainWindow_Body.Content = page_Home;
			PreviousPage = ActivePage;
			PreviousPage_Diagnostic = Models_Enums.E_Pages.Page_Home;
			ActivePage = Models_Enums.E_Pages.Page_Home;
			AnimateSwitching_End();
		}

		/// <summary>
		/// Clears any modal first, so it can be called from a modal's Ok handler. With the API
		/// down, the support modal shows and nothing switches. Only the animated path updates the
		/// menu highlight.
		/// </summary>
		public async void Page_Profile_Login_Open()
		{
			Dialog_Close();
			if (!AppConfigWPF.ApiEnabled)
			{
				var modal_Uknown_error_api = new Pages_Modal_Support();
				modal_Uknown_error_api.Ev_Close += (sender, e) =>
				{
					Dialog_Close();
				};
				ModalDialog_Open(modal_Uknown_error_api);
				return;
			}
			StopTimers_Os();
			if (!AppConfigWPF.Flag_PageAnimations)
			{
				MainWindow_Body.Content = page_Profile_Login;
				PreviousPage = ActivePage;
				ActivePage = Models_Enums.E_Pages.Page_Profile_Login;
				return;
			}
			DisactiveAllMenuButton();
			MenuButton_Profile.Button_DoActive();
			AnimateSwitching_Start();
			await Task.Delay(100);
			MainWindow_Body.Content = page_Profile_Login;
			PreviousPage = ActivePage;
			ActivePage = Models_Enums.E_Pages.Page_Profile_Login;
			AnimateSwitching_End();
		}
		/// <summary>
		/// Requires the API. On the animated path only, 100 ms after the fade-out starts, the
		/// subscription and unread notifications are refreshed.
		/// </summary>
		public async void Page_Profile_Open()
		{
			if (!AppConfigWPF.ApiEnabled)
			{
				var modal_Uknown_error_api = new Pages_Modal_Support();
				modal_Uknown_error_api.Ev_Close += (sender, e) =>
				{
					Dialog_Close();
				};
				ModalDialog_Open(modal_Uknown_error_api);
				return;
			}
			StopTimers_Os();
			if (!AppConfigWPF.Flag_PageAnimations)
			{
				MainWindow_Body.Content = page_Profile;
				PreviousPage = ActivePage;
				ActivePage = Models_Enums.E_Pages.Page_Profile;
				return;
			}
			AnimateSwitching_Start();
			await Task.Delay(100);
			MainWindow_Body.Content = page_Profile;
			PreviousPage = ActivePage;
			ActivePage = Models_Enums.E_Pages.Page_Profile;
			AnimateSwitching_End();
			await Task.Delay(100);
			page_Profile.Prop_SubscribeClient = AppDatas_Api.SubscribeClient;
			page_Profile.Prop_DataSource_Notifications = AppDatas_Api.List_Notifications_Unreaded;

		}
		/// <summary>
		/// Binds the full notification list just before the swap.
		/// </summary>
		public async void Page_Profile_Notifications_Open()
		{
			StopTimers_Os();
			if (!AppConfigWPF.Flag_PageAnimations)
			{
				page_Profile_Notifications.Prop_DataSource_Notifications = AppDatas_Api.List_Notifications;
				MainWindow_Body.Content = page_Profile_Notifications;
				PreviousPage = ActivePage;
				ActivePage = Models_Enums.E_Pages.Page_Profile_Notifications;
				return;
			}
			AnimateSwitching_Start();
			await Task.Delay(100);
			page_Profile_Notifications.Prop_DataSource_Notifications = AppDatas_Api.List_Notifications;
			MainWindow_Body.Content = page_Profile_Notifications;
			PreviousPage = ActivePage;
			ActivePage = Models_Enums.E_Pages.Page_Profile_Notifications;
			AnimateSwitching_End();
		}
		/// <summary>
		/// Binds the list of subscriptions just before the swap.
		/// </summary>
		public async void Page_Profile_Subscriptions_Open()
		{
			StopTimers_Os();
			if (!AppConfigWPF.Flag_PageAnimations)
			{
				page_Profile_Subscriptions.Prop_DataSource_SubscribeClients = AppDatas_Api.List_SubscribeClient;
				MainWindow_Body.Content = page_Profile_Subscriptions;
				PreviousPage = ActivePage;
				ActivePage = Models_Enums.E_Pages.Page_Profile_Subscriptions;
				return;
			}
			AnimateSwitching_Start();
			await Task.Delay(100);
			page_Profile_Subscriptions.Prop_DataSource_SubscribeClients = AppDatas_Api.List_SubscribeClient;
			MainWindow_Body.Content = page_Profile_Subscriptions;
			PreviousPage = ActivePage;
			ActivePage = Models_Enums.E_Pages.Page_Profile_Subscriptions;
			AnimateSwitching_End();
		}

		public async void Page_AiChat_Open()
		{
			StopTimers_Os();
			if (!AppConfigWPF.Flag_PageAnimations)
			{
				MainWindow_Body.Content = page_AiChat;
				PreviousPage = ActivePage;
				ActivePage = Models_Enums.E_Pages.Page_AiChat_Chat;
				return;
			}
			AnimateSwitching_Start();
			await Task.Delay(100);
			MainWindow_Body.Content = page_AiChat;
			PreviousPage = ActivePage;
			ActivePage = Models_Enums.E_Pages.Page_AiChat_Chat;
			AnimateSwitching_End();
		}
		/// <summary>
		/// Requires the API. It refreshes local reports and talks, highlights the help button and
		/// records Support as the diagnostic return target.
		/// </summary>
		public async void Page_Support_Open()
		{
			if (!AppConfigWPF.ApiEnabled)
			{
				var modal_Uknown_error_api = new Pages_Modal_Support();
				modal_Uknown_error_api.Ev_Close += (sender, e) =>
				{
					Dialog_Close();
				};
				ModalDialog_Open(modal_Uknown_error_api);
				return;
			}
			StopTimers_Os();
			page_Support.Prop_List_Reports = AppVars.List_LocalReports;
			if (!AppConfigWPF.Flag_PageAnimations)
			{
				DisactiveAllMenuButton();
				MenuButton_Help.Button_DoActive();
				page_Support.Prop_DataSource_Talks = AppDatas_Api.List_Talks;
				MainWindow_Body.Content = page_Support;
				PreviousPage = ActivePage;
				PreviousPage_Diagnostic = Models_Enums.E_Pages.Page_Support;
				ActivePage = Models_Enums.E_Pages.Page_Support;
				return;
			}
			AnimateSwitching_Start();
			await Task.Delay(100);
			DisactiveAllMenuButton();
			MenuButton_Help.Button_DoActive();
			page_Support.Prop_DataSource_Talks = AppDatas_Api.List_Talks;
			MainWindow_Body.Content = page_Support;
			PreviousPage = ActivePage;
			PreviousPage_Diagnostic = Models_Enums.E_Pages.Page_Support;
			ActivePage = Models_Enums.E_Pages.Page_Support;
			AnimateSwitching_End();
		}
		/// <summary>
		/// StopTimers_Os stops the disk timer with the others, and the timer is started again right
		/// after for this page.
		/// </summary>
		public async void Page_System_Open()
		{
			StopTimers_Os();
			Data_Timer_Os_Disk.Start();
			if (!AppConfigWPF.Flag_PageAnimations)
			{
				DisactiveAllMenuButton();
				MenuButton_System.Button_DoActive();
				MainWindow_Body.Content = page_System;
				PreviousPage = ActivePage;
				PreviousPage_Diagnostic = Models_Enums.E_Pages.Page_System;
				ActivePage = Models_Enums.E_Pages.Page_System;
				return;
			}
			AnimateSwitching_Start();
			await Task.Delay(100);
			DisactiveAllMenuButton();
			MenuButton_System.Button_DoActive();
			MainWindow_Body.Content = page_System;
			PreviousPage = ActivePage;
			PreviousPage_Diagnostic = Models_Enums.E_Pages.Page_System;
			ActivePage = Models_Enums.E_Pages.Page_System;
			AnimateSwitching_End();
		}
		/// <summary>
		/// Same disk-timer restart as the System page, for the disk details view.
		/// </summary>
		public async void Page_System_DisksInformation_Open()
		{
			StopTimers_Os();
			Data_Timer_Os_Disk.Start();
			if (!AppConfigWPF.Flag_PageAnimations)
			{
				MainWindow_Body.Content = page_System_DisksInformation;
				PreviousPage = ActivePage;
				ActivePage = Models_Enums.E_Pages.Page_System_DisksInformation;
				return;
			}
			AnimateSwitching_Start();
			await Task.Delay(100);
			MainWindow_Body.Content = page_System_DisksInformation;
			PreviousPage = ActivePage;
			ActivePage = Models_Enums.E_Pages.Page_System_DisksInformation;
			AnimateSwitching_End();
		}
		public async void Page_System_WorkLoad_Open()
		{
			StopTimers_Os();
			if (!AppConfigWPF.Flag_PageAnimations)
			{
				MainWindow_Body.Content = page_System_WorkLoad;
				PreviousPage = ActivePage;
				ActivePage = Models_Enums.E_Pages.Page_System_WorkLoad;
				return;
			}
			AnimateSwitching_Start();
			await Task.Delay(100);
			MainWindow_Body.Content = page_System_WorkLoad;
			PreviousPage = ActivePage;
			ActivePage = Models_Enums.E_Pages.Page_System_WorkLoad;
			AnimateSwitching_End();
		}
		/// <summary>
		/// Starts the network-processes timer only if it is not already running.
		/// </summary>
		public async void Page_Browsers_Open()
		{
			StopTimers_Os();
			if (!Data_Timer_Network_Processes.Prop_IsStarted)
			{
				Data_Timer_Network_Processes.Start();
			}
			if (!AppConfigWPF.Flag_PageAnimations)
			{
				DisactiveAllMenuButton();
				MenuButton_Browsers.Button_DoActive();
				MainWindow_Body.Content = page_Browsers;
				PreviousPage = ActivePage;
				PreviousPage_Diagnostic = Models_Enums.E_Pages.Page_Browsers;
				ActivePage = Models_Enums.E_Pages.Page_Browsers;
				return;
			}
			AnimateSwitching_Start();
			await Task.Delay(100);
			DisactiveAllMenuButton();
			MenuButton_Browsers.Button_DoActive();
			MainWindow_Body.Content = page_Browsers;
			PreviousPage = ActivePage;
			PreviousPage_Diagnostic = Models_Enums.E_Pages.Page_Browsers;
			ActivePage = Models_Enums.E_Pages.Page_Browsers;
			AnimateSwitching_End();
		}
		/// <summary>
		/// The non-animated path clears every menu highlight, while the animated path leaves it as
		/// it was.
		/// </summary>
		public async void Page_Browsers_NetworkControl_Open()
		{
			StopTimers_Os();
			if (!Data_Timer_Network_Processes.Prop_IsStarted)
			{
				Data_Timer_Network_Processes.Start();
			}
			if (!AppConfigWPF.Flag_PageAnimations)
			{
				DisactiveAllMenuButton();
				MainWindow_Body.Content = page_Browsers_NetworkControl;
				PreviousPage = ActivePage;
				ActivePage = Models_Enums.E_Pages.Page_Browsers_NetworkControl;
				return;
			}
			AnimateSwitching_Start();
			await Task.Delay(100);
			MainWindow_Body.Content = page_Browsers_NetworkControl;
			PreviousPage = ActivePage;
			ActivePage = Models_Enums.E_Pages.Page_Browsers_NetworkControl;
			AnimateSwitching_End();
		}

		/// <summary>
		/// Data_Timer_Network is not stopped by StopTimers_Os, and it is started here regardless.
		/// </summary>
		public async void Page_Browsers_WiFiDetail_Open()
		{
			StopTimers_Os();
			Data_Timer_Network.Start();
			if (!AppConfigWPF.Flag_PageAnimations)
			{
				MainWindow_Body.Content = page_Browsers_WiFiDetaled;
				PreviousPage = ActivePage;
				ActivePage = Models_Enums.E_Pages.Page_Browsers_WiFiDetaled;
				return;
			}
			AnimateSwitching_Start();
			await Task.Delay(100);
			MainWindow_Body.Content = page_Browsers_WiFiDetaled;
			PreviousPage = ActivePage;
			ActivePage = Models_Enums.E_Pages.Page_Browsers_WiFiDetaled;
			AnimateSwitching_End();
		}
		/// <summary>
		/// Starts the five timers that feed the program lists. StopTimers_Os stops four of them
		/// when another page opens and leaves the current-user process timer running.
		/// </summary>
		public async void Page_Programms_Open()
		{
			StopTimers_Os();
			Data_Timer_Programms_Installed_Rarely.Start();
			Data_Timer_Programms_Autorun.Start();
			Data_Timer_Programms_Processes_User.Start();
			Data_Timer_Programms_Processes.Start();
			Data_Timer_Programms_Services.Start();
			if (!AppConfigWPF.Flag_PageAnimations)
			{
				MainWindow_Body.Content = page_Programms;
				PreviousPage = ActivePage;
				PreviousPage_Diagnostic = Models_Enums.E_Pages.Page_Programms;
				ActivePage = Models_Enums.E_Pages.Page_Programms;
				return;
			}
			AnimateSwitching_Start();
			await Task.Delay(100);
			MainWindow_Body.Content = page_Programms;
			PreviousPage = ActivePage;
			PreviousPage_Diagnostic = Models_Enums.E_Pages.Page_Programms;
			ActivePage = Models_Enums.E_Pages.Page_Programms;
			AnimateSwitching_End();
		}
		public async void Page_Diagnostic_Open()
		{
			StopTimers_Os();
			if (!AppConfigWPF.Flag_PageAnimations)
			{
				MainWindow_Body.Content = page_Diagnostic;
				PreviousPage = ActivePage;
				ActivePage = Models_Enums.E_Pages.Page_Diagnostic;
				return;
			}
			AnimateSwitching_Start();
			await Task.Delay(100);
			MainWindow_Body.Content = page_Diagnostic;
			PreviousPage = ActivePage;
			ActivePage = Models_Enums.E_Pages.Page_Diagnostic;
			AnimateSwitching_End();
		}
		/// <summary>
		/// Opens the diagnostic page and starts a run. On the animated path the browser check below
		/// runs after the 100 ms delay. If any browser is selected in the diagnostic parameters,
		/// the user must confirm first: Cancel goes back through the history and Ok starts the
		/// diagnostic.
		/// </summary>
		public async void Page_Diagnostic_Open_AndStart()
		{
			StopTimers_Os();
			if (!AppConfigWPF.Flag_PageAnimations)
			{
				MainWindow_Body.Content = page_Diagnostic;
				PreviousPage = ActivePage;
				ActivePage = Models_Enums.E_Pages.Page_Diagnostic;
			}
			else
			{
				AnimateSwitching_Start();
				await Task.Delay(100);
				MainWindow_Body.Content = page_Diagnostic;
				PreviousPage = ActivePage;
				ActivePage = Models_Enums.E_Pages.Page_Diagnostic;
				AnimateSwitching_End();
			}
			if (AppVars.Diagnostic_Params.Browser_Chrome != null || AppVars.Diagnostic_Params.Browser_Edge != null || AppVars.Diagnostic_Params.Browser_Firefox != null || AppVars.Diagnostic_Params.Browser_Opera != null || AppVars.Diagnostic_Params.Browser_Yandex != null)
			{
				var pages_Modal_BrowsersClosing = new ModalWindow_Close()
				{
					Prop_TitleText = "Внимание",
					Prop_ContentText = "Перед проверкой будут завершена работа всех браузеров, вы уверены, что хотите продолжить?",
					Prop_OkText = "Да",
					Prop_CancelText = "Отменить",
				};
				pages_Modal_BrowsersClosing.Ev_Cancel += (sender, e) =>
				{
					Dialog_Close();
					Open_PrevPage();
				};
				pages_Modal_BrowsersClosing.Ev_Ok += (sender, e) =>
				{
					Dialog_Close();
					page_Diagnostic.Start();
				};
				ModalDialog_Open(pages_Modal_BrowsersClosing);
			}
			else
			{
				page_Diagnostic.Start();
			}
		}

		/// <summary>
		/// Opens the diagnostic parameters page, recorded in the history as
		/// Page_Diagnostic_Correction.
		/// </summary>
		public async void Page_Diagnostic_Correction_Open()
		{
			StopTimers_Os();
			if (!AppConfigWPF.Flag_PageAnimations)
			{
				MainWindow_Body.Content = page_Diagnostic_Params;
				PreviousPage = ActivePage;
				ActivePage = Models_Enums.E_Pages.Page_Diagnostic_Correction;
				return;
			}
			AnimateSwitching_Start();
			await Task.Delay(100);
			MainWindow_Body.Content = page_Diagnostic_Params;
			PreviousPage = ActivePage;
			ActivePage = Models_Enums.E_Pages.Page_Diagnostic_Correction;
			AnimateSwitching_End();
		}
		public async void Page_ServersVPN_Open()
		{
			StopTimers_Os();
			if (!AppConfigWPF.Flag_PageAnimations)
			{
				MainWindow_Body.Content = page_ServersVPN;
				PreviousPage = ActivePage;
				ActivePage = Models_Enums.E_Pages.Page_ServersVPN;
				return;
			}
			AnimateSwitching_Start();
			await Task.Delay(100);
			MainWindow_Body.Content = page_ServersVPN;
			PreviousPage = ActivePage;
			ActivePage = Models_Enums.E_Pages.Page_ServersVPN;
			AnimateSwitching_End();
		}
		public async void Page_Corretion_Params_Open()
		{
			StopTimers_Os();
			if (!AppConfigWPF.Flag_PageAnimations)
			{
				MainWindow_Body.Content = page_Corretion_Params;
				PreviousPage = ActivePage;
				ActivePage = Models_Enums.E_Pages.Page_Correction_Params;
				return;
			}
			AnimateSwitching_Start();
			await Task.Delay(100);
			MainWindow_Body.Content = page_Corretion_Params;
			PreviousPage = ActivePage;
			ActivePage = Models_Enums.E_Pages.Page_Correction_Params;
			AnimateSwitching_End();
		}
		/// <summary>
		/// Starts the correction after the page is in place. On the animated path, Start runs while
		/// the fade-out is still in progress.
		/// </summary>
		public async void Page_Cleaning_Open()
		{
			StopTimers_Os();
			if (!AppConfigWPF.Flag_PageAnimations)
			{
				MainWindow_Body.Content = page_Correction;
				PreviousPage = ActivePage;
				ActivePage = Models_Enums.E_Pages.Page_Cleaning;
				page_Correction.Start();
				return;
			}
			AnimateSwitching_Start();
			await Task.Delay(100);
			MainWindow_Body.Content = page_Correction;
			PreviousPage = ActivePage;
			ActivePage = Models_Enums.E_Pages.Page_Cleaning;
			AnimateSwitching_End();
			page_Correction.Start();
		}
		/// <summary>
		/// Points the router page at the first router IP, or at an empty URL when none is known.
		/// </summary>
		public async void Page_RouterSettings_Open()
		{
			StopTimers_Os();
			if (!AppConfigWPF.Flag_PageAnimations)
			{
				page_RouterBrowser.Prop_URL = AppDatas_Os.NetInfo_Details.RoutersIps?.FirstOrDefault() ?? "";
				MainWindow_Body.Content = page_RouterBrowser;
				PreviousPage = ActivePage;
				ActivePage = Models_Enums.E_Pages.Page_RouterSettings;
				return;
			}
			AnimateSwitching_Start();
			await Task.Delay(100);
			page_RouterBrowser.Prop_URL = AppDatas_Os.NetInfo_Details.RoutersIps?.FirstOrDefault() ?? "";
			MainWindow_Body.Content = page_RouterBrowser;
			PreviousPage = ActivePage;
			ActivePage = Models_Enums.E_Pages.Page_RouterSettings;
			AnimateSwitching_End();
		}
		public async void Page_WiFiEnvironment_Open()
		{
			StopTimers_Os();
			if (!AppConfigWPF.Flag_PageAnimations)
			{
				MainWindow_Body.Content = page_Browsers_WiFiEnvironment;
				PreviousPage = ActivePage;
				ActivePage = Models_Enums.E_Pages.Page_Browsers_WiFiEnvironment;
				return;
			}
			AnimateSwitching_Start();
			await Task.Delay(100);
			MainWindow_Body.Content = page_Browsers_WiFiEnvironment;
			PreviousPage = ActivePage;
			ActivePage = Models_Enums.E_Pages.Page_Browsers_WiFiEnvironment;
			AnimateSwitching_End();
		}
		/// <summary>
		/// Builds the report list and text from AppVars.Correction_Report before switching.
		/// </summary>
		public async void Page_FullReport_Open()
		{
			StopTimers_Os();
			Action_ReportBuilder action_ReportBuilder = new Action_ReportBuilder();
			var (Datas_List, Datas_Str) = action_ReportBuilder.GetDatas(AppVars.Correction_Report);
			page_Diagnostic_Report.Prop_listItem = Datas_List;
			page_Diagnostic_Report.Prop_ReportStr = Datas_Str;
			if (!AppConfigWPF.Flag_PageAnimations)
			{
				MainWindow_Body.Content = page_Diagnostic_Report;
				PreviousPage = ActivePage;
				ActivePage = Models_Enums.E_Pages.Page_FullReport;
				return;
			}
			AnimateSwitching_Start();
			await Task.Delay(100);
			MainWindow_Body.Content = page_Diagnostic_Report;
			PreviousPage = ActivePage;
			ActivePage = Models_Enums.E_Pages.Page_FullReport;
			AnimateSwitching_End();
		}
		/// <summary>
		/// The three strings are shown as given, and the chat button is enabled only for a
		/// logged-in user.
		/// </summary>
		public async void Page_Diagnostic_Result_Open(string System_Result, string Browsers_Result, string Programm_Result)
		{
			if (!AppConfigWPF.Flag_PageAnimations)
			{
				page_Diagnostic_Result.Prop_Browsers_Result = Browsers_Result;
				page_Diagnostic_Result.Prop_Programm_Result = Programm_Result;
				page_Diagnostic_Result.Prop_System_Result = System_Result;
				page_Diagnostic_Result.Prop_ChatButton_Enabled = AppConfigWPF.IsLogined;
				MainWindow_Body.Content = page_Diagnostic_Result;
				PreviousPage = ActivePage;
				ActivePage = Models_Enums.E_Pages.Page_Diagnostic_Result;
				return;
			}
			AnimateSwitching_Start();
			await Task.Delay(100);
			page_Diagnostic_Result.Prop_Browsers_Result = Browsers_Result;
			page_Diagnostic_Result.Prop_Programm_Result = Programm_Result;
			page_Diagnostic_Result.Prop_System_Result = System_Result;
			page_Diagnostic_Result.Prop_ChatButton_Enabled = AppConfigWPF.IsLogined;
			MainWindow_Body.Content = page_Diagnostic_Result;
			PreviousPage = ActivePage;
			ActivePage = Models_Enums.E_Pages.Page_Diagnostic_Result;
			AnimateSwitching_End();
		}

		/// <summary>
		/// Removing and then adding the back handler keeps exactly one subscription across repeated
		/// opens. Removing a handler that is not attached does nothing.
		/// </summary>
		public async void Page_WebBrowser_Open(string Title, string Description, string Url)
		{
			if (!AppConfigWPF.Flag_PageAnimations)
			{
				page_WebBrowser.Prop_Title = Title;
				page_WebBrowser.Prop_Description = Description;
				page_WebBrowser.Prop_URL = Url;
				page_WebBrowser.Prop_Zoom = 1;
				page_WebBrowser.Ev_GoBack -= Page_WebBrowser_Ev_GoBack;
				page_WebBrowser.Ev_GoBack += Page_WebBrowser_Ev_GoBack;
				MainWindow_Body.Content = page_WebBrowser;
				PreviousPage = ActivePage;
				ActivePage = Models_Enums.E_Pages.Page_WebBrowser;
				return;
			}
			AnimateSwitching_Start();
			await Task.Delay(100);
			page_WebBrowser.Prop_Title = Title;
			page_WebBrowser.Prop_Description = Description;
			page_WebBrowser.Prop_URL = Url;
			page_WebBrowser.Prop_Zoom = 1;
			page_WebBrowser.Ev_GoBack -= Page_WebBrowser_Ev_GoBack;
			page_WebBrowser.Ev_GoBack += Page_WebBrowser_Ev_GoBack;
			MainWindow_Body.Content = page_WebBrowser;
			PreviousPage = ActivePage;
			ActivePage = Models_Enums.E_Pages.Page_WebBrowser;
			AnimateSwitching_End();
		}

		/// <summary>
		/// Back returns through the one-step history.
		/// </summary>
		private void Page_WebBrowser_Ev_GoBack(object sender, RoutedEventArgs e)
		{
			Open_PrevPage();
		}

		public async void Page_AppParams_Open()
		{
			if (!AppConfigWPF.Flag_PageAnimations)
			{
				MainWindow_Body.Content = page_AppParams;
				PreviousPage = ActivePage;
				ActivePage = Models_Enums.E_Pages.Page_AppParams;
				return;
			}
			AnimateSwitching_Start();
			await Task.Delay(100);
			MainWindow_Body.Content = page_AppParams;
			PreviousPage = ActivePage;
			ActivePage = Models_Enums.E_Pages.Page_AppParams;
			AnimateSwitching_End();
		}
		public async void Page_Accounts_Open()
		{
			if (!AppConfigWPF.Flag_PageAnimations)
			{
				MainWindow_Body.Content = page_Accounts;
				PreviousPage = ActivePage;
				ActivePage = Models_Enums.E_Pages.Page_Accounts;
				return;
			}
			AnimateSwitching_Start();
			await Task.Delay(100);
			MainWindow_Body.Content = page_Accounts;
			PreviousPage = ActivePage;
			ActivePage = Models_Enums.E_Pages.Page_Accounts;
			AnimateSwitching_End();
		}

		/// <summary>
		/// Reopens the page stored in PreviousPage. Values without a case, such as Page_WebBrowser,
		/// Page_AppParams and Page_Diagnostic_Result, leave the current page in place. Each opener
		/// overwrites PreviousPage, so two backs in a row toggle between two pages.
		/// </summary>
		public void Open_PrevPage()
		{
			switch (PreviousPage)
			{
				case Models_Enums.E_Pages.Page_Home:
					{
						this.Page_Home_Open();
					}
					break;
				case Models_Enums.E_Pages.Page_System:
					{
						this.Page_System_Open();
					}
					break;
				case Models_Enums.E_Pages.Page_Browsers:
					{
						this.Page_Browsers_Open();
					}
					break;
				case Models_Enums.E_Pages.Page_Programms:
					{
						this.Page_Programms_Open();
					}
					break;
				case Models_Enums.E_Pages.Page_AiChat:
					{
						this.Page_AiChat_Open();
					}
					break;
				case Models_Enums.E_Pages.Page_Support:
					{
						this.Page_Support_Open();
					}
					break;
				case Models_Enums.E_Pages.Page_Profile_Login:
					{
						this.Page_Profile_Login_Open();
					}
					break;
				case Models_Enums.E_Pages.Page_Profile:
					{
						this.Page_Profile_Open();
					}
					break;
				case Models_Enums.E_Pages.Page_Profile_Notifications:
					{
						this.Page_Profile_Notifications_Open();
					}
					break;
				case Models_Enums.E_Pages.Page_Profile_Subscriptions:
					{
						this.Page_Profile_Subscriptions_Open();
					}
					break;
				case Models_Enums.E_Pages.Page_AiChat_CheckSubscribe:
					{
						this.Page_AiChat_CheckSubscribe_Open();
					}
					break;
				case Models_Enums.E_Pages.Page_AiChat_Chat:
					{
						this.Page_AiChat_Open();
					}
					break;
				case Models_Enums.E_Pages.Page_System_DisksInformation:
					{
						this.Page_System_DisksInformation_Open();
					}
					break;
				case Models_Enums.E_Pages.Page_System_WorkLoad:
					{
						this.Page_System_WorkLoad_Open();
					}
					break;
				case Models_Enums.E_Pages.Page_Browsers_NetworkControl:
					{
						this.Page_Browsers_NetworkControl_Open();
					}
					break;
				case Models_Enums.E_Pages.Page_Browsers_WiFiDetaled:
					{
						this.Page_Browsers_WiFiDetail_Open();
					}
					break;
				case Models_Enums.E_Pages.Page_Diagnostic:
					{
						this.Page_Diagnostic_Open();
					}
					break;
				case Models_Enums.E_Pages.Page_Diagnostic_Correction:
					{
						this.Page_Diagnostic_Correction_Open();
					}
					break;
				case Models_Enums.E_Pages.Page_ServersVPN:
					{
						this.Page_ServersVPN_Open();
					}
					break;
				case Models_Enums.E_Pages.Page_Correction_Params:
					{
						this.Page_Corretion_Params_Open();
					}
					break;
				case Models_Enums.E_Pages.Page_Cleaning:
					{
						this.Page_Cleaning_Open();
					}
					break;
				case Models_Enums.E_Pages.Page_RouterSettings:
					{
						this.Page_RouterSettings_Open();
					}
					break;
				case Models_Enums.E_Pages.Page_Browsers_WiFiEnvironment:
					{
						this.Page_WiFiEnvironment_Open();
					}
					break;
				case Models_Enums.E_Pages.Page_FullReport:
					{
						this.Page_FullReport_Open();
					}
					break;
				case Models_Enums.E_Pages.Page_Accounts:
					{
						this.Page_Accounts_Open();
					}
					break;
			}
		}

		#endregion

		#region Operation of data and databases
		/// <summary>
		/// Attaches the report-change handler to the shared report builder; each call adds another
		/// subscription.
		/// </summary>
		public void Init_Actions()
		{
			Data_Action_ReportBuilder.Ev_ReportsChanged += Action_ReportBuilder_Ev_ReportsChanged;
		}

		/// <summary>
		/// Refreshes the support page's report list on the UI thread.
		/// </summary>
		private void Action_ReportBuilder_Ev_ReportsChanged(object? sender, EventArgs e)
		{
			Dispatcher.Invoke(() =>
			{
				page_Support.Prop_List_Reports = AppVars.List_LocalReports;
			});
		}

		/// <summary>
		/// Creates every timer, attaches its handlers and only then starts it. Calling this again
		/// replaces the instances held in the static fields. Some timers start with Start and
		/// others with Start_Once, and Data_Timer_Talks_AI and Data_Timer_Status are started here
		/// and again, once each, after login.
		/// </summary>
		public void Init_Timers()
		{
			Data_Timer_InternetEnabled = new Timer_InternetEnabled();
			Data_Timer_InternetEnabled.Ev_Enabled += Timer_InternetEnabled_Ev_Enabled;
			Data_Timer_InternetEnabled.Ev_Disabled += Timer_InternetEnabled_Ev_Disabled;
			Data_Timer_ApiEnabled = new Timer_ApiEnabled();
			Data_Timer_ApiEnabled.Ev_Normal += Timer_ApiEnabled_Ev_Normal;
			Data_Timer_ApiEnabled.Ev_Enabled += Timer_ApiEnabled_Ev_Enabled;
			Data_Timer_ApiEnabled.Ev_Disabled += Timer_ApiEnabled_Ev_Disabled;
			Data_Timer_ApiEnabled.Ev_Disabled_Inet += Timer_ApiEnabled_Ev_Disabled_Inet;
			Data_Timer_ApiEnabled.Ev_ListApiIsEmpty += Timer_ApiEnabled_Ev_ListApiIsEmpty;
			Data_Timer_ApiReset = new Timer_ApiReset();
			Data_Timer_ApiReset.Ev_Enabled += Data_Timer_ApiReset_Ev_Enabled;
			Data_Timer_FAQ = new Timer_FAQ();
			Data_Timer_FAQ.Ev_FAQUpdate += Timer_FAQ_Ev_FAQUpdate;
			Data_Timer_Network = new Timer_Network();
			Data_Timer_Network.Ev_Complete += Timer_Network_Ev_Complete;
			Data_Timer_Network_Processes = new Timer_Network_Processes();
			Data_Timer_Network_Processes.Ev_Complete += Timer_Process_Network_Ev_Complete;
			Data_Timer_Os = new Timer_Os();
			Data_Timer_Os.Ev_Complete += Timer_Os_Ev_Complete;
			Data_Timer_Os_Disk = new Timer_Os_Disk();
			Data_Timer_Os_Disk.Ev_Complete += Timer_Os_Disk_Ev_Complete;
			Data_Timer_Programms_Autorun = new Timer_Programms_Autorun();
			Data_Timer_Programms_Autorun.Ev_Complete += Timer_Programms_Autorun_Ev_Complete;
			Data_Timer_Programms_Installed = new Timer_Programms_Installed();
			Data_Timer_Programms_Installed.Ev_Complete += Data_Timer_Programms_Installed_Ev_Complete;
			Data_Timer_Programms_Installed_Rarely = new Timer_Programms_Installed_Rarely();
			Data_Timer_Programms_Installed_Rarely.Ev_Complete += Timer_Programms_Installed_Rarely_Ev_Complete;
			Data_Timer_Programms_Processes = new Timer_Programms_Processes();
			Data_Timer_Programms_Processes.Ev_Complete += Timer_Programms_Processes_Ev_Complete;
			Data_Timer_Programms_Processes_User = new Timer_Programms_Processes_User();
			Data_Timer_Programms_Processes_User.Ev_Complete += Data_Timer_Programms_Processes_User_Ev_Complete;
			Data_Timer_Programms_Services = new Timer_Programms_Services();
			Data_Timer_Programms_Services.Ev_Complete += Timer_Programms_Services_Ev_Complete;
			Data_Timer_Status = new Timer_Status();
			Data_Timer_Status.Ev_DevicesUpdate += Timer_Status_Ev_DevicesUpdate;
			Data_Timer_Status.Ev_SubscribeUpdate += Timer_Status_Ev_SubscribeUpdate;
			Data_Timer_Status.Ev_NotificationsUpdate += Timer_Status_Ev_NotificationsUpdate;
			Data_Timer_Status.Ev_TalksUpdate += Timer_Status_Ev_TalksUpdate;
			Data_Timer_Status.Ev_VpnServersUpdate += Timer_Status_Ev_VpnServersUpdate;
			Data_Timer_Status.Ev_Logout += Timer_Status_Ev_Logout;
			Data_Timer_Status.Ev_DelMessages += Data_Timer_Status_Ev_DelMessages;
			Data_Timer_Talks_AI = new Timer_Talks_AI();
			Data_Timer_Talks_AI.Ev_TalksUpdate += Timer_Talks_AI_Ev_TalksUpdate;
			Data_Timer_UpdateVpnStatus = new Timer_UpdateVpnStatus();
			Data_Timer_UpdateVpnStatus.Ev_Update += Data_Timer_UpdateVpnStatus_Ev_Update;
			Data_Timer_VlessEnabled = new Timer_VpnEnabled();
			Data_Timer_VlessEnabled.Ev_Enabled += Timer_VlessEnabled_Ev_Enabled;
			Data_Timer_VlessEnabled.Ev_Disabled += Timer_VlessEnabled_Ev_Disabled;
			Data_Timer_InternetEnabled.Start();
			Data_Timer_ApiEnabled.Start();
			Data_Timer_Status.Start();
			Data_Timer_Talks_AI.Start();
			Data_Timer_ApiReset.Start();
			Data_Timer_UpdateVpnStatus.Start();
			//Background
			Data_Timer_Network.Start();
			Data_Timer_Network_Processes.Start_Once();
			Data_Timer_Os.Start();
			Data_Timer_Os_Disk.Start();
			Data_Timer_Programms_Autorun.Start_Once();
			Data_Timer_Programms_Installed.Start_Once();
			Data_Timer_Programms_Installed_Rarely.Start_Once();
			Data_Timer_Programms_Processes.Start_Once();
			Data_Timer_Programms_Processes_User.Start_Once();
			Data_Timer_Programms_Services.Start_Once();
			Data_Timer_FAQ.Start_Once();
			Data_Timer_VlessEnabled.Start();
		}

		/// <summary>
		/// The status timer passes the deleted message IDs as the sender. Any sender that is not a
		/// List&lt;int&gt; is ignored.
		/// </summary>
		private void Data_Timer_Status_Ev_DelMessages(object sender, RoutedEventArgs e)
		{
			Dispatcher.Invoke(() =>
			{
				if (sender is List<int> arr)
				{
					foreach (int id in arr)
					{
						page_AiChat.DelByID(id);
					}
				}
			});
		}

		/// <summary>
		/// Stops page-specific timers before another page opens. The network-processes timer is
		/// stopped only when its Prop_IsStarted_Once flag is false. The disk, rarely-installed,
		/// autorun, process and service timers are stopped unconditionally. Requires Init_Timers to
		/// have run.
		/// </summary>
		public static void StopTimers_Os()
		{
			if (!Data_Timer_Network_Processes.Prop_IsStarted_Once)
			{
				Data_Timer_Network_Processes.Stop();
			}
			Data_Timer_Os_Disk.Stop();
			Data_Timer_Programms_Installed_Rarely.Stop();
			Data_Timer_Programms_Autorun.Stop();
			Data_Timer_Programms_Processes.Stop();
			Data_Timer_Programms_Services.Stop();
		}
		#region Timers
		private void Timer_ApiEnabled_Ev_ListApiIsEmpty(object? sender, EventArgs e)
		{
			Dispatcher.Invoke(() =>
			{
			});
		}

		/// <summary>
		/// The indicator handlers change state and hint only when the state actually differs, so
		/// repeated ticks leave the indicator alone.
		/// </summary>
		private void Timer_ApiEnabled_Ev_Normal(object? sender, EventArgs e)
		{
			Dispatcher.Invoke(() =>
			{
				if (Indicator_Api.Prop_State != ENetworkIndicatorState.OK)
				{
					Indicator_Api.Prop_State = ENetworkIndicatorState.OK;
					Indicator_Api.Prop_Hint = "Состояние подключения к Api: Доступно";
				}
			});
		}

		/// <summary>
		/// When the API comes back, this also closes whatever modal is open, not only the
		/// technical-works one.
		/// </summary>
		private void Timer_ApiEnabled_Ev_Enabled(object? sender, EventArgs e)
		{
			Dispatcher.Invoke(() =>
			{
				Dialog_Close();
				if (Indicator_Api.Prop_State != ENetworkIndicatorState.OK)
				{
					Indicator_Api.Prop_State = ENetworkIndicatorState.OK;
					Indicator_Api.Prop_Hint = "Состояние подключения к Api: Доступно";
				}
			});
		}
		/// <summary>
		/// When the API is closed, the technical-works modal opens with blur. Its Close event or
		/// either API-enabled event closes it again.
		/// </summary>
		private void Timer_ApiEnabled_Ev_Disabled(object? sender, EventArgs e)
		{
			Dispatcher.Invoke(() =>
			{
				ModalDialog_Open(page_Modal_TechnicalWorks, true);
				if (Indicator_Api.Prop_State != ENetworkIndicatorState.Warn)
				{
					Indicator_Api.Prop_State = ENetworkIndicatorState.Warn;
					Indicator_Api.Prop_Hint = "Состояние подключения к Api: Закрыто";
				}
			});
		}
		/// <summary>
		/// API unreachable because the internet is down: the indicator shows the error state and no
		/// modal opens.
		/// </summary>
		private void Timer_ApiEnabled_Ev_Disabled_Inet(object? sender, EventArgs e)
		{
			Dispatcher.Invoke(() =>
			{
				if (Indicator_Api.Prop_State != ENetworkIndicatorState.Err)
				{
					Indicator_Api.Prop_State = ENetworkIndicatorState.Err;
					Indicator_Api.Prop_Hint = "Состояние подключения к Api: Недоступно";
				}
			});
		}
		/// <summary>
		/// Handled exactly like Timer_ApiEnabled_Ev_Enabled.
		/// </summary>
		private void Data_Timer_ApiReset_Ev_Enabled(object? sender, EventArgs e)
		{
			Dispatcher.Invoke(() =>
			{
				Dialog_Close();
				if (Indicator_Api.Prop_State != ENetworkIndicatorState.OK)
				{
					Indicator_Api.Prop_State = ENetworkIndicatorState.OK;
					Indicator_Api.Prop_Hint = "Состояние подключения к Api: Доступно";
				}
			});
		}
		/// <summary>
		/// Replaces the FAQ modal's list with the fetched items.
		/// </summary>
		private void Timer_FAQ_Ev_FAQUpdate(List<CFaq> List_NewMessages)
		{
			Dispatcher.Invoke(() =>
			{
				pages_Modal_FAQ.Prop_List = List_NewMessages;
			});
		}
		private void Timer_InternetEnabled_Ev_Enabled(object? sender, EventArgs e)
		{
			Dispatcher.Invoke(() =>
			{
				if (Indicator_Inet.Prop_State != ENetworkIndicatorState.OK)
				{
					Indicator_Inet.Prop_State = ENetworkIndicatorState.OK;
					Indicator_Inet.Prop_Hint = "Состояние подключения к интернет: Доступен";
				}
			});
		}
		/// <summary>
		/// Only on the transition into the error state, and with auto-VPN on, NextWorkingVPN looks
		/// for another server. It runs asynchronously while the indicator updates.
		/// </summary>
		private void Timer_InternetEnabled_Ev_Disabled(object? sender, EventArgs e)
		{
			Dispatcher.Invoke(() =>
			{
				if (Indicator_Inet.Prop_State != ENetworkIndicatorState.Err)
				{
					//Сюда добавляю переключение VPN
					if (AppConfigWPF.Flag_AutoVPN)
					{
						NextWorkingVPN();
					}
					Indicator_Inet.Prop_State = ENetworkIndicatorState.Err;
					Indicator_Inet.Prop_Hint = "Состояние подключения к интернет: Недоступен";
				}
			});
		}
		/// <summary>
		/// Fills the network blocks from AppDatas_Os. No IP addresses means Disconnected. Otherwise
		/// a connected Wi-Fi gives WiFi mode with SSID and password, and anything else gives
		/// Ethernet. The Wi-Fi buttons, mode and channel depend on a Wi-Fi adapter being present,
		/// and the router button on a non-empty router list.
		/// </summary>
		private void Timer_Network_Ev_Complete(object? sender, EventArgs e)
		{
			Dispatcher.Invoke(() =>
			{
				page_Browsers.Control_InternetParams_WiFi.Prop_Provider = AppDatas_Os.NetInfo_Details.ISP_Provider;
				page_Browsers.Control_InternetParams_WiFi.Prop_Ip = AppDatas_Os.NetInfo_Details.IP_Addresses_str;
				page_Browsers.Control_InternetParams_WiFi.Prop_Gateway = AppDatas_Os.NetInfo_Details.GateWayIps_str;
				if (AppDatas_Os.NetInfo_Details.IP_Addresses == null || AppDatas_Os.NetInfo_Details.IP_Addresses.Count == 0)
				{
					page_Home.Prop_Mode_InternetBlocks = Models_Enums.EInternetBlocks.Disconnected;
					page_Browsers.Prop_Mode_InternetBlocks = Models_Enums.EInternetBlocks.Disconnected;
					page_Browsers.Control_InternetParams_WiFi.Prop_Type = "Отсутствует";
				}
				else
				{
					if (AppDatas_Os.NetInfo_Details.Wifi_Flag_Connected)
					{
						page_Home.Prop_Mode_InternetBlocks = Models_Enums.EInternetBlocks.WiFi;
						page_Browsers.Prop_Mode_InternetBlocks = Models_Enums.EInternetBlocks.WiFi;
						page_Browsers.Control_InternetParams_WiFi.Prop_Type = "WiFi";
						page_Home.Control_Internet_WiFi.Prop_NetworkName = AppDatas_Os.NetInfo_Details.Wifi_SSID ?? "";
						page_Browsers.Control_Internet_WiFi.Prop_NetworkName = AppDatas_Os.NetInfo_Details.Wifi_SSID ?? "";
						page_Home.Control_Internet_WiFi.Prop_Password = AppDatas_Os.NetInfo_Details.Wifi_Password;
						page_Browsers.Control_Internet_WiFi.Prop_Password = AppDatas_Os.NetInfo_Details.Wifi_Password;
					}
					else
					{
						page_Browsers.Control_InternetParams_WiFi.Prop_Type = "Локальная сеть";

						page_Home.Prop_Mode_InternetBlocks = Models_Enums.EInternetBlocks.Ethernet;
						page_Browsers.Prop_Mode_InternetBlocks = Models_Enums.EInternetBlocks.Ethernet;
					}
					page_Browsers.Control_InternetParams_WiFi.Prop_Gateway = AppDatas_Os.NetInfo_Details.GateWayIps_str;
				}
				if (AppDatas_Os.NetInfo_Details.Wifi_Flag_Present)
				{
					page_Browsers.Control_InternetParams_WiFi.Button_Wifi_Details.Visibility = Visibility.Visible;
					page_Browsers.Control_InternetParams_WiFi.Button_Wifi.Visibility = Visibility.Visible;
					page_Browsers.Control_InternetParams_WiFi.Prop_Mode = AppDatas_Os.NetInfo_Details.Wifi_Mode ?? "";
					page_Browsers.Control_InternetParams_WiFi.Prop_Channel = AppDatas_Os.NetInfo_Details.Wifi_Chanel ?? "";
				}
				else
				{
					page_Browsers.Control_InternetParams_WiFi.Button_Wifi_Details.Visibility = Visibility.Collapsed;
					page_Browsers.Control_InternetParams_WiFi.Button_Wifi.Visibility = Visibility.Collapsed;
					page_Browsers.Control_InternetParams_WiFi.Prop_Mode = "";
					page_Browsers.Control_InternetParams_WiFi.Prop_Channel = "";
				}
				if ((AppDatas_Os.NetInfo_Details.RoutersIps != null) && (AppDatas_Os.NetInfo_Details.RoutersIps.Count > 0))
				{
					page_Browsers.Control_InternetParams_WiFi.Prop_RouterButtonVisibility = true;
				}
				else
				{
					page_Browsers.Control_InternetParams_WiFi.Prop_RouterButtonVisibility = false;
				}
				page_Browsers_WiFiDetaled.Prop_Datas_Wifi = AppDatas_Os.NetInfo_List_Wifi;
				// Both band properties receive the same full Wi-Fi list.
				page_Browsers_WiFiEnvironment.Prop_Datas_2ghz = AppDatas_Os.NetInfo_List_Wifi;
				page_Browsers_WiFiEnvironment.Prop_Datas_5ghz = AppDatas_Os.NetInfo_List_Wifi;
			});
		}
		/// <summary>
		/// The Browsers page gets the per-process totals, and the network control page gets the
		/// full list.
		/// </summary>
		private void Timer_Process_Network_Ev_Complete(object? sender, EventArgs e)
		{
			Dispatcher.Invoke(() =>
			{
				page_Browsers.Prop_Datas_NetProcesses = AppDatas_Os.NetInfo_List_Processes_Summs;
				page_Browsers_NetworkControl.Prop_Datas_NetProcesses = AppDatas_Os.NetInfo_List_Processes;
			});
		}
		/// <summary>
		/// Updates the Home load indicators and the system info block, then redraws both graph
		/// views. The RAM size is shown with a unit suffix.
		/// </summary>
		private void Timer_Os_Ev_Complete(object? sender, EventArgs e)
		{
			Dispatcher.Invoke(() =>
			{
				page_Home.Indicator_Ram.Prop_Progress = AppDatas_Os.Ram_Load;
				page_Home.Indicator_CPU.Prop_Progress = AppDatas_Os.Cpu_Load;
				page_Home.Indicator_DiskC.Prop_Progress = AppDatas_Os.Disk_Load;
				page_System.Control_SysInfo.Prop_CPU = AppDatas_Os.Cpu_Name;
				page_System.Control_SysInfo.Prop_RAM = $"{AppDatas_Os.Ram_Size} ГБ.";
				page_System.Control_SysInfo.Prop_GPU = AppDatas_Os.Video_Name;
				page_System.Control_SysInfo.Prop_OS = AppDatas_Os.Os_Name;
				page_System.Control_SysInfo.Prop_OSDepth = AppDatas_Os.Os_Bit;
				page_System.UpdateGraphics();
				page_System_WorkLoad.UpdateGraphics();
			});
		}
		/// <summary>
		/// Both disk views receive the same disk list.
		/// </summary>
		private void Timer_Os_Disk_Ev_Complete(object? sender, EventArgs e)
		{
			Dispatcher.Invoke(() =>
			{
				page_System.Prop_List_Disks = AppDatas_Os.Disks;
				page_System_DisksInformation.Prop_List_Disks = AppDatas_Os.Disks;
			});
		}
		private void Data_Timer_Programms_Installed_Ev_Complete(object? sender, EventArgs e)
		{
			Dispatcher.Invoke(() =>
			{
				page_Programms.Comp_Installed.Prop_List_Programms = AppDatas_Os.List_Programms;
			});
		}
		private void Timer_Programms_Installed_Rarely_Ev_Complete(object? sender, EventArgs e)
		{
			Dispatcher.Invoke(() =>
			{
			});
		}

		private void Timer_Programms_Autorun_Ev_Complete(object? sender, EventArgs e)
		{
			Dispatcher.Invoke(() =>
			{
				page_Programms.Comp_AutoRun.Prop_List_Autoruns = AppDatas_Os.List_Programm_Autoruns;
			});
		}

		private void Timer_Programms_Processes_Ev_Complete(object? sender, EventArgs e)
		{
			Dispatcher.Invoke(() =>
			{
				page_Programms.Comp_TaskManager.Prop_List_Programms = AppDatas_Os.List_Programms_Processes;
			});
		}

		private void Data_Timer_Programms_Processes_User_Ev_Complete(object? sender, EventArgs e)
		{
			Dispatcher.Invoke(() =>
			{
				page_Programms.Comp_Opened.Prop_List_Programms = AppDatas_Os.List_Programms_Processes_CurrentUser;
			});
		}

		private void Timer_Programms_Services_Ev_Complete(object? sender, EventArgs e)
		{
			Dispatcher.Invoke(() =>
			{
				page_Programms.Comp_ServicesProgramm.Prop_List_Programms = AppDatas_Os.List_Programms_Services;
			});
		}

		/// <summary>
		/// Re-enables the profile buttons, which login and logout disabled, and refreshes the
		/// devices and the header label.
		/// </summary>
		private void Timer_Status_Ev_DevicesUpdate(object sender, EventArgs e)
		{
			Dispatcher.Invoke(() =>
			{
				page_Profile.Prop_Buttons_Disabled = false;
				page_Profile.Prop_DataSource_Devices = AppDatas_Api.List_Devices;
				if (AppConfigWPF.IsLogined && AppDatas_Api.SubscribeClient is not null)
				{
					TextBlock_SubScribe.Text = AppDatas_Api.SubscribeClient.Subscribe_Type_RU;
				}
				else
				{
					TextBlock_SubScribe.Text = "Отсутствует";
				}
			});
		}

		/// <summary>
		/// Subscribe_Change already sets the label. The second assignment then sets it from the
		/// subscription alone, without the login check.
		/// </summary>
		private void Timer_Status_Ev_SubscribeUpdate(object sender, EventArgs e)
		{
			Dispatcher.Invoke(() =>
			{
				Subscribe_Change();
				TextBlock_SubScribe.Text = AppDatas_Api.SubscribeClient?.Subscribe_Type_RU ?? "Отсутствует";
				page_Profile.Prop_SubscribeClient = AppDatas_Api.SubscribeClient;
			});
		}

		/// <summary>
		/// The notifications page gets all notifications, and the profile gets only the unread
		/// ones.
		/// </summary>
		private void Timer_Status_Ev_NotificationsUpdate(object? sender, EventArgs e)
		{
			Dispatcher.Invoke(() =>
			{
				page_Profile_Notifications.Prop_DataSource_Notifications = AppDatas_Api.List_Notifications;
				page_Profile.Prop_DataSource_Notifications = AppDatas_Api.List_Notifications_Unreaded;
			});
		}

		private void Timer_Status_Ev_TalksUpdate(object? sender, EventArgs e)
		{
			Dispatcher.Invoke(() =>
			{
				page_Support.Prop_DataSource_Talks = AppDatas_Api.List_Talks;
			});
		}
		private void Timer_Status_Ev_VpnServersUpdate(object? sender, EventArgs e)
		{
			Dispatcher.Invoke(() =>
			{
				page_ServersVPN.Prop_List_VpnServers = AppDatas_Api.List_VpnServers;
			});
		}
		/// <summary>
		/// Server-side logout: opens Home, then resets and opens the login form, logs out on the UI
		/// thread and refreshes the subscription label.
		/// </summary>
		private void Timer_Status_Ev_Logout(object sender, EventArgs e)
		{
			Dispatcher.Invoke(() =>
			{
				Page_Home_Open();
				page_Profile_Login.GoToStart();
				page_Profile_Login.ClearInputs();
				Page_Profile_Login_Open();
				H_Logout_WFP.Logout();
				Subscribe_Change();
			});
		}

		/// <summary>
		/// Appends the newly fetched AI chat messages on the UI thread.
		/// </summary>
		private void Timer_Talks_AI_Ev_TalksUpdate(List<CTalk_AI> List_NewMessages, int? PrevousMaxID, int? NewMaxID)
		{
			Dispatcher.Invoke(async () =>
			{
				page_AiChat.Add_Talks_To_End(List_NewMessages);
			});
		}


		/// <summary>
		/// Hands earlier chat messages to the chat page through Prop_AddMessages.
		/// </summary>
		private void Timer_Talks_AI_Ev_TalksPrevLoad(List<CTalk_AI> List_PrevMessages, int? PrevousMinID, int? NewMinID)
		{
			Dispatcher.Invoke(() =>
			{
				page_AiChat.Prop_AddMessages = List_PrevMessages;
			});
		}

		/// <summary>
		/// Rebinds the server list after a status refresh.
		/// </summary>
		private void Data_Timer_UpdateVpnStatus_Ev_Update(object? sender, EventArgs e)
		{
			Dispatcher.Invoke(() =>
			{
				page_ServersVPN.Prop_List_VpnServers = AppDatas_Api.List_VpnServers;
			});
		}

		/// <summary>
		/// The VPN indicator switches to Disabled unless it currently shows the error state.
		/// </summary>
		private void Timer_VlessEnabled_Ev_Disabled(object sender, EventArgs e)
		{
			Dispatcher.Invoke(() =>
			{
				if (Indicator_Vpn.Prop_State != ENetworkIndicatorState.Err)
				{
					Indicator_Vpn.Prop_State = ENetworkIndicatorState.Disabled;
					Indicator_Vpn.Prop_Hint = "Состояние подключения к безопасной сети: Недоступно";
				}
			});
		}

		/// <summary>
		/// The VPN indicator switches to OK and updates its hint, unless it is already OK.
		/// </summary>
		private void Timer_VlessEnabled_Ev_Enabled(object sender, EventArgs e)
		{
			Dispatcher.Invoke(() =>
			{
				if (Indicator_Vpn.Prop_State != ENetworkIndicatorState.OK)
				{
					Indicator_Vpn.Prop_State = ENetworkIndicatorState.OK;
					Indicator_Vpn.Prop_Hint = "Состояние подключения к безопасной сети: Доступно";
				}
			});
		}
		#endregion

		#endregion
		/// <summary>
		/// Fades one brush from its current color to the named color over 0.2 s. FindResource
		/// throws if either key is missing. The brush must not be frozen, because its Color is
		/// changed in place.
		/// </summary>
		public void AnimateThemeTemplate(string BushResourceName, string СolorResourceName)
		{
			SolidColorBrush solidColorBrush = (SolidColorBrush)this.FindResource(BushResourceName);
			var colorTo = (Color)this.FindResource(СolorResourceName);
			var Color_ThemeTemplate_BackgroundMain_Animation_1 = new ColorAnimation
			{
				From = solidColorBrush.Color,
				To = colorTo,
				Duration = TimeSpan.FromSeconds(0.2),
				FillBehavior = FillBehavior.Stop,
			};
			// With FillBehavior.Stop the brush returns to its base color when the animation ends,
			// so the base color is set to the target first.
			solidColorBrush.Color = colorTo;
			solidColorBrush.BeginAnimation(SolidColorBrush.ColorProperty, Color_ThemeTemplate_BackgroundMain_Animation_1);
		}

		/// <summary>
		/// Анимация темы приложения.
		/// если Flag_Dark = False -> Тема светлая.
		/// если Flag_Dark = True -> Тема тёмная.
		/// </summary>
		/// <param name="Flag_Dark"> Тип темы приложения. </param>
		public void ApplyTheme(bool Flag_Dark)
		{
			// The suffix picks the theme variant, so dark turns "LabelMain" into "LabelMain_D".
			// All seven LabelDark brushes take the same LabelDark color.
			string FlagKey = Flag_Dark ? "_D" : "_L";
			AnimateThemeTemplate("BackgroundMain_Light_Brush", "BackgroundMain_Light" + FlagKey);
			AnimateThemeTemplate("BackgroundMain_Brush", "BackgroundMain" + FlagKey);
			AnimateThemeTemplate("BackgroundMain_Dark_Brush", "BackgroundMain_Dark" + FlagKey);

			AnimateThemeTemplate("LabelDark_Brush", "LabelDark" + FlagKey);
			AnimateThemeTemplate("LabelDark44_Brush", "LabelDark" + FlagKey);
			AnimateThemeTemplate("LabelDark86_Brush", "LabelDark" + FlagKey);
			AnimateThemeTemplate("LabelDark32_Brush", "LabelDark" + FlagKey);
			AnimateThemeTemplate("LabelDark72_Brush", "LabelDark" + FlagKey);
			AnimateThemeTemplate("LabelDark20_Brush", "LabelDark" + FlagKey);
			AnimateThemeTemplate("LabelDark58_Brush", "LabelDark" + FlagKey);

			AnimateThemeTemplate("LabelMain_Brush", "LabelMain" + FlagKey);
			AnimateThemeTemplate("LabelDop_Brush", "LabelDop" + FlagKey);
			AnimateThemeTemplate("LabelDisabled_Brush", "LabelDisabled" + FlagKey);
			AnimateThemeTemplate("LabelLight_Brush", "LabelLight" + FlagKey);
			AnimateThemeTemplate("SeparatorMain_Brush", "SeparatorMain" + FlagKey);
			AnimateThemeTemplate("DopBlackout_Brush", "DopBlackout" + FlagKey);
			AnimateThemeTemplate("DopShadow_explanation_Brush", "DopShadow_explanation" + FlagKey);
			AnimateThemeTemplate("DopMessange_Brush", "DopMessange" + FlagKey);
		}

		/// <summary>
		/// Makes the overlay grid visible and fades it in over the current page.
		/// </summary>
		private void AnimateSwitching_Start()
		{
			Grid_ContentAnimate.Visibility = Visibility.Visible;
			Grid_ContentAnimate.BeginAnimation(Grid.OpacityProperty, Animation_OpacityIn);
		}

		/// <summary>
		/// Fades the overlay out, then collapses it after 200 ms, matching the animation length, so
		/// it stops covering the page.
		/// </summary>
		private async void AnimateSwitching_End()
		{
			Grid_ContentAnimate.BeginAnimation(Grid.OpacityProperty, Animation_OpacityOut);
			await Task.Delay(200);
			Grid_ContentAnimate.Visibility = Visibility.Collapsed;
		}
	}
}
