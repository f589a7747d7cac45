using System;

namespace belsaTixWPF_Installer.ViewModels.Util
{
    /// <summary>
    /// A command over a delegate; it can run when no condition is given or the condition holds.
    /// </summary>
    public class DelegateCommand : IDelegateCommand
    {
        private readonly Action _execute;
        private readonly Func<bool>? _canExecute;

        public DelegateCommand(Action execute, Func<bool>? canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler? CanExecuteChanged;

        public bool IsAutomaticRequeryDisabled { get; set; }

        public bool CanExecute() => _canExecute?.Invoke() ?? true;

        public void Execute() => _execute();

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

        bool System.Windows.Input.ICommand.CanExecute(object? parameter) => CanExecute();

        void System.Windows.Input.ICommand.Execute(object? parameter) => Execute();
    }
}
