/*
 * Code-behind for a user control showing Wi-Fi connection details. Six write-only string
 * properties forward their values to Prop_Spec of named list items, with mode and channel in place
 * of the DNS entries that the wired views carry. Three button handlers each re-raise their click
 * as a public event with this control as sender. A parent therefore subscribes to these events
 * rather than to the buttons.
 */
using System.Windows;
using System.Windows.Controls;
using EVRINO.Belsatix.App.Main.Components._Components_Common;

namespace EVRINO.Belsatix.App.Main.Components.Components_Browsers
{
    /// <summary>
    /// Логика взаимодействия для Component_Browsers_InternetInformation_WiFi.xaml
    /// </summary>
    public partial class Component_Browsers_InternetInformation_WiFi : UserControl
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
        /// <summary>
        /// Mode and Channel are plain strings passed through unchanged; no format is enforced here.
        /// </summary>
        public string Prop_Mode
        {
            set
            {
                ListItem_Mode.Prop_Spec = value;
            }
        }
        public string Prop_Channel
        {
            set
            {
                ListItem_Channel.Prop_Spec = value;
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
        /// Each of the three events is raised only by its matching handler below. Listeners get
        /// this control as sender and the button's RoutedEventArgs unchanged.
        /// </summary>
        public event RoutedEventHandler Ev_Button_WiFiDetaled_Click = null;
        public event RoutedEventHandler Ev_Button_WiFiEnviroment_Click = null;
        public event RoutedEventHandler Ev_Button_RouterSettings_Click = null;

        #endregion


        public Component_Browsers_InternetInformation_WiFi()
        {
            InitializeComponent();
        }


        #region Обработчики событий

        /// <summary>
        /// With no subscriber, the null-conditional invoke skips the call, so a click does nothing.
        /// </summary>
        private void Button_WiFiDetaled_Click(object sender, RoutedEventArgs e) => Ev_Button_WiFiDetaled_Click?.Invoke(this, e);
        private void Button_WiFiEnviroment_Click(object sender, RoutedEventArgs e) => Ev_Button_WiFiEnviroment_Click?.Invoke(this, e);
        private void Button_RouterSettings_Click(object sender, RoutedEventArgs e) => Ev_Button_RouterSettings_Click?.Invoke(this, e);

        #endregion
    }
}
