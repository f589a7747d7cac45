/*
 * A maintenance notice modal with close, email, website and chat buttons. Each contact button
 * opens its URI through the shell and then raises Ev_Close. If starting the process throws, the
 * error is shown in a message box and Ev_Close is not raised.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace EVRINO.Belsatix.App.Main.Pages.Modals
{
    public partial class Pages_Modal_TechnicalWorks : UserControl
    {
        public event RoutedEventHandler? Ev_Close;

        public Pages_Modal_TechnicalWorks()
        {
            InitializeComponent();
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            Ev_Close?.Invoke(this, e);
        }

        private void Go_Email_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The subject line embeds Common.AppConfigWPF.Version after pre-encoded %20
                // spaces, so the mail names the running version. UseShellExecute routes the mailto
                // URI to the default mail client.
                Process.Start(new ProcessStartInfo("mailto:support@helpdesk.example?subject=Error%20api%20connection.%20Ver.%20" + Common.AppConfigWPF.Version) { UseShellExecute = true });
                Ev_Close?.Invoke(this, e);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Не удалось открыть почтовый клиент: " + ex.Message);
            }
        }

        private void Go_Web_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The website link comes from AppConsts.Support_WebUrl rather than from a local
                // literal.
                Process.Start(new ProcessStartInfo(AppConsts.Support_WebUrl) { UseShellExecute = true });
                Ev_Close?.Invoke(this, e);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Не удалось открыть веб-сайт: " + ex.Message);
            }
        }

        private void Go_Telegramm_Click(object sender, RoutedEventArgs e)
        {
            string URL = "https://t.me/helpdesk_example";
            try
            {
                Process.Start(new ProcessStartInfo(URL) { UseShellExecute = true });
                Ev_Close?.Invoke(this, e);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Не удалось открыть Telegram: " + ex.Message);
            }

        }
    }
}
