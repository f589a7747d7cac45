/*
 * Collects a four-digit code through four single-character text boxes and reports when the last
 * box changes. Typing one character into any of the first three boxes moves focus to the next box.
 * A preview handler rejects non-digit input, and Prop_Code joins the four boxes in order. Any
 * change to the fourth box raises Ev_SendCode. The host can then call Act_InvalidCode, which
 * highlights all four borders, waits, clears the boxes and returns focus to the first box.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace EVRINO.Belsatix.App.Main.Components.Components_Profile
{
    /// <summary>
    /// Interaction logic for Component_Profile_InputCode.xaml
    /// </summary>
    public partial class Component_Profile_InputCode : UserControl
    {
        /// <summary>
        /// Raised on every change to the fourth box, with this control as sender and the original
        /// TextChanged arguments passed through.
        /// </summary>
        public event RoutedEventHandler? Ev_SendCode;



        public string Prop_Code
        {
            get
            {
                // The boxes are joined in order, so a partly filled entry gives a shorter string:
                // boxes "1", "2", "", "" yield "12".
                return TextBox_Field_1.Text + TextBox_Field_2.Text + TextBox_Field_3.Text + TextBox_Field_4.Text;
            }
        }


        public Component_Profile_InputCode()
        {
            InitializeComponent();
        }


        private void TextBox_Field_1_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Focus moves on only when the box holds exactly one character, so clearing it to
            // empty leaves focus where it is.
            if (TextBox_Field_1.Text.Length == 1)
            {
                TextBox_Field_2.Focus();
            }
        }



        private void TextBox_Field_2_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (TextBox_Field_2.Text.Length == 1)
            {
                TextBox_Field_3.Focus();
            }
        }



        private void TextBox_Field_3_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (TextBox_Field_3.Text.Length == 1)
            {
                TextBox_Field_4.Focus();
            }
        }



        private void TextBox_Field_4_TextChanged(object sender, TextChangedEventArgs e)
        {
            Ev_SendCode?.Invoke(this, e);
        }



        private void DigitOnly_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Setting Handled keeps a non-digit out of the box, while digits pass through to it.
            e.Handled = !char.IsDigit(e.Text, 0);
        }



        private void LostElementFocus(object sender, RoutedEventArgs e)
        {
            // Sets all four borders back to the normal brush, which also removes the highlight
            // left by Act_InvalidCode.
            Border_Field_1.BorderBrush = (SolidColorBrush)FindResource("BackgroundMain_Light_Brush");
            Border_Field_2.BorderBrush = (SolidColorBrush)FindResource("BackgroundMain_Light_Brush");
            Border_Field_3.BorderBrush = (SolidColorBrush)FindResource("BackgroundMain_Light_Brush");
            Border_Field_4.BorderBrush = (SolidColorBrush)FindResource("BackgroundMain_Light_Brush");
        }



        /// <summary>
        /// Because this method is async void, callers get control back at the first await and
        /// cannot wait for the reset to finish.
        /// </summary>
        public async void Act_InvalidCode()
        {
            Border_Field_1.BorderBrush = (SolidColorBrush)FindResource("BrandOrange_Brush");
            Border_Field_2.BorderBrush = (SolidColorBrush)FindResource("BrandOrange_Brush");
            Border_Field_3.BorderBrush = (SolidColorBrush)FindResource("BrandOrange_Brush");
            Border_Field_4.BorderBrush = (SolidColorBrush)FindResource("BrandOrange_Brush");

            // The highlight stays on screen for 1.5 seconds before the entry is wiped.
            await Task.Delay(1500);

            // The boxes are cleared from first to fourth, so when clearing the fourth box raises
            // Ev_SendCode, Prop_Code is already empty.
            TextBox_Field_1.Text = "";
            TextBox_Field_2.Text = "";
            TextBox_Field_3.Text = "";
            TextBox_Field_4.Text = "";

            Border_Field_1.BorderBrush = (SolidColorBrush)FindResource("BackgroundMain_Light_Brush");
            Border_Field_2.BorderBrush = (SolidColorBrush)FindResource("BackgroundMain_Light_Brush");
            Border_Field_3.BorderBrush = (SolidColorBrush)FindResource("BackgroundMain_Light_Brush");
            Border_Field_4.BorderBrush = (SolidColorBrush)FindResource("BackgroundMain_Light_Brush");

            TextBox_Field_1.Focus();
        }
    }
}
