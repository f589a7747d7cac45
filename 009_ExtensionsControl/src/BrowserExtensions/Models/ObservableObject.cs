/*
 * Gives bindable models change notification: SetProperty writes a backing field and raises
 * PropertyChanged under the caller's member name, and OnPropertyChanged lets subclasses announce
 * dependent properties.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BrowserExtensions.Models
{
    /// <summary>
    /// Базовый класс для ViewModel, реализующий уведомление об изменениях свойств (INotifyPropertyChanged).
    /// </summary>
    public class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns false and raises nothing when the default equality comparer finds the value
        /// unchanged. Otherwise it assigns first and notifies after, so handlers read the new
        /// value.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            OnPropertyChanged(propertyName);
            return true;
        }
    }
}
