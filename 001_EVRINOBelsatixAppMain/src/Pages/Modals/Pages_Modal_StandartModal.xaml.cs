/*
 * A general message modal whose title, body text, button caption and card width are set through
 * write-only properties; the button click is forwarded as Ev_Click.
 */
using System.Windows;
using System.Windows.Controls;

namespace EVRINO.Belsatix.App.Main.Pages.Modals
{
    public partial class Pages_Modal_StandartModal : UserControl
    {
        public string Prop_Title
        {
            set { TextBlock_Title.Text = value; }
        }

        public string Prop_Content
        {
            set 
            {
                // Only an exactly empty string collapses the content block so it takes no space;
                // any other value, null included, makes it visible.
                if (value == "")
                {
                    TextBlock_Content.Visibility = Visibility.Collapsed;
                }
                else
                {
                    TextBlock_Content.Visibility = Visibility.Visible;
                }
                TextBlock_Content.Text = value; 
            }
        }
        
        public string Prop_ButtonText
        {
            set { Button_Main.Prop_Text = value; }
        }

        /// <summary>
        /// Sets the width of the card border, not of this control.
        /// </summary>
        public double Prop_Width
        {
            set { Border_Main.Width = value; }
        }

        public event RoutedEventHandler? Ev_Click;

        public Pages_Modal_StandartModal()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Ev_Click?.Invoke(this, e);
        }
    }
}
