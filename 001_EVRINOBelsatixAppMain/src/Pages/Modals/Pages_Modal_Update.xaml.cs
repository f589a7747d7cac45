/*
 * Update prompt modal. Prop_Required switches between a panel for optional updates and a single
 * button for required ones. Button clicks are forwarded as Ev_Ok and Ev_Cancel with the original
 * sender.
 */
using System.Windows;
using System.Windows.Controls;

namespace EVRINO.Belsatix.App.Main.Pages.Modals
{
    /// <summary>
    /// Логика взаимодействия для Pages_Modal_Update.xaml
    /// </summary>
    public partial class Pages_Modal_Update : UserControl
    {
        #region Свойства компонента
        /// <summary>
        /// true hides StackPanel_NoReq and shows Button_OkRequired; false does the reverse. Hidden
        /// keeps each element's layout space, so switching does not move the surrounding content.
        /// </summary>
        public bool Prop_Required
        {
            set
            {
                if (value == true)
                {
                    this.StackPanel_NoReq.Visibility = Visibility.Hidden;
                    this.Button_OkRequired.Visibility = Visibility.Visible;
                }
                else
                {
                    this.StackPanel_NoReq.Visibility = Visibility.Visible;
                    this.Button_OkRequired.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Sets the message text; the caller supplies the whole content, with nothing added in
        /// front.
        /// </summary>
        public string Prop_ContentText
        {
            set { this.TextBlock_Content.Text = value; }
        }

        #endregion

        #region Подключение собственных кнопок компонента
        //отмена
        public event RoutedEventHandler? Ev_Cancel;

        //Ок
        public event RoutedEventHandler? Ev_Ok;
        #endregion

        #region Конструктор
        public Pages_Modal_Update()
        {
            InitializeComponent();
        }
        #endregion

        #region Внутрии события нажатия кнопок
        private void Button_Ok_Click(object sender, RoutedEventArgs e)
        {
            Ev_Ok?.Invoke(sender, e);
        }
        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Ev_Cancel?.Invoke(sender, e);
        }
        #endregion
    }
}
