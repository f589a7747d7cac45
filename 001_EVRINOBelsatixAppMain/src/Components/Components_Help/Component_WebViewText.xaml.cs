/*
 * Hosts a WebView2 control that renders an HTML string and defers rendering until the browser core
 * has been created. Initialization starts when the control loads, or earlier if HtmlContent is set
 * before that. Once _isWebViewInitialized is true, later assignments navigate at once, and content
 * stored earlier is shown at the end of initialization.
 */
using System;
using System.Windows.Controls;

namespace EVRINO.Belsatix.App.Main.Components.Components_Help
{
    public partial class Component_WebViewText : UserControl
    {
        #region Props

        private string _htmlContent = null;
        private bool _isWebViewInitialized = false;

        /// <summary>Текст для отображения в WebView</summary>
        public string HtmlContent
        {
            get => _htmlContent;
            set
            {
                _htmlContent = value;

                // Если WebView уже инициализирован, сразу перезагружаем
                if (_isWebViewInitialized)
                {
                    // Dispatcher.Invoke runs the navigation synchronously on the control's UI
                    // thread, so the setter can be reached from another thread.
                    this.Dispatcher.Invoke(() =>
                    {
                        this.HtmlPanelControl.NavigateToString(value);
                    });
                }
                else
                {
                    // Если не готов, ждём инициализации
                    InitializeAndSetContentAsync(value);
                }
            }
        }

        #endregion

        #region Methods

        public Component_WebViewText()
        {
            InitializeComponent();
            this.Loaded += OnControlLoaded;
        }

        // Обработчик загрузки контрола
        private async void OnControlLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            await InitializeWebView2Async();
        }

        // Инициализация WebView2
        private async System.Threading.Tasks.Task InitializeWebView2Async()
        {
            try
            {
                await HtmlPanelControl.EnsureCoreWebView2Async(null);
                // The flag is set before the settings are applied. If EnsureCoreWebView2Async
                // throws, the flag stays false and the next HtmlContent assignment tries
                // initialization again; the exception itself is discarded.
                _isWebViewInitialized = true;

                HtmlPanelControl.CoreWebView2.Settings.IsScriptEnabled = true;
                HtmlPanelControl.CoreWebView2.Settings.IsWebMessageEnabled = true;

                // Shows content that was assigned before the core was ready. A null or empty
                // string is not navigated to.
                if (!string.IsNullOrEmpty(_htmlContent))
                {
                    HtmlPanelControl.NavigateToString(_htmlContent);
                }
            }
            catch(Exception)
            { }
        }

        // Если содержимое задаётся ДО инициализации - ждём
        private async System.Threading.Tasks.Task InitializeAndSetContentAsync(string html)
        {
            await InitializeWebView2Async();

            if (_isWebViewInitialized)
            {
                HtmlPanelControl.NavigateToString(html);
            }
        }

        #endregion
    }
}
