/*
 * A view model for a browser host. It holds the user control that is currently shown and passes
 * redirect, logout and cancel signals to subscribers through its Raise methods.
 */
using System;
using System.Windows.Controls;
using EVRINO.Belsatix.App.Main.Common;

namespace EVRINO.Belsatix.App.Main.ViewModels
{
    public class ViewModel_Browser : ViewModel_Base
    {
        private UserControl currentContent;

        public event EventHandler<AuthEventArgs> GotRedirect;
        public void RaiseGotRedirect(string url)
        {
            // The received URL is handed to subscribers wrapped in AuthEventArgs.
            GotRedirect?.Invoke(this, new AuthEventArgs(url));
        }
        public event EventHandler<EventArgs> Logout;
        public void RaiseLogout()
        {
            Logout?.Invoke(this, new EventArgs());
        }
        public event EventHandler<EventArgs> UserCancel;
        public void RaiseUserCancel()
        {
            UserCancel?.Invoke(this, new EventArgs());
        }

        public UserControl CurrentContent
        {
            get { return currentContent; }
            set
            {
                // The notification is raised on every assignment, even when the same control is
                // assigned again.
                currentContent = value;
                RaisePropertyChanged("CurrentContent");
            }
        }
    }
}
