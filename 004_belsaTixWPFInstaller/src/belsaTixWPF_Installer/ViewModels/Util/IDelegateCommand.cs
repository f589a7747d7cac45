/*
 * Extends ICommand with parameterless or typed CanExecute and Execute overloads, which hide the
 * object-based Execute, plus a way to raise CanExecuteChanged on demand and an automatic-requery
 * switch.
 */
using System.Windows.Input;

namespace belsaTixWPF_Installer.ViewModels.Util
{
    public interface IDelegateCommand : ICommand
    {
        bool CanExecute();
        new void Execute();
        void RaiseCanExecuteChanged();
        bool IsAutomaticRequeryDisabled { get; set; }
    }

    public interface IDelegateCommand<T> : ICommand
    {
        bool CanExecute(T parameter);
        new void Execute(T parameter);
        void RaiseCanExecuteChanged();
        bool IsAutomaticRequeryDisabled { get; set; }
    }
}
