/*
 * A WPF user control that shows an HTML string as formatted text in its RichTextBox. Setting
 * HtmlContent fires OnHtmlContentChanged, which hands the string to RenderHtml and swaps in the
 * resulting FlowDocument, or an error paragraph if conversion throws. Hyperlink clicks bubble up
 * to a handler attached in the constructor, and that handler opens only absolute http, https and
 * mailto links. The box's current size is copied into two read-only dependency properties so that
 * bindings can observe it.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using EVRINO.Belsatix.HtmlRenderControl.Render;

namespace EVRINO.Belsatix.HtmlRenderControl
{
    /// <summary>
    /// Interaction logic for HtmlRenderControl.xaml
    /// </summary>
    public partial class HtmlRenderControl : UserControl
    {
        /// <summary>
        /// The change callback runs only when the value actually differs, so assigning the same
        /// string again does not re-render.
        /// </summary>
        public static readonly DependencyProperty HtmlContentProperty = DependencyProperty.Register(nameof(HtmlContent), typeof(string),
            typeof(HtmlRenderControl), new PropertyMetadata(null, OnHtmlContentChanged));

        /// <summary>
        /// The key stays with this class, so only the private setters below can write the value,
        /// while outside code can read or bind to it.
        /// </summary>
        public static readonly DependencyPropertyKey RichTextBoxActualWidthPropertyKey = DependencyProperty.RegisterReadOnly(
            nameof(RichTextBoxActualWidth), typeof(double), typeof(HtmlRenderControl), new PropertyMetadata(0d));

        public static readonly DependencyProperty RichTextBoxActualWidthProperty = RichTextBoxActualWidthPropertyKey.DependencyProperty;

        public static readonly DependencyPropertyKey RichTextBoxActualHeightPropertyKey = DependencyProperty.RegisterReadOnly(
            nameof(RichTextBoxActualHeight), typeof(double), typeof(HtmlRenderControl), new PropertyMetadata(0d));

        public static readonly DependencyProperty RichTextBoxActualHeightProperty = RichTextBoxActualHeightPropertyKey.DependencyProperty;

        private readonly RenderHtml _renderHtml;

        public string HtmlContent
        {
            get { return (string)GetValue(HtmlContentProperty); }
            set { SetValue(HtmlContentProperty, value); }
        }

        public double RichTextBoxActualHeight
        {
            get { return (double)GetValue(RichTextBoxActualHeightProperty); }
            private set { SetValue(RichTextBoxActualHeightPropertyKey, value); }
        }

        public double RichTextBoxActualWidth
        {
            get { return (double)GetValue(RichTextBoxActualWidthProperty); }
            private set { SetValue(RichTextBoxActualWidthPropertyKey, value); }
        }

        public HtmlRenderControl()
        {
            InitializeComponent();

            _renderHtml = new RenderHtml();

            // Hyperlinks inside a RichTextBox react to clicks only when IsDocumentEnabled is true;
            // otherwise they behave as editable text.
            RichTextBox.IsDocumentEnabled = true;
            // The handler is attached to the box rather than to each Hyperlink, so documents
            // swapped in later need no re-wiring.
            RichTextBox.AddHandler(Hyperlink.ClickEvent, new RoutedEventHandler(OnHyperlinkClick));
        }

        private void OnHyperlinkClick(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource is Hyperlink hyperlink && hyperlink.NavigateUri != null)
            {
                // The click is marked handled before the scheme check, so rejected links are
                // consumed as well and go no further.
                e.Handled = true;

                if (!IsWebLink(hyperlink.NavigateUri))
                {
                    return;
                }

                try
                {
                    // UseShellExecute lets the operating system open the URI with its associated
                    // application, such as a browser or mail client.
                    ProcessStartInfo wySandbox = new ProcessStartInfo
                    {
                        FileName = hyperlink.NavigateUri.ToString(),
                        UseShellExecute = true,
                    };

                    Process.Start(wySandbox);
                }
                catch (Exception)
                {
                }
            }
        }

        private static bool IsWebLink(Uri uri)
        {
            // Relative URIs, such as those built from a missing or relative href, fail
            // IsAbsoluteUri; file: and other schemes fail the scheme test.
            return uri.IsAbsoluteUri
                && (uri.Scheme == Uri.UriSchemeHttp
                    || uri.Scheme == Uri.UriSchemeHttps
                    || uri.Scheme == Uri.UriSchemeMailto);
        }

        private void RichTextBox_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Because these setters go through the read-only keys, bound targets are notified of
            // every size change.
            RichTextBoxActualWidth = e.NewSize.Width;
            RichTextBoxActualHeight = e.NewSize.Height;
        }

        private static void OnHtmlContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            HtmlRenderControl htmlEditor = (HtmlRenderControl)d;

            htmlEditor.UpdateDocument((string)e.NewValue);
        }

        private void UpdateDocument(string html)
        {
            // Null or empty input yields a blank document without calling the converter.
            if (string.IsNullOrEmpty(html))
            {
                RichTextBox.Document = new FlowDocument();
                return;
            }

            try
            {
                FlowDocument document = _renderHtml.ConvertHtmlToFlowDocument(html);
                RichTextBox.Document = document;
            }
            catch (Exception ex)
            {
                // The exception message is shown inside the document rather than rethrown, so a
                // bad href or parse failure never escapes the property setter.
                RichTextBox.Document = new FlowDocument(new Paragraph(new Run($"Ошибка парсинга HTML: {ex.Message}")));
            }
        }
    }
}
