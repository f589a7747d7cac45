/*
 * Code-behind for a user control showing PPPoE connection details through six write-only string
 * properties and no events. Each setter passes its value to Prop_Spec on one named list item
 * created by InitializeComponent. The properties therefore work only after the constructor has
 * run, and their values cannot be read back.
 */
using System.Windows;
using System.Windows.Controls;
using EVRINO.Belsatix.App.Main.Components._Components_Common;

namespace EVRINO.Belsatix.App.Main.Components.Components_Browsers
{
    /// <summary>
    /// Логика взаимодействия для Component_Browsers_InternetInformation_PPPoE.xaml
    /// </summary>
    public partial class Component_Browsers_InternetInformation_PPPoE : UserControl
    {
        #region Свойства

        /// <summary>
        /// The setters hold no checks; whatever string arrives, null included, goes straight to the
        /// list item.
        /// </summary>
        public string Prop_Provider
        {
            set
            {
                ListItem_Provider.Prop_Spec = value;
            }
        }
        public string Prop_MainIP
        {
            set
            {
                ListItem_MainIP.Prop_Spec = value;
            }
        }
        public string Prop_ConnectionType
        {
            set
            {
                ListItem_ConnectionType.Prop_Spec = value;
            }
        }
        public string Prop_DNS1
        {
            set
            {
                ListItem_DNS1.Prop_Spec = value;
            }
        }
        public string Prop_DNS2
        {
            set
            {
                ListItem_DNS2.Prop_Spec = value;
            }
        }
        public string Prop_GatewayIP
        {
            set
            {
                ListItem_GatewayIP.Prop_Spec = value;
            }
        }

        #endregion

        public Component_Browsers_InternetInformation_PPPoE()
        {
            InitializeComponent();
        }
    }
}
