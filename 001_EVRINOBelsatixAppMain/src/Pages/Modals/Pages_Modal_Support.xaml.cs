/*
 * A support modal offering email, website and chat links. Each button hands its URI to the shell
 * and raises Ev_Close only when the launch did not throw. Otherwise it shows the error in a
 * message box, and the modal stays open.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using EVRINO.Belsatix;

namespace EVRINO.Belsatix.App.Main.Pages.Modals
{
    public partial class Pages_Modal_Support : UserControl
    {
        public event RoutedEventHandler? Ev_Close;

        public Pages_Modal_Support()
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
                // The mail subject carries the app version from Common.AppConfigWPF.Version, with
                // spaces already encoded as %20. UseShellExecute lets the system's default handler
                // open the mailto URI instead of treating it as an executable.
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
            // The chat link is a local literal, while the website link comes from
            // AppConsts.Support_WebUrl.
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
