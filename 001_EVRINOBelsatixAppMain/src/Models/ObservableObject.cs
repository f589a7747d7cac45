using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace EVRINO.Belsatix.App.Main.Models;

/// <summary>
/// Base for the models whose setters raise PropertyChanged through SetProperty.
/// </summary>
public class ObservableObject : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler? PropertyChanged;

    protected virtual void OnPropertyChanged(string propertyName)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Uses the default equality comparer and returns false without raising an event when the value
    /// is unchanged. CallerMemberName supplies the calling property's name, so setters pass only
    /// the field and the value.
    /// </summary>
    protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "")
    {
        if (EqualityComparer<T>.Default.Equals(backingStore, value))
            return false;

        backingStore = value;
        OnPropertyChanged(propertyName);
        return true;
    }
}
