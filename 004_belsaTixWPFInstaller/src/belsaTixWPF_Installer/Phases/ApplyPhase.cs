using System;
using belsaTixWPF_Installer.Models;
using belsaTixWPF_Installer.Models.State;
using belsaTixWPF_Installer.ViewModels;
using WixToolset.BootstrapperApplicationApi;

namespace belsaTixWPF_Installer.Phases
{
    /// <summary>
    /// The apply part of a run: once the engine has planned the chosen action it starts the apply,
    /// turns the engine's execute progress into ProgressVm (the pages poll it) and the static
    /// ExecuteProgress event, hands a requested cancel to the engine and records the result.
    /// Its handlers run on the engine's thread.
    /// </summary>
    public class ApplyPhase
    {
        /// <summary>
        /// Raised on every execute step before the step's cancel is decided, so a cancel chosen by
        /// a handler stops the apply at this step.
        /// </summary>
        public static event EventHandler<ExecuteProgressEventArgs>? ExecuteProgress;

        private readonly Model _model;
        private readonly ProgressViewModel _progressVm;
        private volatile bool _cancelRequested;

        public ApplyPhase(Model model, ProgressViewModel progressVm)
        {
            _model = model;
            _progressVm = progressVm;
            model.Bootstrapper.PlanComplete += OnPlanComplete;
            model.Bootstrapper.ExecuteProgress += OnExecuteProgress;
            model.Bootstrapper.ApplyComplete += OnApplyComplete;
        }

        /// <summary>Raised once the run is over (State holds the result), after progress shows 100.</summary>
        public event EventHandler? Completed;

        public void Cancel()
        {
            _model.Log.Write("Запрошена отмена установки");
            _cancelRequested = true;
        }

        private void OnPlanComplete(object? sender, PlanCompleteEventArgs e)
        {
            if (Helper_Error.HResultIsFailure(e.Status))
            {
                Finish(e.Status);
                return;
            }
            _model.State.BaStatus = BaStatus.Applying;
            _progressVm.Reset();
            _model.Engine.Apply(IntPtr.Zero);
        }

        private void OnExecuteProgress(object? sender, ExecuteProgressEventArgs e)
        {
            ExecuteProgress?.Invoke(this, e);
            e.Cancel = _cancelRequested;
            _progressVm.ProcessProgressReport(new ProgressReport { Progress = e.OverallPercentage, PackageName = e.PackageId });
        }

        private void OnApplyComplete(object? sender, ApplyCompleteEventArgs e)
        {
            Finish(e.Status);
        }

        /// <summary>
        /// A failure after a requested cancel counts as the user's cancel (exit code 1223).
        /// </summary>
        private void Finish(int status)
        {
            bool failed = Helper_Error.HResultIsFailure(status);
            bool cancelled = failed && _cancelRequested;
            _model.State.PhaseResult = cancelled ? Helper_Error.CancelHResult : status;
            _model.State.BaStatus = cancelled ? BaStatus.Cancelled : failed ? BaStatus.Failed : BaStatus.Applied;
            _model.Log.Write($"Применение завершено: {Helper_Error.HResultToMessage(_model.State.PhaseResult)}", false, failed ? LogLevel.Error : LogLevel.Standard);

            _progressVm.ProcessProgressReport(new ProgressReport { Progress = 100 });
            Completed?.Invoke(this, EventArgs.Empty);
        }
    }
}
