using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace EVRINO.Belsatix.App.Main.Components._Components_Common
{
    public partial class Component_Common_HTMLText : UserControl
    {
        /// <summary>
        /// The last HTML set is kept, so it can be shown once WebView2 finishes initialising.
        /// </summary>
        private string _htmlContent = null; // Сохраняем контент
        private bool _isWebViewInitialized = false; // Флаг для отслеживания инициализации

        /// <summary>
        /// GET и SET HTML-контента для компонента.....
        /// </summary>
        public string Prop_HtmlContent
        {
            // A value set before the control loads is stored and handed to the init path. A value
            // set after that navigates immediately.
            get => _htmlContent;
            set
            {
                _htmlContent = value;

                // Если WebView2 уже инициализирован, обновляем контент напрямую
                if (_isWebViewInitialized)
                {
                    // The page is loaded through the control's Dispatcher, so it runs on the UI
                    // thread that owns the WebView2.
                    Dispatcher.Invoke(() =>
                    {
                        HtmlPanelControl.NavigateToString(value);
                    });
                }
                else
                {
                    // Если WebView2 не инициализирован, ожидаем его загрузки
                    InitializeAndSetContentAsync(value);
                }
            }
        }

        public Component_Common_HTMLText()
        {
            InitializeComponent();
            // WebView2 initialisation is started from Loaded, because the core needs the control
            // to be in the visual tree.
            Loaded += OnControlLoaded; // Асинхронная инициализация при загрузке элемента
        }

        /// <summary>
        /// Обрабатывает событие загрузки компонента.
        /// </summary>
        private async void OnControlLoaded(object sender, RoutedEventArgs e)
        {
            await InitializeWebView2Async();
        }

        /// <summary>
        /// Асинхронно инициализирует WebView2.
        /// </summary>
        private async Task InitializeWebView2Async()
        {
            try
            {
                // Passing null for both arguments uses WebView2's default environment and options.
                // The flag is set only after this await succeeds.
                await HtmlPanelControl.EnsureCoreWebView2Async(null, null);
                _isWebViewInitialized = true;

                // Активируем настройки
                HtmlPanelControl.CoreWebView2.Settings.IsScriptEnabled = true;
                HtmlPanelControl.CoreWebView2.Settings.IsWebMessageEnabled = true;

                // Если HTML-контент уже установлен, отображаем его
                if (!string.IsNullOrEmpty(_htmlContent))
                {
                    // An empty or null string is not navigated, so the view stays blank.
                    HtmlPanelControl.NavigateToString(_htmlContent);
                }
            }
            catch (Exception)
            {
                // Ошибки инициализации игнорируются
            }
        }

        /// <summary>
        /// Асинхронно устанавливает контент после инициализации WebView2.
        /// </summary>
        private async Task InitializeAndSetContentAsync(string html)
        {
            // This may run alongside the Loaded-triggered initialisation. The html is shown only
            // if that initialisation succeeded.
            await InitializeWebView2Async();
            if (_isWebViewInitialized)
            {
                HtmlPanelControl.NavigateToString(html);
            }
        }
    }
}
