/*
 * Shows one temporary-mail message. Sender, date, title and body are written straight into text
 * blocks through set-only properties, and the delete and close buttons are forwarded as Ev_Del and
 * Ev_Close with this control as sender.
 */
using System.Windows;
using System.Windows.Controls;

namespace EVRINO.Belsatix.App.Main.Pages.Modals
{
    public partial class Pages_Modal_TempMail_ReadMessage : UserControl
    {
        public string Prop_Sender
        {
            // The sender gets a fixed Russian label as a prefix, while the other fields are shown
            // exactly as given.
            set { TextBlock_Sender.Text = "От: " + value; }
        }
        public string Prop_Date
        {
            set { TextBlock_Date.Text = value ; }
        }
        public string Prop_Title
        {
            set { TextBlock_Title.Text = value; }
        }
        public string Prop_Content
        {
            set { TextBlock_Content.Text = value; }
        }

        public event RoutedEventHandler? Ev_Del;
        public event RoutedEventHandler? Ev_Close;

        public Pages_Modal_TempMail_ReadMessage()
        {
            InitializeComponent();
        }

        private void Del_Button_Click(object sender, RoutedEventArgs e)
        {
            Ev_Del?.Invoke(this, e);
        }

        private void Close_Button_Click(object sender, RoutedEventArgs e)
        {
            Ev_Close?.Invoke(this, e);
        }
    }
}
