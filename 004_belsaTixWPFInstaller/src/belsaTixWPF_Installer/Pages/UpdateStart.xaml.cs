/*
 * A WPF user control that lets the user pick update or uninstall, asks for confirmation in an
 * in-page modal, then runs a command on the shell view model. The constructor caches brushes from
 * resources and marks the update option as selected. Once the control is loaded, it takes its
 * DataContext as the ShellViewModel. The radio handlers flip IsUninstall and swap the selected and
 * deselected brushes. The button handler picks a modal from IsUninstall, UpdatingLegacyBundle and
 * whether the app is running; the modal is hosted by ModalDialog_Open and removed by Dialog_Close.
 */
using belsaTixWPF_Installer.Helpers;
using belsaTixWPF_Installer.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using EVRINO.Belsatix.App.Main.Pages.Modals;

namespace belsaTixWPF_Installer.Pages;

/// <summary>
/// Логика взаимодействия для UpdateStart.xaml
/// </summary>

public partial class UpdateStart : System.Windows.Controls.UserControl
{
    private EVRINO.Belsatix.App.Main.Pages.Modals.Pages_Modal_ExtendedModal ? pages_Modal_ResetApplication;
    /// <summary>
    /// Stays null until Loaded fires; ButtonInstaller_Click throws ArgumentNullException if the
    /// button is clicked before then.
    /// </summary>
    ShellViewModel? _shellViewModel;

    /// <summary>
    /// Raised after a confirmed update (i0) or a confirmed uninstall (i1), with the modal OK
    /// event's arguments rather than the original click's.
    /// </summary>
    public event RoutedEventHandler? ButtonClickedi0;
    public event RoutedEventHandler? ButtonClickedi1;

    /// <summary>
    /// Brushes are looked up once in the constructor; the gradient and main-label brushes mark the
    /// selected option, and the separator and Dop brushes mark the deselected one.
    /// </summary>
    LinearGradientBrush CheckBoxInstall_Background;
    SolidColorBrush ButtonInstallerText_Foreground;

    LinearGradientBrush RadioButton_Background;
    SolidColorBrush RadioButton_BackgroundD;
    SolidColorBrush RadioButtonText_Foreground;
    SolidColorBrush RadioButtonText_ForegroundD;

    public bool IsAgreedToTerms = false;
    public bool IsUninstall = false;

    /// <summary>
    /// FillBehavior.Stop removes the animated value after 0.2 s, so _hover then shows whatever
    /// Opacity it has outside the animation.
    /// </summary>
    public DoubleAnimation opacity0Animation = new DoubleAnimation { From = 1, To = 0, Duration = TimeSpan.FromSeconds(0.2), FillBehavior = FillBehavior.Stop };
    public DoubleAnimation opacity1Animation = new DoubleAnimation { From = 0, To = 1, Duration = TimeSpan.FromSeconds(0.2), FillBehavior = FillBehavior.Stop };

    public UpdateStart()
    {
        InitializeComponent();

        this.CheckBoxInstall_Background = (LinearGradientBrush)FindResource("GradientOne0");
        this.ButtonInstallerText_Foreground = (SolidColorBrush)FindResource("LabelLight_Brush");
        this.RadioButton_Background = (LinearGradientBrush)FindResource("GradientOne0");
        this.RadioButton_BackgroundD = (SolidColorBrush)FindResource("SeparatorMain_Brush");
        this.RadioButtonText_Foreground = (SolidColorBrush)FindResource("LabelMain_Brush");
        this.RadioButtonText_ForegroundD = (SolidColorBrush)FindResource("LabelDop_Brush");

        ButtonInstaller.Background = this.CheckBoxInstall_Background;
        ButtonInstallerText.Foreground = this.ButtonInstallerText_Foreground;

        // The hover and press handlers below act only while this flag is true.
        this.IsAgreedToTerms = true;

        // RadioButton1 (update) starts selected, matching the default IsUninstall = false.
        RadioButton1Ellipse.Visibility = Visibility.Visible;
        RadioButton1.BorderBrush = this.RadioButton_Background;
        RadioButton1Text.Foreground = this.RadioButtonText_Foreground;

        RadioButton0Ellipse.Visibility = Visibility.Hidden;
        RadioButton0.BorderBrush = this.RadioButton_BackgroundD;
        RadioButton0Text.Foreground = this.RadioButtonText_ForegroundD;

        // DataContext is read on Loaded rather than here, so a context set or inherited after
        // construction is picked up; the cast throws if it is not a ShellViewModel.
        this.Loaded += (o, e) => _shellViewModel = (ShellViewModel)DataContext;
    }

    /// <summary>
    /// RadioButton0 is the uninstall option; this handler and RadioButton1_Click set opposite
    /// states and must stay mirrored.
    /// </summary>
    private void RadioButton0_Click(object sender, RoutedEventArgs e)
    {
        IsUninstall = true;

        RadioButton0Ellipse.Visibility = Visibility.Visible;
        RadioButton0.BorderBrush = this.RadioButton_Background;
        RadioButton0Text.Foreground = this.RadioButtonText_Foreground;

        RadioButton1Ellipse.Visibility = Visibility.Hidden;
        RadioButton1.BorderBrush = this.RadioButton_BackgroundD;
        RadioButton1Text.Foreground = this.RadioButtonText_ForegroundD;

    }

