using System;
using System.IO;
using System.Web;
using System.Windows.Controls;
using Microsoft.Extensions.Logging;
using Microsoft.Web.WebView2.Core;
using EVRINO.Belsatix.App.Main.ViewModels;
using EVRINO.Belsatix.Common;

namespace EVRINO.Belsatix.App.Main.Components.Components_Profile
{
    /// <summary>
    /// Shows a provider's sign-in link. When the browser reaches the provider's redirect address
    /// (the link's redirect_uri) the full address, with its code and state, goes to the login page
    /// through vm.RaiseGotRedirect and the redirect host is never loaded. A page that closes itself
    /// (window.close) raises vm.RaiseUserCancel.
    /// </summary>
    public partial class Component_Profile_BrowserPage : UserControl
    {
        readonly ILogger log = AppLog.CreateLogger(typeof(Component_Profile_BrowserPage));
        private readonly ViewModel_Browser _vm;
        private readonly string _redirectUri;

        public Component_Profile_BrowserPage(string url, ViewModel_Browser vm)
        {
            InitializeComponent();
            _vm = vm;
            _redirectUri = HttpUtility.ParseQueryString(new Uri(url).Query).Get("redirect_uri") ?? "";
            // Setting Source starts WebView2 once the control is shown.
            Browser.Source = new Uri(url);
        }

        private bool IsRedirect(string uri)
        {
            return Uri.TryCreate(uri, UriKind.Absolute, out Uri? u)
                && string.Equals(u.GetLeftPart(UriPartial.Path).TrimEnd('/'), _redirectUri.TrimEnd('/'), StringComparison.OrdinalIgnoreCase);
        }

        private void Browser_NavigationStarting(object? sender, CoreWebView2NavigationStartingEventArgs e)
        {
            // A redirect without a query is a form POST (Apple's response_mode=form_post); its
            // values are read from the request body in CoreWebView2_WebResourceRequested.
            if (!IsRedirect(e.Uri) || !e.Uri.Contains('?'))
                return;
            e.Cancel = true;
            _vm.RaiseGotRedirect(e.Uri);
        }

        private void Browser_CoreWebView2InitializationCompleted(object? sender, CoreWebView2InitializationCompletedEventArgs e)
        {
            if (!e.IsSuccess)
            {
                log.LogError(e.InitializationException, "Не удалось запустить WebView2");
                return;
            }
            Browser.CoreWebView2.AddWebResourceRequestedFilter(_redirectUri + "*", CoreWebView2WebResourceContext.Document);
            Browser.CoreWebView2.WebResourceRequested += CoreWebView2_WebResourceRequested;
            Browser.CoreWebView2.WindowCloseRequested += (s, a) => _vm.RaiseUserCancel();
        }

        /// <summary>
        /// The posted form is handed on as the redirect address's query, the form the
        /// authentificators read; the redirect host gets an empty answer instead of the request.
        /// </summary>
        private void CoreWebView2_WebResourceRequested(object? sender, CoreWebView2WebResourceRequestedEventArgs e)
        {
            if (e.Request.Method != "POST" || e.Request.Content == null || !IsRedirect(e.Request.Uri))
                return;
            string form;
            using (StreamReader reader = new(e.Request.Content))
                form = reader.ReadToEnd();
            e.Response = Browser.CoreWebView2.Environment.CreateWebResourceResponse(null, 204, "No Content", "");
            _vm.RaiseGotRedirect($"{e.Request.Uri}?{form}");
        }
    }
}
