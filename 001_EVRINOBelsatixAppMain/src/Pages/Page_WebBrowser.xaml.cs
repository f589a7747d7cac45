/*
 * Hosts a browser view with a title, a description, a zoom box, plus and minus buttons, reload and
 * a back button that raises Ev_GoBack. Zoom can come from Prop_Zoom, the buttons or typing. All
 * three end up writing TextBox_Scale, and its TextChanged handler applies the parsed value to
 * Browser_Main. Text is always parsed and formatted with the invariant culture, so the separator
 * is ".".
 */
using System.Windows;
using System.Windows.Controls;

namespace EVRINO.Belsatix.App.Main.Pages
{
    public partial class Page_WebBrowser : UserControl
    {
        public string Prop_URL { set { this.Browser_Main.Source = new Uri("http://"+ value); } }
        /// <summary>
        /// Writing the box also fires TextChanged, which applies the same zoom again.
        /// </summary>
        public double Prop_Zoom { set { this.Browser_Main.ZoomFactor = value; this.TextBox_Scale.Text = value.ToString(System.Globalization.CultureInfo.InvariantCulture); } }
        public string Prop_Title { set { this.TextBlock_Title.Text = value; } }
        public string Prop_Description { set { this.TextBlock_Description.Text = value; } }
        public event RoutedEventHandler Ev_GoBack;
        public Page_WebBrowser()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Filters keystrokes before they reach the box. Digits pass, and "." passes only into
        /// non-empty text that has no "." yet. A "0" is refused once the text holds a "0", and any
        /// input is refused once the text is already four characters long. On empty text, "." or
        /// "0" is turned into "0." with the caret after it. For example, typing "1" then "." then
        /// "5" gives "1.5", and a second "." is refused.
        /// </summary>
        private void TextBox_Scale_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            if (!char.IsDigit(e.Text, 0) && (e.Text != "." || this.TextBox_Scale.Text.Contains(".") || this.TextBox_Scale.Text.Length == 0))
            {
                e.Handled = true;
            }
            if (e.Text == "0" && this.TextBox_Scale.Text.Contains("0"))
            {
                e.Handled = true;
            }
            if (this.TextBox_Scale.Text.Length > 3)
            {
                e.Handled = true;
            }
            if (e.Text == "." && this.TextBox_Scale.Text.Length <= 0)
            {
                e.Handled = true;
                this.TextBox_Scale.Text = "0.";
                this.TextBox_Scale.CaretIndex = 2;
            }
            if (e.Text == "0" && this.TextBox_Scale.Text.Length <= 0)
            {
                e.Handled = true;
                this.TextBox_Scale.Text = "0.";
                this.TextBox_Scale.CaretIndex = 2;
            }
        }

        /// <summary>
        /// Adds 0.1 and shows one decimal, so "1.0" becomes "1.1". Text that does not parse, such
        /// as an empty box, is treated as if it were 1.0.
        /// </summary>
        private void Button_Plus_Ev_Button_Click(object sender, RoutedEventArgs e)
        {
            string inputText = this.TextBox_Scale.Text.Trim();

            if (double.TryParse(inputText, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out double result))
            {
                result += 0.1;
                this.TextBox_Scale.Text = result.ToString("F1", System.Globalization.CultureInfo.InvariantCulture);
                this.Browser_Main.ZoomFactor = result;
            }
            else
            {
                this.Browser_Main.ZoomFactor = 1.1;
                this.TextBox_Scale.Text = "1.1";
            }
        }

        /// <summary>
        /// Text that does not parse is treated as if it were 1.0, so the zoom goes to 0.9.
        /// </summary>
        private void Button_Minus_Ev_Button_Click(object sender, RoutedEventArgs e)
        {
                    string inputText = this.TextBox_Scale.Text.Trim();

            if (double.TryParse(inputText, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out double result))
            {
                // Decreases only while above 0.1, so the zoom never reaches 0.
                if (result > 0.1)
                {
                    result -= 0.1;
                    this.TextBox_Scale.Text = result.ToString("F1", System.Globalization.CultureInfo.InvariantCulture);
                    this.Browser_Main.ZoomFactor = result;
                }
            }
            else
            {
                this.Browser_Main.ZoomFactor = 0.9;
                this.TextBox_Scale.Text = "0.9";
            }
        }

        /// <summary>
        /// Empty or unparseable text leaves the zoom unchanged.
        /// </summary>
        private void TextBox_Scale_TextChanged(object sender, TextChangedEventArgs e)
        {
    string inputText = this.TextBox_Scale.Text.Trim();

            if (!string.IsNullOrEmpty(inputText) && double.TryParse(inputText, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out double result))
            {
                // Browser_Main can still be unassigned if this fires while InitializeComponent is
                // loading the XAML.
                if (this.Browser_Main != null)
                {
                    if (result > 0)
                    {
                        this.Browser_Main.ZoomFactor = result;
                    }
                    else
                    {
                        // Zero falls back to 1. For example, the "0." written by the input filter
                        // parses as 0 and resets the zoom to 1.
                        this.Browser_Main.ZoomFactor = 1;
                    }
                }
            }
        }

        private void Button_Reload_Ev_Button_Click(object sender, RoutedEventArgs e)
        {
            this.Browser_Main.Reload();
        }

        private void Component_Common_GoBack_Ev_Button_Click(object sender, RoutedEventArgs e)
        {
            Ev_GoBack?.Invoke(this, e);
        }
    }
}