    private void RadioButton1_Click(object sender, RoutedEventArgs e)
    {
        IsUninstall = false;

        RadioButton1Ellipse.Visibility = Visibility.Visible;
        RadioButton1.BorderBrush = this.RadioButton_Background;
        RadioButton1Text.Foreground = this.RadioButtonText_Foreground;

        RadioButton0Ellipse.Visibility = Visibility.Hidden;
        RadioButton0.BorderBrush = this.RadioButton_BackgroundD;
        RadioButton0Text.Foreground = this.RadioButtonText_ForegroundD;
    }

    private void ButtonInstaller_Click(object sender, RoutedEventArgs e)
    {
        if (_shellViewModel is null) { throw new ArgumentNullException(); }

        // Checked once per click; both closures below capture this value, so the title and the
        // kill decision do not follow the app starting or closing while the modal is open.
        bool belsaTixStarted = H_Install.CheckIfBelsaTixOpened();

        if (IsUninstall)
        {
            // For a legacy bundle only an informational modal is shown with Cancel hidden; OK just
            // closes it, and no command runs and no event is raised.
            if (_shellViewModel.UpdatingLegacyBundle)
            {
                Pages_Modal_ExtendedModal modal = new Pages_Modal_ExtendedModal()
                {
                    Prop_TitleText = "Удаление установщиком невозможно.",
                    Prop_ContentText = "Удаление данной версии приложения невозможно этим установщиком. Воспользуйтесь \"Установка и удаление программ\"",
                    Prop_OkText = "Ок",
                };
                modal.Button_Cancel.Visibility = Visibility.Collapsed;
                modal.Ev_Ok += (d, f) =>
                {
                    Dialog_Close();
                };
                ModalDialog_Open(modal);
            }
            else
            {
                Pages_Modal_ExtendedModal modal = new Pages_Modal_ExtendedModal()
                {
                    Prop_TitleText = belsaTixStarted ? "Закрыть belsaTix и начать удаление?" : "Вы уверены, что хотить начать удаление?"
                    ,
                    Prop_ContentText = "В процессе отменить удаление будет невозможно",
                    Prop_OkText = "Да",
                    Prop_CancelText = "Отменить",
                };
                modal.Ev_Cancel += (i, o) =>
                {
                    Dialog_Close();
                };
                modal.Ev_Ok += (d, f) =>
                {
                    Dialog_Close();

                    // The running app is killed before the command starts.
                    if (belsaTixStarted) { H_Install.KillBelsaTix(); }

                    // ExecuteCommand is overwritten with UninstallCommand and keeps that value
                    // afterwards.
                    _shellViewModel.ExecuteCommand = _shellViewModel.UninstallCommand;
                    _shellViewModel.ExecuteCommand.Execute();

                    ButtonClickedi1?.Invoke(this, f);
                };
                ModalDialog_Open(modal);
            }
        }
        else
        {
            Pages_Modal_ExtendedModal modal = new Pages_Modal_ExtendedModal()
            {
                Prop_TitleText = belsaTixStarted ? "Закрыть belsaTix и начать обновление?" : "Вы уверены, что хотить начать обновление?"
                ,
                Prop_ContentText = "В процессе отменить обновление будет невозможно",
                Prop_OkText = "Да",
                Prop_CancelText = "Отменить",
            };
            modal.Ev_Cancel += (i, o) =>
            {
                Dialog_Close();
            };
            modal.Ev_Ok += (d, f) =>
            {
                Dialog_Close();

                if (belsaTixStarted) { H_Install.KillBelsaTix(); }

                // The update path runs whatever ExecuteCommand currently holds; if it is null
                // nothing runs, but ButtonClickedi0 is still raised.
                _shellViewModel.ExecuteCommand?.Execute();

                ButtonClickedi0?.Invoke(this, f);
            };
            ModalDialog_Open(modal);
        }
    }

    private void ButtonInstaller_MouseEnter(object sender, MouseEventArgs e)
    {
        if (this.IsAgreedToTerms)
        {
            // Fades the _hover overlay in over 0.2 s; MouseLeave fades it out.
            _hover.BeginAnimation(Grid.OpacityProperty, opacity1Animation);
        }
    }
    private void ButtonInstaller_MouseLeave(object sender, MouseEventArgs e)
    {
        if (this.IsAgreedToTerms)
        {
            _hover.BeginAnimation(Grid.OpacityProperty, opacity0Animation);
        }
    }
    private void ButtonInstaller_PreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
        if (this.IsAgreedToTerms)
        {
            // Press feedback is instant, with no animation.
            _press.Opacity = 1;
        }
    }
    private void ButtonInstaller_PreviewMouseUp(object sender, MouseButtonEventArgs e)
    {
        if (this.IsAgreedToTerms)
        {
            _press.Opacity = 0;
        }
    }


    /// <summary>
    /// Shows the dim overlay and puts the modal inside it; a second call replaces any modal already
    /// shown.
    /// </summary>
    public void ModalDialog_Open(Control ModalControl)
    {
        BlackOut_Partial.Visibility = Visibility.Visible;
        BlackOut_Partial_Content.Content = ModalControl;
    }
    /// <summary>
    /// Called first in the OK handlers, so the overlay is gone before the command executes.
    /// </summary>
    public void Dialog_Close()
    {
        BlackOut_Partial.Visibility = Visibility.Collapsed;
        BlackOut_Partial_Content.Content = null;
    }
}
