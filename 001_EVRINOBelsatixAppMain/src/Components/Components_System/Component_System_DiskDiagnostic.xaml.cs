/*
 * Shows one disk's name, used and total memory, and usage percent, each setter writing straight
 * into its element; the inner button's click is re-raised as Ev_Button_Click.
 */
using System.Windows;
using System.Windows.Controls;

namespace EVRINO.Belsatix.App.Main.Components.Components_System
{
    /// <summary>
    /// Логика взаимодействия для Component_System_DiskDiagnostic.xaml
    /// </summary>
    public partial class Component_System_DiskDiagnostic : UserControl
    {
        public string Prop_Memory { set { TextBlock_Title_Memory.Text = value; } }
        public string Prop_TotalMemory { set { TextBlock_Title_TotalMemory.Text = value; } }
        public int Prop_Percent
        {
            set
            {
                // The bar gets the complement of the percent: 30 gives a bar value of 70 and the
                // text "(30%)".
                ProgressBar_Main.Prop_Value = 100 - value;
                TextBlock_Title_Percent.Text = "(" + value + "%)";
            }
        }
        public string Prop_DiskName { set { TextBlock_Title_Name.Text = value; } }


        public Component_System_DiskDiagnostic()
        {
            InitializeComponent();
        }


        public event RoutedEventHandler? Ev_Button_Click;
        private void Component_Common_ButtonM_Ev_Button_Click(object sender, RoutedEventArgs e)
        {
            // The sender becomes this control rather than the inner button.
            Ev_Button_Click?.Invoke(this, e);
        }
    }
}
