/*
 * Wraps a text box with hint-style behaviour and a horizontal scroll that follows the caret.
 * _PrevText holds the hint. Gaining focus clears the box when it still shows the hint, and losing
 * focus with an empty box puts the hint back. Prop_text's setter writes both the text and the
 * hint, so the value set is what reappears on blur. Act_NextState, Act_InvalidCode and
 * Act_EnteringCode let the host change the hint and border colour as code entry proceeds.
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
    /// Interaction logic for Component_Profile_LogInInput.xaml
    /// </summary>
    public partial class Component_Profile_LogInInput : UserControl
    {
        public event RoutedEventHandler? Ev_TextChanged;



        /// <summary>
        /// This value is compared against the box's text to decide whether the box shows the hint
        /// or user input. Typing exactly the hint text therefore counts as showing the hint.
        /// </summary>
        public string? _PrevText;

        public string Prop_text
        {
            get
            {
                return TextBlock_Main.Text;
            }
            set
            {
                TextBlock_Main.Text = value;
                _PrevText = value;
            }
        }


        public Component_Profile_LogInInput()
        {
            InitializeComponent();
        }


        private void UserControl_GotFocus(object sender, RoutedEventArgs e)
        {
            if (TextBlock_Main.Text == _PrevText)
            {
                TextBlock_Main_Animate.Foreground = (SolidColorBrush)FindResource("LabelMain_Brush");
                TextBlock_Main.Text = "";
            }
        }



        private void UserControl_LostFocus(object sender, RoutedEventArgs e)
        {
            if (TextBlock_Main.Text == "")
            {
                TextBlock_Main_Animate.Foreground = (SolidColorBrush)FindResource("LabelDop_Brush");
                // An empty box on blur means the user kept nothing, so the hint returns with the
                // dimmer brush.
                TextBlock_Main.Text = _PrevText;
            }
        }



        private void TextBlock_Main_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Forwarded on every change, including the clears and restores made by the focus
            // handlers above.
            Ev_TextChanged?.Invoke(this, e);
        }



        public void Act_NextState()
        {
            // Only the stored hint changes here, and it shows the next time the box is left empty
            // on blur. TextBlock_Main_Animate, a separate element from TextBlock_Main, is emptied.
            _PrevText = "Введите код";
            TextBlock_Main_Animate.Text = "";
        }



        public void Act_InvalidCode()
        {
            TextBlock_Main_Animate.BorderBrush = (SolidColorBrush)FindResource("BrandOrange_Brush");
        }



        /// <summary>
        /// Визуальное обозначение состояния, когда ввод еще не заручился поддержкой сервера, но модуль уже ждет правильный код
        /// </summary>
        public void Act_EnteringCode()
        {
            TextBlock_Main_Animate.BorderBrush = (SolidColorBrush)FindResource("BrandTurquoise_Brush");
        }

        

        public void Act_Focuse()
        {
            TextBlock_Main_Animate.Focus();
        }



        private async void Grid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Focus is moved 20 ms after the preview mouse-down instead of inside the handler
            // itself.
            await Task.Delay(20);
            TextBlock_Main_Animate.Focus();
        }



        private void TextBlock_Main_Animate_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // Скроллим, когда курсор вводит цифры, которые не убираются в TextBlock_Main_Animate
            if (sender is not TextBox textBox || !textBox.IsKeyboardFocused)
            {
                // Skipped unless a keyboard-focused text box raised the event, so selection
                // changes made while unfocused never scroll.
                return;
            }

            // Example: with offset 0 and viewport 100, a caret rectangle whose right edge is 130
            // scrolls to 30. A later caret left edge of 20 with offset 30 scrolls back to 20. A
            // caret already in view leaves the offset unchanged.
            Rect rect = textBox.GetRectFromCharacterIndex(textBox.CaretIndex);
            double offset = ScrollViewer_Main.HorizontalOffset;
            double viewport = ScrollViewer_Main.ViewportWidth;

            if (rect.Right > offset + viewport)
            {
                ScrollViewer_Main.ScrollToHorizontalOffset(rect.Right - viewport);
            }
            else if (rect.Left < offset)
            {
                ScrollViewer_Main.ScrollToHorizontalOffset(rect.Left);
            }
        }

    }
}
