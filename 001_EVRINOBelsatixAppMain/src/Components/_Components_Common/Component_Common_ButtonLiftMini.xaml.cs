/*
 * Wraps a small button whose image rotation can be set from outside, and re-raises the inner
 * button's click as Ev_Click with this control as the sender.
 */
using System.Windows;
using System.Windows.Controls;

namespace EVRINO.Belsatix.App.Main.Components._Components_Common
{
    /// <summary>
    /// Логика взаимодействия для Component_Common_ButtonLiftMini.xaml
    /// </summary>
    public partial class Component_Common_ButtonLiftMini : UserControl
    {
        public Component_Common_ButtonLiftMini()
        {
            InitializeComponent();
        }

        //******************************************************************************************
        public double Prop_ImageAngle
        {
            set
            {
                // Write-only: the angle goes straight to the XAML rotate transform and cannot be
                // read back through this property.
                Image_Angle.Angle = value;
            }
        }

        //******************************************************************************************
        public event RoutedEventHandler Ev_Click;
        private void Button_Main_Click(object sender, RoutedEventArgs e)
        {
            // Вызываем каждого подписчика
            Ev_Click?.Invoke(this, e);
        }
    }
}
