/*
 * A contacts modal whose hyperlinks open through the system's default handler and whose button
 * click is forwarded as Ev_Button_Click.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using EVRINO.Belsatix;

namespace EVRINO.Belsatix.App.Main.Pages.Modals
{
    public partial class Pages_Modal_SupportContacts : UserControl
    {
        public event RoutedEventHandler? Ev_Button_Click;

        public Pages_Modal_SupportContacts()
        {
            InitializeComponent();
        }

        private void OnNavigate(object sender, RequestNavigateEventArgs e)
        {
            // AbsoluteUri needs an absolute link. Marking the event handled keeps WPF from also
            // trying to navigate to it itself.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
            e.Handled = true;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Ev_Button_Click?.Invoke(this, e);
        }
    }
}
