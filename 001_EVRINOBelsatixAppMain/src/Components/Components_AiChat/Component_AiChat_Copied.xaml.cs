/*
 * Clicking the close button raises Ev_Close, passing this control as the sender along with the
 * click's own event arguments; there is no other behaviour.
 */
using System.Windows;
using System.Windows.Controls;

namespace EVRINO.Belsatix.App.Main.Components.Components_AiChat
{
    public partial class Component_AiChat_Copied : UserControl
    {
        public event RoutedEventHandler? Ev_Close;

        public Component_AiChat_Copied()
        {
            InitializeComponent();
        }

        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            Ev_Close?.Invoke(this, e);
        }
    }
}
