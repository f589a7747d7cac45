// --- Модель данных (Model - базовый уровень) ---
using BrowserExtensions.Models.Enums;

namespace BrowserExtensions.Models
{
    public partial class Model_BrowserExtension_BE : ObservableObject
    {
        /// <summary>
        /// Backing field for isEnabled, written only through SetProperty so change notifications
        /// fire.
        /// </summary>
        private bool _isEnabled;
        public int ID { get; set; }
        public string Name { get; set; }
        public string Profile { get; set; }
        public string? Decriptions { get; set; }
        public string? Srx { get; set; }
        public string? Version { get; set; }
        public string? Browser { get; set; }
        public EBrowsers EBrowser { get; set; }
        public bool isEnabled
        {
            get => _isEnabled;
            // SetProperty returns true only on a real change, so the extra notification for
            // Visibility_EnabledOrDisabled fires only then, keeping that derived property in step
            // with isEnabled.
            set { if (SetProperty(ref _isEnabled, value)) OnPropertyChanged(nameof(Visibility_EnabledOrDisabled)); }
        }
 

        /// <summary>
        /// Parameterless so object initializers can build instances; it wires OpenAction to Open
        /// through a RelayCommand before any property is set.
        /// </summary>
        public Model_BrowserExtension_BE
        (

        ) { OpenAction = new RelayCommand(Open); }
    }
}
