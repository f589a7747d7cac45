/*
 * Lets the user choose between removing and repairing the installed app, then confirms the choice
 * in a modal shown over the page. The constructor resolves theme brushes and prepares fade
 * animations, and Loaded captures the ShellViewModel. The radio handlers set IsUninstall and swap
 * the highlighted styling. The action button checks whether the app is running and opens a
 * confirmation. On OK it closes the app if it was running, sets a config flag and raises
 * ButtonClickedi1 for removal or ButtonClickedi0 for repair.
 */
using EVRINO.Belsatix.App.Main.Pages.Modals;
using belsaTixWPF_Installer;
using belsaTixWPF_Installer.Helpers;
using belsaTixWPF_Installer.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;


namespace belsaTixWPF_Installer.Pages
{
	public partial class RestoreStart : UserControl
	{
		// Для событий
		public event RoutedEventHandler ButtonClickedi0;
		/// <summary>
		/// Raised only after the user confirms: ButtonClickedi0 for repair, ButtonClickedi1 for
		/// removal.
		/// </summary>
		public event RoutedEventHandler ButtonClickedi1;
		
		Pages_Modal_ExtendedModal pages_Modal_ResetApplication;
		/// <summary>
		/// Resolved by key in the constructor; FindResource throws if a key is not found.
		/// </summary>
		private LinearGradientBrush CheckBoxInstall_Background;
		private SolidColorBrush ButtonInstallerText_Foreground;
		/// <summary>
		/// Plain names style the selected radio button, and the names ending in D style the dimmed
		/// one.
		/// </summary>
		private LinearGradientBrush RadioButton_Background;
		private SolidColorBrush RadioButton_BackgroundD;
		private SolidColorBrush RadioButtonText_Foreground;
		private SolidColorBrush RadioButtonText_ForegroundD;

		private ShellViewModel _shellViewModel;
		/// <summary>
		/// Gates the hover and press overlays; the constructor ends up setting it to true.
		/// </summary>
		public bool IsAgreedToTerms;
		/// <summary>
		/// Starts true, so removal is chosen until RadioButton1 is clicked.
		/// </summary>
		public bool IsUninstall;
		public DoubleAnimation opacity0Animation;
		public DoubleAnimation opacity1Animation;

		public RestoreStart()
		{
			this.IsAgreedToTerms = false;
			this.IsUninstall = true;
			// FillBehavior.Stop returns _hover to its local opacity after each fade.
			this.opacity0Animation = new DoubleAnimation
			{
				From = 1,
				To = 0,
				Duration = TimeSpan.FromSeconds(.2),
				FillBehavior = FillBehavior.Stop
			};
			this.opacity1Animation = new DoubleAnimation
			{
				From = 0,
				To = 1,
				Duration = TimeSpan.FromSeconds(.2),
				FillBehavior = FillBehavior.Stop
			};

			// Must come before the lines below, which set properties on named XAML elements.
			this.InitializeComponent();

			this.CheckBoxInstall_Background = (LinearGradientBrush)base.FindResource("GradientOne0");
			this.ButtonInstallerText_Foreground = (SolidColorBrush)base.FindResource("LabelLight_Brush");
			this.RadioButton_Background = (LinearGradientBrush)base.FindResource("GradientOne0");
			this.RadioButton_BackgroundD = (SolidColorBrush)base.FindResource("SeparatorMain_Brush");
			this.RadioButtonText_Foreground = (SolidColorBrush)base.FindResource("LabelMain_Brush");
			this.RadioButtonText_ForegroundD = (SolidColorBrush)base.FindResource("LabelDop_Brush");
			this.ButtonInstaller.Background = this.CheckBoxInstall_Background;
			this.ButtonInstallerText.Foreground = this.ButtonInstallerText_Foreground;
			this.IsAgreedToTerms = true;
			// DataContext is read on Loaded, so a click that arrives earlier hits the null check
			// in ButtonInstaller_Click.
			base.Loaded += delegate (object o, RoutedEventArgs e)
			{
				this._shellViewModel = (ShellViewModel)base.DataContext;
			};
		}

		/// <summary>
		/// Mirrors RadioButton1_Click: one button gets the gradient border and main text colour,
		/// the other is dimmed.
		/// </summary>
		private void RadioButton0_Click(object sender, RoutedEventArgs e)
		{
			this.IsUninstall = true;
			this.RadioButton0Ellipse.Visibility = Visibility.Visible;
			this.RadioButton0.BorderBrush = this.RadioButton_Background;
			this.RadioButton0Text.Foreground = this.RadioButtonText_Foreground;
			this.RadioButton1Ellipse.Visibility = Visibility.Hidden;
			this.RadioButton1.BorderBrush = this.RadioButton_BackgroundD;
			this.RadioButton1Text.Foreground = this.RadioButtonText_ForegroundD;
		}

