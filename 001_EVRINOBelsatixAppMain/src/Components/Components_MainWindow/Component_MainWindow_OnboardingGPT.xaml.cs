/*
 * Raises Ev_PreviewMouseDown half a second after the user presses the mouse on the control. The
 * handler is async void, so the press returns at once. Each press schedules its own delayed event,
 * so two quick presses raise the event twice.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace EVRINO.Belsatix.App.Main.Components.Components_MainWindow;
public partial class Component_MainWindow_OnboardingGPT : UserControl
{
    #region // Default
        public Component_MainWindow_OnboardingGPT()
    {
        InitializeComponent();
    }
    #endregion

    #region // Events
        public event RoutedEventHandler Ev_PreviewMouseDown;
    #endregion

    #region // User Methods
        private async void Onboarding_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            await Task.Delay(500);

            Ev_PreviewMouseDown?.Invoke(this, e);
        }
    #endregion
}
