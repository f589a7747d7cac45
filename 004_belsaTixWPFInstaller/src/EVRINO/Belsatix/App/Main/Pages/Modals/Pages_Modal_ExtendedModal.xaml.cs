/*
 * A modal dialog view whose title, body and two button captions are set through write-only
 * properties that write straight into named elements and are never read back. Clicks on the Ok and
 * Cancel buttons are re-raised as Ev_Ok and Ev_Cancel with the dialog itself as sender.
 */
using System.Windows;
using System.Windows.Controls;

namespace EVRINO.Belsatix.App.Main.Pages.Modals
{
    /// <summary>
    /// Логика взаимодействия для Pages_Modal_ExtendedModal.xaml
    /// </summary>
    public partial class Pages_Modal_ExtendedModal : UserControl
    {
        #region Конструктор
        public Pages_Modal_ExtendedModal()
        {
            InitializeComponent();
        }
        #endregion

        #region Свойства

        public string Prop_TitleText
        {
            set
            {
                TextBlock_Title.Text = value;
            }
        }

        public string Prop_ContentText
        {
            set
            {
                TextBlock_Content.Text = value;
            }
        }

        public string Prop_OkText
        {
            set
            {
                // The caption goes to the Ok button's own Prop_Text rather than to a text block
                // here.
                Button_Ok.Prop_Text = value;
            }
        }

        public string Prop_CancelText
        {
            set
            {
                Button_Cancel.Prop_Text = value;
            }
        }

        #endregion

        #region События

        public event RoutedEventHandler Ev_Cancel;
        public event RoutedEventHandler Ev_Ok;

        /// <summary>
        /// The dialog becomes the sender; the click args pass on unchanged.
        /// </summary>
        private void Button_Ok_Click(object sender, RoutedEventArgs e)
        {
            Ev_Ok?.Invoke(this, e);
        }

        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Ev_Cancel?.Invoke(this, e);
        }

        #endregion
    }
}
