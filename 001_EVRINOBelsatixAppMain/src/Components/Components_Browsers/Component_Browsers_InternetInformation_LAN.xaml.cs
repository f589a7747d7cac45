/*
 * Code-behind for a user control that lays out the details of a wired connection. Six write-only
 * string properties each forward their value to the Prop_Spec property of one named list item from
 * the XAML. A click on the router-settings button is re-raised as a public event with this control
 * as sender. None of the properties can be read back, so a parent must push in each value it wants
 * shown.
 */
using System.Windows;
using System.Windows.Controls;
using EVRINO.Belsatix.App.Main.Components._Components_Common;

namespace EVRINO.Belsatix.App.Main.Components.Components_Browsers
{
    /// <summary>
    /// Логика взаимодействия для Component_Browsers_InternetInformation_LAN.xaml
    /// </summary>
    public partial class Component_Browsers_InternetInformation_LAN : UserControl
    {
        #region Свойства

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
        #region Делегаты событий

        /// <summary>
        /// Raised only from Button_RouterSettings_Click; listeners receive this control, not the
        /// button, as sender, along with the original RoutedEventArgs.
        /// </summary>
        public event RoutedEventHandler Ev_Button_RouterSettings_Click = null;

        #endregion


        public Component_Browsers_InternetInformation_LAN()
        {
            InitializeComponent();
        }


        #region Обработчики событий

        /// <summary>
        /// The null-conditional invoke means a click with no subscriber does nothing.
        /// </summary>
        private void Button_RouterSettings_Click(object sender, RoutedEventArgs e) => Ev_Button_RouterSettings_Click?.Invoke(this, e);

        #endregion
    }
}
