/*
 * Adds on/off switching to the extension model. A selected value of "Off" or "On", the two strings
 * offered by Enbled, is passed to Open. Open moves the extension's folder through the helper and
 * then raises change notifications so that bound views refresh. Visibility_EnabledOrDisabled maps
 * isEnabled back to the same two strings, and RelayCommand wraps a delegate as an ICommand for
 * button bindings.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using BrowserExtensions.Models.Enums;

namespace BrowserExtensions.Models
{
    public partial class Model_BrowserExtension_BE
    {
        private string selectedEnbled;

        public string SelectedEnbled
        {
            get => selectedEnbled;

            set { selectedEnbled = value; OnPropertyChanged(); }
        }
        public RelayCommand OpenAction { get; private set; }
        /// <summary>
        /// Acts only on a real state change: "Off" while enabled disables the extension, and "On"
        /// while disabled enables it. Null, any other string, or the state the model already has
        /// does nothing. Srx is the extension's folder name, which the helper joins onto its folder
        /// paths.
        /// </summary>
        public void Open(object sender)
        {
            if (sender != null)
            {

                if (sender.ToString() == "Off")
                { 
                if (isEnabled == true)
                {
                        var Helper_Opera = new ExtensionsControl.Helpers.Helper_BrowserOpera_Extentions();
                        Helper_Opera.DisableExtension_One(Srx);
                        isEnabled = false;
                        // These notifications make bindings re-read the current values of the
                        // three properties.
                        OnPropertyChanged(nameof(isEnabled));
                        OnPropertyChanged(nameof(Visibility_EnabledOrDisabled));
                        OnPropertyChanged(nameof(SelectedEnbled));
                }
                }
                else if (sender.ToString() == "On")
                {
                    if (isEnabled == false)
                    {
                        var Helper_Opera = new ExtensionsControl.Helpers.Helper_BrowserOpera_Extentions();
                        Helper_Opera.EnableExtension_One(Srx);
                        isEnabled = true;
                        OnPropertyChanged(nameof(isEnabled));
                        OnPropertyChanged(nameof(Visibility_EnabledOrDisabled));
                        OnPropertyChanged(nameof(SelectedEnbled));
                    }
                }
            }
        }
        /// <summary>
        /// A new list is built on each read, and its two strings are the same ones Open compares
        /// against and Visibility_EnabledOrDisabled returns.
        /// </summary>
        public List<string> Enbled { get => new List<string>() { "Off","On" }; }
        public string Visibility_EnabledOrDisabled { get { if (isEnabled == true) { return "On"; } return "Off"; } }

    }
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;

        public event EventHandler CanExecuteChanged;

        public RelayCommand(Action<object> execute, Predicate<object> canExecute = null)
        {
            // A null execute delegate fails here, at construction, instead of at the first
            // Execute.
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            // With no predicate supplied, the command can always run, whatever the parameter.
            return _canExecute == null || _canExecute(parameter);
        }
        /// <summary>
        /// Требуется для работы с кнопочками
        /// </summary>
        /// <param name="parameter"></param>
        public void Execute(object parameter)
        {
            _execute(parameter);
        }
    }
}
