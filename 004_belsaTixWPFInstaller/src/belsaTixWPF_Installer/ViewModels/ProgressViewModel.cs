/*
 * Holds the status text, the current package name and an integer progress value, all updated from
 * ProgressReport objects. Each setter ignores an unchanged value; otherwise it raises a change
 * notification with a null property name. Setting Package also rewrites Message.
 */
using belsaTixWPF_Installer.Models.State;
using belsaTixWPF_Installer.ViewModels.Util;
using System.Runtime.CompilerServices;

namespace belsaTixWPF_Installer.ViewModels
{
    public class ProgressViewModel : ViewModelBase
    {
        private string _message = "";
        private string _package = "";
        private int _progress;

        public string Message
        {
            get => _message;
            set
            {
                if (_message == value) return;
                _message = value;
                OnPropertyChanged(null);
            }
        }

        public string Package
        {
            get => _package;
            set
            {
                if (_package == value) return;
                _package = value;
                OnPropertyChanged(null);

                // A new package overwrites Message: for example, a Package of Core gives
                // "Processing: Core", and a blank package clears the message.
                if (string.IsNullOrWhiteSpace(_package)) Message = string.Empty;
                else Message = $"Processing: {_package}";
            }
        }

        public int Progress
        {
            get => _progress;
            set
            {
                if (Math.Abs(_progress - value) < 0.0001) return;
                _progress = value;
                OnPropertyChanged(null);
            }
        }

        /// <summary>
        /// Message is applied before Package, so when a report carries a new package name, the
        /// derived text replaces the report's own message. Null fields leave the current values in
        /// place.
        /// </summary>
        public void ProcessProgressReport(ProgressReport report)
        {
            Progress = report.Progress;
            if (report.Message != null)
                Message = report.Message;

            if (report.PackageName != null)
                Package = report.PackageName;
        }

        /// <summary>
        /// Clearing Package after Message only reaches the blank-package branch if Package was
        /// non-empty; either way, Message ends up empty.
        /// </summary>
        public void Reset()
        {
            Message = string.Empty;
            Package = string.Empty;
            Progress = 0;
        }
    }
}
