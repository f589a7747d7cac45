/*
 * Code-behind for a user control that presents one Wi-Fi network: its name, a four-level signal
 * indicator, its network group and a password button. Parents drive it through setters that change
 * element visibility, opacity or text, and only the password can be read back. A click on the
 * password button raises Ev_ShowPassword for the parent to handle and flips a private flag. The
 * handler itself does nothing else, so showing the password is left to subscribers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using EVRINO.Belsatix.App.Main.Common;
using EVRINO.Belsatix.App.Main.Models;
using EVRINO.Belsatix.App.Main.Models.Models_Enums;

namespace EVRINO.Belsatix.App.Main.Components.Components_Browsers
{
    /// <summary>
    /// Логика взаимодействия для Component_Browsers_InternetWiFI.xaml
    /// </summary>
    public partial class Component_Browsers_InternetWiFi : UserControl
    {
        #region Свойства

        /// <summary>
        /// Hiding collapses the name text block, so it takes no layout space. The text set through
        /// Prop_NetworkName stays on the block and reappears when this is set back to false.
        /// </summary>
        public bool Prop_HideSSID
        {
            set
            {
                if (value)
                {
                    TextBlock_NetworkName.Visibility = Visibility.Collapsed;
                }
                else
                {
                    TextBlock_NetworkName.Visibility = Visibility.Visible;
                }
            }
        }
        public EState_InternetSignal Prop_StateWiFi
        {
            set
            {
                // Each case sets exactly one of the four images to full opacity and the other
                // three to zero, so only one level shows at a time. For example, Medium gives
                // opacities 0, 1, 0, 0 for Low, Medium, High and Max. Opacity, not visibility, is
                // changed, so every image keeps its place in the layout.
                switch (value)
                {
                    case EState_InternetSignal.Low:
                        Image_StateLow.Opacity = 1;
                        Image_StateMedium.Opacity = 0;
                        Image_StateHigh.Opacity = 0;
                        Image_StateMax.Opacity = 0;
                        break;
                    case EState_InternetSignal.Medium:
                        Image_StateLow.Opacity = 0;
                        Image_StateMedium.Opacity = 1;
                        Image_StateHigh.Opacity = 0;
                        Image_StateMax.Opacity = 0;
                        break;
                    case EState_InternetSignal.High:
                        Image_StateLow.Opacity = 0;
                        Image_StateMedium.Opacity = 0;
                        Image_StateHigh.Opacity = 1;
                        Image_StateMax.Opacity = 0;
                        break;
                    case EState_InternetSignal.Max:
                        Image_StateLow.Opacity = 0;
                        Image_StateMedium.Opacity = 0;
                        Image_StateHigh.Opacity = 0;
                        Image_StateMax.Opacity = 1;
                        break;
                    // An unmatched value leaves all four opacities as they were and shows a
                    // blocking error box.
                    default:
                        MessageBox.Show("Ошибка: " + value.ToString() + " - не является свойством Prop_StateWiFi");
                        break;
                }
            }
        }
        public ENetworkGroups Prop_GroupNetwork
        {
            set
            {
                switch (value)
                {
                    case ENetworkGroups.Public:
                        TextBlock_NetworkGroup.Text = "Общественная сеть";
                        break;
                    case ENetworkGroups.Private:
                        TextBlock_NetworkGroup.Text = "Частная сеть";
                        break;
                    // As with the signal setter, an unknown group leaves the previous text in
                    // place.
                    default:
                        MessageBox.Show("Ошибка: " + value.ToString() + " - не является свойством Prop_GroupNetwork");
                        break;
                }
            }
        }
        public string Prop_NetworkName
        {
            set
            {
                TextBlock_NetworkName.Text = value;
            }
        }
        /// <summary>
        /// Backing field for the only readable property. It starts null, so the password button
        /// keeps its XAML visibility until the first set.
        /// </summary>
        private string _prop_Password = null;
        public string Prop_Password
        {
            get
            {
                return _prop_Password;
            }
            set
            {
                _prop_Password = value;
                // Null, empty and whitespace-only values all collapse the button, so "  " hides it
                // while "a" shows it. The raw value is stored either way, so the getter may return
                // whitespace.
                if (String.IsNullOrWhiteSpace(value))
                {
                    Button_Password.Visibility = Visibility.Collapsed;
                }
                else
                {
                    Button_Password.Visibility = Visibility.Visible;
                }
            }
        }

        #endregion
        #region Делегаты событий

        /// <summary>
        /// Raised on each password button click with this control as sender.
        /// </summary>
        public event RoutedEventHandler Ev_ShowPassword = null;

        #endregion


        public Component_Browsers_InternetWiFi()
        {
            InitializeComponent();
        }


        #region Обработчики событий

        /// <summary>
        /// Starts false and toggles after every click, so it is true after an odd number of clicks.
        /// The flip happens after all Ev_ShowPassword subscribers have returned.
        /// </summary>
        private Boolean PasswordShow = false;
        private void Password_Button_Click(object sender, RoutedEventArgs e)
        {
            Ev_ShowPassword?.Invoke(this, e);
            PasswordShow = !PasswordShow;
        }

        #endregion
    }
}
