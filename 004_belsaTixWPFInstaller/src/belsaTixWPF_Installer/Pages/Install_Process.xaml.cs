/*
 * Shows install progress as a spinning circle, a percent label and a final status message. On load
 * it takes the ProgressVm from the ShellViewModel DataContext and starts an endless spin. In
 * repair mode it also subscribes to the logout-complete event and runs the logout on a worker
 * thread. It then polls progress until the run ends, raises InstallFinished, calls
 * RemoveDuplicteBundles, picks the status text from the mode flags and slows the spin to a stop.
 * The owner has to set the flags, and MainWindowCloseButton for repair or update, before the
 * control loads.
 */
using belsaTixWPF_Installer.Helpers;
using belsaTixWPF_Installer.ViewModels;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace belsaTixWPF_Installer.Pages
{
    /// <summary>
    /// Логика взаимодействия для Install_Process.xaml
    /// </summary>
    public partial class Install_Process : UserControl
    {
        /// <summary>
        /// Checked before every other flag once polling ends; when set, the host window is closed.
        /// </summary>
        public bool IsCanceld { get; set; } = false;
        public bool IsReinstalling { get; set; } = false;
        public bool IsUpdating { get; set; } = false;
        public bool IsSilentUpdating { get; set; } = false;
        /// <summary>
        /// Made visible after a repair or a normal update, so it must be assigned for those modes.
        /// </summary>
        public Button MainWindowCloseButton { get; set; } = null;
        public event EventHandler<EventArgs> InstallFinished;

        /// <summary>
        /// Both view models stay null until UserControl_Loaded runs.
        /// </summary>
        private ProgressViewModel _progressViewModel { get; set; }
        private ShellViewModel _shellViewModel { get; set; }

        public Install_Process()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Turns AngleCircle two full turns every 4 seconds and repeats forever; the ease-in-out
        /// makes each cycle slow down at both ends.
        /// </summary>
        private void ButtonAnimation()
        {
            var animation = new DoubleAnimation
            {
                From = AngleCircle.Angle,
                To = AngleCircle.Angle + 720,
                Duration = TimeSpan.FromSeconds(4),
                RepeatBehavior = RepeatBehavior.Forever,
                EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseInOut }
            };

            AngleCircle.BeginAnimation(RotateTransform.AngleProperty, animation);
        }
        private async Task ProgressProcess()
        {
            // Becomes true once progress has left 0, so a 0 at the start does not end the loop but
            // a later drop back to 0 does. For example, 0, 0, 35, 70, 0 exits on the final 0, and
            // the label is still set to "100%".
            bool resetCheck = false;
            while (_progressViewModel.Progress != 100 && (!resetCheck || _progressViewModel.Progress != 0))
            {
                if(_progressViewModel.Progress != 0)
                {
                    resetCheck = true;
                }
                present.Text = $"{_progressViewModel.Progress}%";
                // Yields to the dispatcher so the label repaints; the continuation resumes on the
                // UI thread because polling starts from Loaded.
                await Task.Delay(1);
            }
            present.Text = "100%";
            // Raised before the bundle cleanup and before the status branches run.
            InstallFinished(this, new EventArgs()); 

            H_Uninstall.RemoveDuplicteBundles();
            // Order decides: cancel wins over repair, repair over update, and update over silent
            // update.
            if (IsCanceld)
            {
                StatusText.Text = "Установка отменена";
                var window = Window.GetWindow(this);
                window.Close();
            }
            else if (IsReinstalling)
            {
                StatusText.Text = "Восстановление завершено";
                ShowButton();
                MainWindowCloseButton.Visibility = Visibility.Visible;
            }
            else if (IsUpdating)
            {
                StatusText.Text = "Обновление завершено";
                ShowButton();
                MainWindowCloseButton.Visibility = Visibility.Visible;
            }
            else if (IsSilentUpdating)
            {
                // A silent update shows no button and leaves the close button as it was.
                StatusText.Text = "Обновление завершено";
            }
            else
            {
                StatusText.Text = "Установка завершена";
                ShowButton();
            }
            StopAnimation();
        }
        /// <summary>
        /// Replaces the endless spin with a one-second half turn that starts from the current
        /// animated angle. FillBehavior.Stop drops the angle back to its base value when it ends.
        /// </summary>
        private void StopAnimation()
        {
            var animation = new DoubleAnimation
            {
                From = AngleCircle.Angle,
                To = AngleCircle.Angle + 180,
                Duration = TimeSpan.FromSeconds(1),
                FillBehavior = FillBehavior.Stop,
                EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseOut }
            };

            AngleCircle.BeginAnimation(RotateTransform.AngleProperty, animation);

            AngleCircle.BeginAnimation(RotateTransform.AngleProperty, animation);
        }
        /// <summary>
        /// Grows ButtonStarting from 0 to 52 high in 0.7 s; with FillBehavior.Stop the height
        /// returns to its local value afterwards.
        /// </summary>
        private void ShowButton()
        {
            var animation = new DoubleAnimation
            {
                From = 0,
                To = 52,
                Duration = TimeSpan.FromSeconds(.7),
                FillBehavior = FillBehavior.Stop,
                EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseOut },
               
            };

            ButtonStarting.BeginAnimation(Button.HeightProperty, animation);
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (DataContext is ShellViewModel viewModel)
            {
                // Теперь у вас есть доступ к viewModel
                _shellViewModel = viewModel; // Сохраните его в переменной класса, если нужно
                _progressViewModel = _shellViewModel.ProgressVm;
            }
            else
            {
                throw new InvalidOperationException("DataContext должен быть типа ShellViewModel.");
            }
            if (this.IsUpdating)
            {
                this.StatusText.Text = "Обновление belsaTix";
            }
            if (this.IsSilentUpdating)
            {
                this.StatusText.Text = "Обновление belsaTix";
            }
            ButtonAnimation();

            if (IsReinstalling)
            {
                
                StatusText.Text = "Восстановление belsaTix";
                // Subscribed before the logout starts so its completion is not missed; the handler
                // runs ExecuteCommand, which RestoreStart sets to RepairCommand.
                H_Uninstall.OnBelsaTixLogout += StartDeleteOnLogoutComplete; 

                // Запускаем выход из аккаунта асинхронно, чтобы не блокировать основной поток.
                Task.Run(() =>
                {
                    H_Uninstall.LogoutBelsaTix(_shellViewModel.ConfigVm.InstallFolderPath, _shellViewModel.Model);
                });
            }

            // Not awaited: Loaded returns while the polling loop continues through its awaits on
            // the UI thread.
            ProgressProcess();
        }

        
        private void ButtonStarting_ButtonPrimaryClick(object sender, RoutedEventArgs e)
        {
            if (this.buttonStartBelsaTix != null)
            {
                this.buttonStartBelsaTix(this, e);
            }
        }
        /// <summary>
        /// Runs whatever command ExecuteCommand holds at the moment logout completes.
        /// </summary>
        private void StartDeleteOnLogoutComplete(object sender, EventArgs e)
        {
            _shellViewModel.ExecuteCommand.Execute();
        }
        public event RoutedEventHandler buttonStartBelsaTix;

    }
}