		private void RadioButton1_Click(object sender, RoutedEventArgs e)
		{
			this.IsUninstall = false;
			this.RadioButton1Ellipse.Visibility = Visibility.Visible;
			this.RadioButton1.BorderBrush = this.RadioButton_Background;
			this.RadioButton1Text.Foreground = this.RadioButtonText_Foreground;
			this.RadioButton0Ellipse.Visibility = Visibility.Hidden;
			this.RadioButton0.BorderBrush = this.RadioButton_BackgroundD;
			this.RadioButton0Text.Foreground = this.RadioButtonText_ForegroundD;
		}

		private void ButtonInstaller_Click(object sender, RoutedEventArgs e)
		{
			if(_shellViewModel == null)
			{
				throw new ArgumentNullException();
			}
			///Проверка BelsaTix запущен ли
			bool belsaTixStarted = H_Install.CheckIfBelsaTixOpened();
			// The running state is read once, when the button is clicked, and reused when OK is
			// pressed later.
			if (IsUninstall) ///Удаление
			{
				Pages_Modal_ExtendedModal pages_Modal_DeleteApp = new Pages_Modal_ExtendedModal
				{
					Prop_TitleText = belsaTixStarted ? "Закрыть belsaTix и начать удаление?" : "Вы уверены, что хотить начать удаление?",
					Prop_ContentText = "В процессе отменить удаление будет невозможно",
					Prop_OkText = "Да",
					Prop_CancelText = "Отменить"
				};
				// Cancel only closes the dialog and raises no event.
				pages_Modal_DeleteApp.Ev_Cancel += delegate (object _, RoutedEventArgs __)
				{
					this.Dialog_Close();
				};
				pages_Modal_DeleteApp.Ev_Ok += delegate (object _, RoutedEventArgs __)
				{
					this.Dialog_Close();
					if (belsaTixStarted)
					{
						H_Install.KillBelsaTix();
					}
					// The flag is stored as the string "true", not as a bool.
					_shellViewModel.ConfigVm.IsUnInstalling = "true";
					this.ButtonClickedi1?.Invoke(this, __);
				};
				this.ModalDialog_Open(pages_Modal_DeleteApp);
				return;
			}
			else ///Восстановление
			{
				Pages_Modal_ExtendedModal pages_Modal_ReinstallApp = new Pages_Modal_ExtendedModal
				{
					Prop_TitleText = belsaTixStarted ? "Закрыть belsaTix и начать восстановление?" : "Вы уверены, что хотить начать восстановление?",
					Prop_ContentText = "В процессе отменить восстановление будет невозможно",
					Prop_OkText = "Да",
					Prop_CancelText = "Отменить"
				};
				pages_Modal_ReinstallApp.Ev_Cancel += delegate (object _, RoutedEventArgs __)
				{
					this.Dialog_Close();
				};
				pages_Modal_ReinstallApp.Ev_Ok += delegate (object _, RoutedEventArgs __)
				{
					this.Dialog_Close();
					// Logout here runs only when the app was running; the progress page runs
					// another logout whenever it is in repair mode.
					if (belsaTixStarted)
					{
						H_Install.KillBelsaTix();

						H_Uninstall.LogoutBelsaTix(_shellViewModel.ConfigVm.InstallFolderPath, _shellViewModel.Model);
					}
					_shellViewModel.ConfigVm.UReinstalling = "true";
					
					// Set before raising ButtonClickedi0, so the progress page's logout-complete
					// handler runs the repair command.
					_shellViewModel.ExecuteCommand = _shellViewModel.RepairCommand;
					this.ButtonClickedi0?.Invoke(this, __);
				};
				this.ModalDialog_Open(pages_Modal_ReinstallApp);
			}
		}

		/// <summary>
		/// The hover overlay fades in over 0.2 s and fades out on leave.
		/// </summary>
		private void ButtonInstaller_MouseEnter(object sender, MouseEventArgs e)
		{
			if (this.IsAgreedToTerms)
			{
				this._hover.BeginAnimation(UIElement.OpacityProperty, this.opacity1Animation);
			}
		}

		private void ButtonInstaller_MouseLeave(object sender, MouseEventArgs e)
		{
			if (this.IsAgreedToTerms)
			{
				this._hover.BeginAnimation(UIElement.OpacityProperty, this.opacity0Animation);
			}
		}

		/// <summary>
		/// The press overlay switches on at once with no animation.
		/// </summary>
		private void ButtonInstaller_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			if (this.IsAgreedToTerms)
			{
				this._press.Opacity = 1.0;
			}
		}

		private void ButtonInstaller_PreviewMouseUp(object sender, MouseButtonEventArgs e)
		{
			if (this.IsAgreedToTerms)
			{
				this._press.Opacity = 0.0;
			}
		}
		/// <summary>
		/// Shows the blackout layer and hosts one modal; opening another replaces the current one.
		/// </summary>
		public void ModalDialog_Open(Control ModalControl)
		{
			this.BlackOut_Partial.Visibility = Visibility.Visible;
			this.BlackOut_Partial_Content.Content = ModalControl;
		}

		/// <summary>
		/// Hides the layer and clears its content, which also releases the dialog and its handlers.
		/// </summary>
		public void Dialog_Close()
		{
			this.BlackOut_Partial.Visibility = Visibility.Collapsed;
			this.BlackOut_Partial_Content.Content = null;
		}
	}
}
