/*
 * Drives the installer's start page. A terms toggle sets IsAgreedToTerms and restyles the install
 * button. Two hand-styled radio buttons set IsSimpleSetup and keep only one marked.
 * IsAgreedToTerms gates the install button: its click does nothing until the terms are accepted.
 * The hover and press overlays also stay still until then. In simple mode a click runs the
 * ShellViewModel's ExecuteCommand and raises ButtonClickedi1. Otherwise it only raises
 * ButtonClickedi0, leaving the next step to the host. These two fields are the state shared by
 * every handler below.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Input;
using belsaTixWPF_Installer.ViewModels;

namespace belsaTixWPF_Installer.Pages
{
    public partial class InstallStart : UserControl
    {
        public bool IsAgreedToTerms;
        public bool IsSimpleSetup;

        public DoubleAnimation opacity0Animation;
        public DoubleAnimation opacity1Animation;

        public InstallStart()
        {
            // The defaults are: terms not accepted, simple setup chosen.
            IsAgreedToTerms = false;
            IsSimpleSetup = true;
            // Both fades take 0.2 s, and HoldEnd keeps the final opacity after they end. One
            // shared instance of each is reused on every hover.
            opacity0Animation = new DoubleAnimation
            {
                From = 1, To = 0,
                Duration = TimeSpan.FromSeconds(0.2),
                FillBehavior = FillBehavior.HoldEnd
            };
            opacity1Animation = new DoubleAnimation
            {
                From = 0, To = 1,
                Duration = TimeSpan.FromSeconds(0.2),
                FillBehavior = FillBehavior.HoldEnd
            };
            InitializeComponent();
        }

        private void ToggleButton_Checked(object sender, RoutedEventArgs e)
        {
            // FindResource throws if a key is missing, and the casts fail if a resource changes
            // brush type. The active background is a gradient, but the inactive one in the
            // unchecked handler is a solid brush.
            LinearGradientBrush button_background_active = (LinearGradientBrush)FindResource("GradientOne0");
            SolidColorBrush button_foreground = (SolidColorBrush)FindResource("LabelLight_Brush");

            this.ButtonInstaller.Background = button_background_active;
            this.ButtonInstallerText.Foreground = button_foreground;
            // This flag gates the click, hover and press handlers, not only the colours set here.
            IsAgreedToTerms = true;
            Checkbox_text.Foreground = (SolidColorBrush)FindResource("LabelMain_Brush");
        }
        private void ToggleButton_Unchecked(object sender, RoutedEventArgs e)
        {
            SolidColorBrush button_background_deactive = (SolidColorBrush)FindResource("SeparatorMain_Brush");
            SolidColorBrush button_foreground = (SolidColorBrush)FindResource("LabelDisabled_Brush");

            this.ButtonInstaller.Background = button_background_deactive;
            this.ButtonInstallerText.Foreground = button_foreground;
            IsAgreedToTerms = false;
            Checkbox_text.Foreground = (SolidColorBrush)FindResource("LabelDop_Brush");
        }

        /// <summary>
        /// This handler mirrors RadioButton1_Click. Each one shows its own dot and active border
        /// and hides the other's, so exactly one option looks selected and matches IsSimpleSetup.
        /// </summary>
        private void RadioButton0_Click(object sender, RoutedEventArgs e)
        {
            IsSimpleSetup = true;
            LinearGradientBrush button_border_active = (LinearGradientBrush)FindResource("GradientOne0");
            SolidColorBrush button_border_deactive = (SolidColorBrush)FindResource("SeparatorMain_Brush");
            SolidColorBrush text_active = (SolidColorBrush)FindResource("LabelMain_Brush");
            SolidColorBrush text_deactive = (SolidColorBrush)FindResource("LabelDop_Brush");

            this.RadioButton0Ellipse.Visibility = Visibility.Visible;
            this.RadioButton0.BorderBrush = button_border_active;
            this.RadioButton0Text.Foreground = text_active;

            this.RadioButton1Ellipse.Visibility = Visibility.Hidden;
            this.RadioButton1.BorderBrush = button_border_deactive;
            this.RadioButton1Text.Foreground = text_deactive;
        }
        private void RadioButton1_Click(object sender, RoutedEventArgs e)
        {
            IsSimpleSetup = false;
            LinearGradientBrush button_border_active = (LinearGradientBrush)FindResource("GradientOne0");
            SolidColorBrush button_border_deactive = (SolidColorBrush)FindResource("SeparatorMain_Brush");
            SolidColorBrush text_active = (SolidColorBrush)FindResource("LabelMain_Brush");
            SolidColorBrush text_deactive = (SolidColorBrush)FindResource("LabelDop_Brush");

            this.RadioButton1Ellipse.Visibility = Visibility.Visible;
            this.RadioButton1.BorderBrush = button_border_active;
            this.RadioButton1Text.Foreground = text_active;

            this.RadioButton0Ellipse.Visibility = Visibility.Hidden;
            this.RadioButton0.BorderBrush = button_border_deactive;
            this.RadioButton0Text.Foreground = text_deactive;
        }

        public event RoutedEventHandler ButtonClickedi1;
        public event RoutedEventHandler ButtonClickedi0;

        private void ButtonInstaller_Click(object sender, RoutedEventArgs e)
        {
            // When the terms are not accepted the click is silently ignored, even though the
            // button stays clickable.
            if (IsAgreedToTerms)
            {
                if (IsSimpleSetup)
                {
                    // A null DataContext throws ArgumentNullException. A DataContext of another
                    // type makes the cast throw InvalidCastException.
                    if (DataContext == null)
                    {
                        throw new ArgumentNullException();
                    }
                    var shellViewModel = (ShellViewModel)DataContext;
                    // The command is started before ButtonClickedi1 is raised, so listeners react
                    // after installation has begun.
                    shellViewModel.ExecuteCommand?.Execute();
                    ButtonClickedi1?.Invoke(this, e);
                }
                else
                {
                    ButtonClickedi0?.Invoke(this, e);
                }
            }
        }
        private void ButtonInstaller_MouseEnter(object sender, MouseEventArgs e)
        {
            if (IsAgreedToTerms)
            {
                // BeginAnimation replaces any running fade, and because From is fixed, a fast
                // re-entry jumps to 0 before fading back in.
                _hover.BeginAnimation(OpacityProperty, opacity1Animation);
            }
        }
        private void ButtonInstaller_MouseLeave(object sender, MouseEventArgs e)
        {
            if (IsAgreedToTerms)
            {
                _hover.BeginAnimation(OpacityProperty, opacity0Animation);
            }
        }
        private void ButtonInstaller_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (IsAgreedToTerms)
            {
                // The press overlay switches instantly, with no animation. The preview events
                // tunnel, so this runs before the button's own mouse handling.
                _press.Opacity = 1;
            }
        }
        private void ButtonInstaller_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (IsAgreedToTerms)
            {
                _press.Opacity = 0;
            }
        }
    }
}
