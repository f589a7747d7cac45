/*
 * Forwards each system detail string to the Prop_Spec of its matching list item; nothing is stored
 * here and the values cannot be read back through these properties.
 */
using System.Windows;
using System.Windows.Controls;

namespace EVRINO.Belsatix.App.Main.Components.Components_System
{
    /// <summary>
    /// Interaction logic for Component_System_SystemInformation.xaml
    /// </summary>

    public partial class Component_System_SystemInformation : UserControl
    {
        #region Работа пропов
        public string Prop_CPU { set { ListItem_CPU.Prop_Spec = value; } }  
        public string Prop_RAM { set { ListItem_RAM.Prop_Spec = value; } }  
        public string Prop_GPU { set { ListItem_GPU.Prop_Spec = value; } }  
        public string Prop_OS { set { ListItem_OS.Prop_Spec = value; } }
        public string Prop_OSDepth { set { ListItem_OSDepth.Prop_Spec = value; } }
        public Component_System_SystemInformation()
        {
            InitializeComponent();
        }

        #endregion

    }
}
