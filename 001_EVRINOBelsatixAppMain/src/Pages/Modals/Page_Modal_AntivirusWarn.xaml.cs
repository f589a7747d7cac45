/*
 * Warning modal about antivirus software. The text property puts a fixed warning sentence before
 * the caller's detail. The two buttons are forwarded as Ev_Ok and Ev_Manual, with the inner
 * button's sender passed through.
 */
using System.Windows;
using System.Windows.Controls;
using EVRINO.Belsatix.App.Main.Components._Components_Common;

namespace EVRINO.Belsatix.App.Main.Pages.Modals
{
    /// <summary>
    /// Логика взаимодействия для Page_Modal_AntivirusWarn.xaml
    /// </summary>
    public partial class Page_Modal_AntivirusWarn : UserControl
    {
        #region Свойства компонента
        public string Prop_Text
        {
            // The fixed sentence ends with a newline, so value appears on its own line below it.
            // An empty value leaves only the warning.
            set { this.TextBlock_Content.Text = "Обнаружено Анти вирусное ПО которое может оказывать влияние на стабильную работу VPN.\n" + value; }
        }
        #endregion

        #region Конструктор
        public Page_Modal_AntivirusWarn()
        {
            InitializeComponent();
        }
        #endregion

        #region Подключение собственных кнопок компонента
        //Ручной ввод
        public event RoutedEventHandler? Ev_Manual;

        //Ок
        public event RoutedEventHandler? Ev_Ok;
        #endregion

        #region Внутрии события нажатия кнопок
        private void Button_Ok_Click(object sender, RoutedEventArgs e)
        {
            Ev_Ok?.Invoke(sender, e);
        }

        /// <summary>
        /// The button wired here raises Ev_Manual; the page has no cancel event.
        /// </summary>
        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Ev_Manual?.Invoke(sender, e);
        }
        #endregion
    }
}
