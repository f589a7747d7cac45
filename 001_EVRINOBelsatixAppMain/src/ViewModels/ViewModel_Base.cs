/*
 * A base class that gives view models change notification through INotifyPropertyChanged.
 */
using System.ComponentModel;

namespace EVRINO.Belsatix.App.Main.ViewModels
{
	public class ViewModel_Base : INotifyPropertyChanged
	{
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// CallerMemberName means that a call with no argument from inside a setter sends that
        /// property's name.
        /// </summary>
        public void RaisePropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
