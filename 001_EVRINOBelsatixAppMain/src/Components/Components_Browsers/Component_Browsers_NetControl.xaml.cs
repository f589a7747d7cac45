/*
 * Displays the current network's details for the browser view, with separate layouts for wired and
 * Wi-Fi connections. Every property is write-only and passes its value to a list item's Prop_Spec
 * or switches panel visibility. Prop_Connected swaps the details for a no-network grid, and
 * Prop_WiFi chooses between the Wi-Fi panels and the plain network panel. Button clicks are
 * forwarded as events with this control as sender.
 */
using System.Windows;
using System.Windows.Controls;
using EVRINO.Belsatix.App.Main.Common;

namespace EVRINO.Belsatix.App.Main.Components.Components_Browsers
{
    public partial class Component_Browsers_NetControl : UserControl
    {
        public string Prop_Provider { set { ListItem_Provider.Prop_Spec = value; } }
        public string Prop_Ip { set { ListItem_MainIP.Prop_Spec = value; } }
        public string Prop_Type { set { ListItem_ConnectionType.Prop_Spec = value; } }

        /// <summary>
        /// An empty gateway hides the Wi-Fi parameters, but a non-empty one never shows them again.
        /// Prop_WiFi = true shows them again, so set it before Prop_Gateway if a blank gateway must
        /// stay hidden.
        /// </summary>
        public string Prop_Gateway
        {
            set
            {
                if (string.IsNullOrWhiteSpace(value))
                {
                    StackPanel_WiFiParams.Visibility = Visibility.Collapsed;
                }
                // The value is stored even when blank, so a hidden item keeps an empty text.
                ListItem_GatewayIP.Prop_Spec = value;
            }
        }

        /// <summary>
        /// Visibility follows the value on every set. Null or whitespace hides the item and any
        /// other text shows it.
        /// </summary>
        public string Prop_Mode
        {
            set
            {
                if (!string.IsNullOrWhiteSpace(value))
                {
                    ListItem_Mode.Visibility = Visibility.Visible;
                }
                else
                {
                    ListItem_Mode.Visibility = Visibility.Collapsed;
                }
                ListItem_Mode.Prop_Spec = value;
            }
        }
        /// <summary>
        /// Uses the same rule as Prop_Mode: a blank channel hides its item.
        /// </summary>
        public string Prop_Channel
        {
            set
            {
                if (!string.IsNullOrWhiteSpace(value))
                {
                    ListItem_Channel.Visibility = Visibility.Visible;
                }
                else
                {
                    ListItem_Channel.Visibility = Visibility.Collapsed;
                }
                ListItem_Channel.Prop_Spec = value;
            }
        }

        public string Prop_DNS1 { set { ListItem_DNS1.Prop_Spec = value; } }
        public string Prop_DNS2 { set { ListItem_DNS2.Prop_Spec = value; } }

        /// <summary>
        /// The Wi-Fi parameter and button panels are shown together, and the plain network panel is
        /// shown only when they are hidden.
        /// </summary>
        public bool Prop_WiFi
        {
            set
            {
                if (value)
                {
                    StackPanel_WiFiParams.Visibility = Visibility.Visible;
                    StackPanel_WiFiButtons.Visibility = Visibility.Visible;
                    StackPanel_NetParams.Visibility = Visibility.Collapsed;
                }
                else
                {
                    StackPanel_WiFiParams.Visibility = Visibility.Collapsed;
                    StackPanel_WiFiButtons.Visibility = Visibility.Collapsed;
                    StackPanel_NetParams.Visibility = Visibility.Visible;
                }
            }
        }
        /// <summary>
        /// Shows or hides only the router button; its click still goes through Ev_Router_Click.
        /// </summary>
        public bool Prop_RouterButtonVisibility
        {
            set 
            {
                if (value)
                {
                    Button_Router.Visibility = Visibility.Visible;
                }
                else
                {
                    Button_Router.Visibility = Visibility.Collapsed;
                }
            }
        }
        /// <summary>
        /// The two layouts are mutually exclusive, so only one is visible after each set.
        /// </summary>
        public bool Prop_Connected
        {
            set
            {
                if (value)
                {
                    StackPanel_Net.Visibility = Visibility.Visible;
                    Grid_NoNet.Visibility = Visibility.Collapsed;
                }
                else
                {
                    StackPanel_Net.Visibility = Visibility.Collapsed;
                    Grid_NoNet.Visibility = Visibility.Visible;
                }
            }
        }

        public event RoutedEventHandler ?Ev_Router_Click;
        public event RoutedEventHandler ?Ev_WiFIDetail_Click;
        public event RoutedEventHandler ?Ev_WiFiEnv_Click;

        #region Конструктор
        public Component_Browsers_NetControl()
        {
            InitializeComponent();
        }
        #endregion
        #region Обработчики событий
        /// <summary>
        /// Each handler re-raises with this control as sender, so subscribers do not see the inner
        /// button.
        /// </summary>
        private void WiFiDetail_Button_Click(object sender, RoutedEventArgs e)
        {
            Ev_WiFIDetail_Click?.Invoke(this, e);
        }
        private void WiFiEnv_Button_Click(object sender, RoutedEventArgs e)
        {
            Ev_WiFiEnv_Click?.Invoke(this, e);
        }
        private void Router_Button_Click(object sender, RoutedEventArgs e)
        {
            Ev_Router_Click?.Invoke(this, e);
        }
        #endregion
    }
}
