/*
 * A back button that exposes its inner button's click as Ev_Button_Click, passing this control as
 * sender along with the original event args; it holds no state.
 */
using System.Windows;
using System.Windows.Controls;

namespace EVRINO.Belsatix.App.Main.Components._Components_Common
{
    /// <summary>
    /// Логика взаимодействия для Component_Common_GoBack.xaml
    /// </summary>
    public partial class Component_Common_GoBack : UserControl
    {
        #region ============= СОБЫТИЯ КЛАССА =============
        public event RoutedEventHandler? Ev_Button_Click;
        #endregion

        public Component_Common_GoBack()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Ev_Button_Click?.Invoke(this, e);
        }
    }
}
