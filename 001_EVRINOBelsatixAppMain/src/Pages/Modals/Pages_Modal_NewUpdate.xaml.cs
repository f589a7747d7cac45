/*
 * A modal with update and cancel buttons that only forwards each click as Ev_Update or Ev_Cancel,
 * with this control as sender, so the subscriber decides what happens next.
 */
using System.Windows;
using System.Windows.Controls;

namespace EVRINO.Belsatix.App.Main.Pages.Modals
{
    public partial class Pages_Modal_NewUpdate : UserControl
    {
        public event RoutedEventHandler? Ev_Update;
        public event RoutedEventHandler? Ev_Cancel;

        public Pages_Modal_NewUpdate()
        {
            InitializeComponent();
        }

        private void Update_Button_Click(object sender, RoutedEventArgs e)
        {
            Ev_Update?.Invoke(this, e);
        }

        private void Cancel_Button_Click(object sender, RoutedEventArgs e)
        {
            Ev_Cancel?.Invoke(this, e);
        }
    }
}
