/*
 * Code-behind for a search box that shows placeholder text, kept in _PrevText, while it is empty
 * and unfocused. Gaining focus clears the placeholder, and losing focus with an empty box puts it
 * back. The two icon buttons both raise Ev_Click, one of them after clearing the text.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using EVRINO.Belsatix.App.Main.Models.Models_Enums;


namespace EVRINO.Belsatix.App.Main.Components._Components_Common
{
    public partial class Component_Common_Search : UserControl
    {
        public string Prop_text
        {
            get
            {
                return TextBlock_Main.Text;
            }
            set
            {
                TextBlock_Main.Text = value;
                // The assigned text also becomes the placeholder, so it is cleared on the next
                // focus.
                _PrevText = value;
            }
        }
        public event RoutedEventHandler? Ev_TextChanged;

        /// <summary>
        /// Срабатывает при нажатии на лупу или на крестик
        /// </summary>
        public event RoutedEventHandler? Ev_Click;


        public string _PrevText = "Поиск";
        public Component_Common_Search()
        {
            InitializeComponent();
        }


        private void UserControl_GotFocus(object sender, RoutedEventArgs e)
        {
            // Only text equal to the placeholder is cleared; typed search text survives a refocus.
            if (TextBlock_Main.Text == _PrevText)
            {
                TextBlock_Main.Text = "";
            }
        }

        private void UserControl_LostFocus(object sender, RoutedEventArgs e)
        {
            if (TextBlock_Main.Text == "")
            {
                TextBlock_Main.Text = _PrevText;
            }
        }

        private void TextBlock_Main_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Also fires when the placeholder is cleared or restored, since those change the text
            // too; Prop_text returns the placeholder itself while the box is empty and unfocused.
            Ev_TextChanged?.Invoke(this, e);
        }

        public void Act_Focuse()
        {
            TextBlock_Main.Focus();
        }

        private void Component_Common_ButtonAnimationIcon_Ev_ButtonClick(object sender, RoutedEventArgs e)
        {
            Ev_Click?.Invoke(this, e);
        }

        private void Component_Common_ButtonAnimationIcon_Ev_ButtonClick_1(object sender, RoutedEventArgs e)
        {
            // Clearing raises Ev_TextChanged before Ev_Click.
            TextBlock_Main.Text = "";

            Ev_Click?.Invoke(this, e);
        }

        /// <summary>
        /// Any mouse press inside the grid moves focus to TextBlock_Main.
        /// </summary>
        private void Grid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            TextBlock_Main.Focus();
        }
    }
}
