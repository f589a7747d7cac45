using System.Windows;
using System.Windows.Controls;

namespace EVRINO.Belsatix.App.Main.Components.Components_Programm
{
    /// <summary>
    /// Логика взаимодействия для Component_Programm_RefreshButton.xaml
    /// </summary>
    public partial class Component_Programm_RefreshButton : UserControl
    {
        public event RoutedEventHandler? Ev_Click;

        public Component_Programm_RefreshButton()
        {
            InitializeComponent();
        }

        private void Button_Main_Click(object sender, RoutedEventArgs e)
        {
            Ev_Click?.Invoke(this, e);
        }
    }
}
