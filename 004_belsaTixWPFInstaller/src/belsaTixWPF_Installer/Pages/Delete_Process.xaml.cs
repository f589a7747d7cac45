/*
 * Runs the uninstall progress screen: on load it starts an endless spinner, takes the
 * ShellViewModel from DataContext and, unless IsUninstallCommand is set, subscribes to
 * H_Uninstall.OnBelsaTixLogout and starts H_Uninstall.LogoutBelsaTix on a background task. When
 * that logout event fires, StartDeleteOnLogoutComplete runs the shell's ExecuteCommand. Meanwhile
 * ProgressProcess polls ProgressVm.Progress and shows it as a percentage. When it finishes, it
 * raises DeleteFinished and closes the hosting window.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using belsaTixWPF_Installer.Helpers;
using belsaTixWPF_Installer.ViewModels;

namespace belsaTixWPF_Installer.Pages
{
    /// <summary>
    /// Логика взаимодействия для Delete_Process.xaml
    /// </summary>
    public partial class Delete_Process : UserControl
    {
        private ProgressViewModel _progressViewModel { get; set; }
        private ShellViewModel _shellViewModel { get; set; }

        public Delete_Process()
        {
            InitializeComponent();
        }

        //Анимация кнопок
        private void ButtonAnimation()
        {
            // Each 4-second cycle turns the circle two full turns, starting from its current
            // angle, and repeats until the control is gone.
            var rotateTransformAnimation = new DoubleAnimation
            {
                From = AngleCircle.Angle,
                To = AngleCircle.Angle + 720,
                Duration = TimeSpan.FromSeconds(4),
                RepeatBehavior = RepeatBehavior.Forever,
                EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseInOut }
            };
            AngleCircle.BeginAnimation(RotateTransform.AngleProperty, rotateTransformAnimation);
        }

        private async Task ProgressProcess()
        {
            var resetCheck = false;
            await Task.Delay(1);
            // The loop ends at 100, or at 0 once a nonzero value has been seen. Progress 0 → 40 →
            // 0 sets resetCheck at 40 and exits at the second 0, still showing "100%". A 0 before
            // any progress keeps the loop waiting.
            while (_progressViewModel.Progress != 100 && (resetCheck == false || _progressViewModel.Progress != 0))
            {
                if (_progressViewModel.Progress != 0)
                {
                    resetCheck = true;
                }
                present.Text = $"{_progressViewModel.Progress}%";
                await Task.Delay(1);
            }
            present.Text = "100%";

            // Subscribers run before the window closes.
            DeleteFinished.Invoke(this, new EventArgs());
            // Закрытие окна
            Window.GetWindow(this).Close();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            ButtonAnimation();

            if (DataContext is ShellViewModel shellViewModel)
            {
                _shellViewModel = shellViewModel;

                _progressViewModel = _shellViewModel.ProgressVm;
            }
            else
            {
                throw new InvalidOperationException("DataContext должен быть типа ShellViewModel.");
            }

            // Must be set before Loaded fires, because it is read only here.
            if (!IsUninstallCommand)
            {
                H_Uninstall.OnBelsaTixLogout += StartDeleteOnLogoutComplete;
                _ = Task.Run(() => H_Uninstall.LogoutBelsaTix(_shellViewModel.ConfigVm.InstallFolderPath, _shellViewModel.Model));
            }

            // Starts polling without awaiting it, so Loaded returns at once.
            ProgressProcess();
        }
        public bool IsUninstallCommand { get; set; } = false;

        public event EventHandler<EventArgs> DeleteFinished;

        private void StartDeleteOnLogoutComplete(object sender, EventArgs e)
        {
            _shellViewModel.ExecuteCommand.Execute();
        }
    }
}
