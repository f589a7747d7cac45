using System;
using System.Threading;
using System.Threading.Tasks;
using belsaTixWPF_Installer.Helpers;
using belsaTixWPF_Installer.Models;
using belsaTixWPF_Installer.Models.State;
using belsaTixWPF_Installer.Phases;
using belsaTixWPF_Installer.ViewModels.Util;
using WixToolset.BootstrapperApplicationApi;

namespace belsaTixWPF_Installer.ViewModels
{
    /// <summary>
    /// The window's view model. After detect it sets the command the pages run (install, update or
    /// remove; the window picks its page from ExecuteDescription), plans the action a command
    /// stands for, and itself starts the runs no page starts: an uninstall from the command line
    /// with administrator rights and every run without UI (the silent update or repair).
    /// Engine events arrive on the engine's thread; what they change for the window is handed to
    /// the thread the view model was made on.
    /// </summary>
    public class ShellViewModel : ViewModelBase
    {
        private readonly SynchronizationContext? _uiContext = SynchronizationContext.Current;
        private IDelegateCommand _executeCommand = null!;

        public ShellViewModel(Model model)
        {
            Model = model;
            ConfigVm = new ConfigViewModel(model);
            ProgressVm = new ProgressViewModel();
            var applyPhase = new ApplyPhase(model, ProgressVm);

            InstallCommand = new DelegateCommand(() => Plan(LaunchAction.Install), CanPlan);
            UpdateCommand = new DelegateCommand(() => Plan(LaunchAction.Install), CanPlan);
            UninstallCommand = new DelegateCommand(() => Plan(LaunchAction.Uninstall), CanPlan);
            RepairCommand = new DelegateCommand(() => Plan(LaunchAction.Repair), CanPlan);
            CancelCommand = new DelegateCommand(applyPhase.Cancel, () => Model.State.BaStatus is BaStatus.Planning or BaStatus.Applying);

            model.Bootstrapper.DetectBegin += OnDetectBegin;
            model.Bootstrapper.DetectRelatedBundle += OnDetectRelatedBundle;
            model.Bootstrapper.DetectComplete += OnDetectComplete;
            applyPhase.Completed += OnApplyCompleted;
        }

        public Model Model { get; }
        public ConfigViewModel ConfigVm { get; }
        public ProgressViewModel ProgressVm { get; }

        private IDelegateCommand InstallCommand { get; }
        private IDelegateCommand UpdateCommand { get; }
        public IDelegateCommand UninstallCommand { get; }
        public IDelegateCommand RepairCommand { get; }
        public IDelegateCommand CancelCommand { get; }

        /// <summary>Raised when a run without UI is over, just before the installer shuts down.</summary>
        public event EventHandler? DetectPhaseShutDown;

        /// <summary>
        /// The older bundle found is a legacy one: its version starts with "20" (the old numbering
        /// whose leftover entries H_Uninstall.RemoveDuplicteBundles clears). This installer updates
        /// it but can't remove it.
        /// </summary>
        public bool UpdatingLegacyBundle { get; private set; }

        public IDelegateCommand ExecuteCommand
        {
            get => _executeCommand;
            set
            {
                _executeCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>"Install", "Update" or "Uninstall" for the commands detect sets; "Repair" and "Cancel" switch no page.</summary>
        public string ExecuteDescription =>
            ExecuteCommand == InstallCommand ? "Install" :
            ExecuteCommand == UpdateCommand ? "Update" :
            ExecuteCommand == UninstallCommand ? "Uninstall" :
            ExecuteCommand == RepairCommand ? "Repair" :
            ExecuteCommand == CancelCommand ? "Cancel" : string.Empty;

        private bool CanPlan() => Model.State.BaStatus == BaStatus.Waiting;

        /// <summary>Only one action is planned per run; a second start while it runs is left out.</summary>
        private void Plan(LaunchAction action)
        {
            if (!CanPlan())
            {
                Model.Log.Write($"Команда {action} пропущена: состояние {Model.State.BaStatus}");
                return;
            }
            Model.State.BaStatus = BaStatus.Planning;
            Model.Log.Write($"Планирование: {action}");
            Model.Engine.Plan(action);
        }

        private void OnDetectBegin(object? sender, DetectBeginEventArgs e)
        {
            Model.State.BaStatus = BaStatus.Detecting;
            Model.State.BundleStatus = e.Installed ? BundleStatus.Current : BundleStatus.NotInstalled;
        }

        private void OnDetectRelatedBundle(object? sender, DetectRelatedBundleEventArgs e)
        {
            Model.Log.Write($"Найдена установленная версия {e.Version}");
            if (e.Version.StartsWith("20"))
            {
                UpdatingLegacyBundle = true;
                Model.State.BundleStatus = BundleStatus.OlderInstalled;
            }
            else if (Version.TryParse(e.Version, out var related) && Version.TryParse(Model.Engine.GetVariableString(Constants.VersionVariable), out var own) && related != own)
            {
                Model.State.BundleStatus = related < own ? BundleStatus.OlderInstalled : BundleStatus.NewerInstalled;
            }
        }

        private void OnDetectComplete(object? sender, DetectCompleteEventArgs e)
        {
            if (Helper_Error.HResultIsFailure(e.Status))
            {
                Model.State.PhaseResult = e.Status;
                Model.State.BaStatus = BaStatus.Failed;
                Model.Log.Write($"Ошибка обнаружения: {Helper_Error.HResultToMessage(e.Status)}", false, LogLevel.Error);
                Model.UiFacade.ShutDown();
                return;
            }
            Model.State.BaStatus = BaStatus.Waiting;

            OnUiThread(() =>
            {
                ConfigVm.AfterDetect();
                LaunchAction action = Model.CommandInfo.Action;
                bool autoRun = !Model.UiFacade.IsUiShown || (action == LaunchAction.Uninstall && H_Process.IsElevated);

                if (action == LaunchAction.Repair && autoRun)
                    ExecuteCommand = RepairCommand;
                else if (action == LaunchAction.Uninstall || (Model.State.BundleStatus == BundleStatus.Current && !autoRun))
                    ExecuteCommand = UninstallCommand;
                else if (Model.State.BundleStatus == BundleStatus.OlderInstalled)
                    ExecuteCommand = UpdateCommand;
                else
                    ExecuteCommand = InstallCommand;

                if (autoRun)
                    ExecuteCommand.Execute();
            });
        }

        /// <summary>
        /// A run without UI ends the installer by itself; the short wait lets the progress page
        /// finish its end work first.
        /// </summary>
        private void OnApplyCompleted(object? sender, EventArgs e)
        {
            if (Model.UiFacade.IsUiShown)
                return;
            OnUiThread(async () =>
            {
                await Task.Delay(TimeSpan.FromSeconds(1));
                DetectPhaseShutDown?.Invoke(this, EventArgs.Empty);
                Model.UiFacade.ShutDown();
            });
        }

        private void OnUiThread(Action action)
        {
            if (_uiContext is null)
                action();
            else
                _uiContext.Post(_ => action(), null);
        }
    }
}
