/*
 * Event data carrying a redirect URL, set once by the constructor and read-only afterwards.
 */
using System;

namespace EVRINO.Belsatix.App.Main.Common
{
    public class AuthEventArgs : EventArgs
    {
        public string Redirect_Url { get; private set; }
        public AuthEventArgs(string url) : base()
        {
            Redirect_Url = url;
        }
    }
}
