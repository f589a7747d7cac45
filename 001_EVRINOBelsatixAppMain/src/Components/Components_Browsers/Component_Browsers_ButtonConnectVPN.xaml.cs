/*
 * A VPN connect button that can also show the country of the connected server. The constructor
 * starts a polling loop that copies AppConfigWPF.ConnectedVpnServerCountry into the country
 * element every AppConsts.VPNButton_UpdateDelay. Clicks are re-raised as Ev_Click with this
 * control as sender.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using EVRINO.Belsatix.App.Main.Common;
using EVRINO.Belsatix.App.Main.Components.Components_Table;

namespace EVRINO.Belsatix.App.Main.Components.Components_Browsers
{
    /// <summary>
    /// кнопка для подключения к ВПН, и там будет страна подключения
    /// </summary>
    public partial class Component_Browsers_ButtonConnectVPN : UserControl
    {
        public Component_Browsers_ButtonConnectVPN()
        {
            InitializeComponent();
            TimerUpdateButton_Start();
        }

        public string Prop_CountryCode
        {
            set
            {
                // A null code becomes an empty string before it reaches the country element.
                if (value == null)
                    Country_Main.Prop_CountyCode = string.Empty;
                else
                    Country_Main.Prop_CountyCode = value;
            }
        }
        public bool Prop_CoutryVisibility
        {
            set
            {
                if (value)
                {
                    Grid_Country.Visibility = Visibility.Visible;
                }
                else
                {
                    Grid_Country.Visibility = Visibility.Collapsed;
                }
            }
        }

        public event RoutedEventHandler Ev_Click;
        private void Button_Connect_Ev_Button_Click(object sender, RoutedEventArgs e)
        {
            Ev_Click?.Invoke(this, e);
        }

        /// <summary>
        /// Guards the polling loop. A second start while the loop runs returns at once, and
        /// clearing the flag ends the loop after its current delay finishes.
        /// </summary>
        bool _timerActive = false;
        /// <summary>
        /// таймер обновления флагов
        /// </summary>
        private async void TimerUpdateButton_Start()
        {
            if (_timerActive) return;

            _timerActive = true;

            // The loop is async void and resumes on the captured context. When started from the
            // constructor on the UI thread, each pass writes the code on the UI thread.
            do
            {
                Prop_CountryCode = AppConfigWPF.ConnectedVpnServerCountry;

                await Task.Delay(AppConsts.VPNButton_UpdateDelay);

            } while (_timerActive);
        }

        private void TimerUpdateButton_Stop()
        {
            _timerActive = false;
        }

        /// <summary>
        /// A null value collapses the country area, and any other value shows it. In both cases the
        /// code is written, with null turned into an empty string. The polling loop then replaces
        /// the code with the config value on its next pass, while the visibility stays as set here.
        /// </summary>
        public void Act_SetCountry(string Value)
        {
            if (Value == null)
            {
                Prop_CoutryVisibility = false;
            }
            else
            {
                Prop_CoutryVisibility = true;
            }

            Prop_CountryCode = Value;
        }
    }
}
