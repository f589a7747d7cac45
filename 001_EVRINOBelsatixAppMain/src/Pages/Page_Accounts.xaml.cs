using System.Windows;
using System.Windows.Controls;

namespace EVRINO.Belsatix.App.Main.Pages
{
    /// <summary>
    /// Логика взаимодействия для Page_Accounts.xaml
    /// </summary>
    public partial class Page_Accounts : UserControl
    {
        /* События */
        public event RoutedEventHandler? Ev_Support;

        /* Цепочка инициализации */
        public Page_Accounts()
        {
            InitializeComponent();
        }

        private void Button_Support_Click(object sender, RoutedEventArgs e)
        {
            Ev_Support?.Invoke(this, e);
        }
    }
}
