using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace belsaTixWPF_Installer.ViewModels.Util
{
    /// <summary>
    /// Base of the view models. A null property name tells listeners that every property changed.
    /// </summary>
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
