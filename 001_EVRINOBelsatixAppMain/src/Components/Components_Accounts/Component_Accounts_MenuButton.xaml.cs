/*
 * A menu button control whose write-only setters push text, three state images and the disabled
 * and active looks straight into named XAML elements, so the control keeps no state of its own.
 * The current look is whatever the last setter left in those elements. A click on the inner button
 * is raised again as Ev_Click with this control as the sender, so subscribers see the menu button
 * and not its inner Button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace EVRINO.Belsatix.App.Main.Components.Components_Accounts
{
    /// <summary>
    /// Логика взаимодействия для Component_Accounts_MenuButton.xaml
    /// </summary>
    public partial class Component_Accounts_MenuButton : UserControl
    {
        // На клик:
        public event RoutedEventHandler? Ev_Click;

        #region Ui

        /// <summary>
        /// Текст
        /// </summary>
        public string Prop_Text { set { MainText.Text = value; } }

        /// <summary>
        /// Изображение неактивного состояния
        /// </summary>
        public ImageSource Prop_Image_NoActive { set { ImageNoActive.Source = value; } }

        /// <summary>
        /// Изображение активного состояния
        /// </summary>
        public ImageSource Prop_Image_Active { set { ImageActive.Source = value; } }

        /// <summary>
        /// Изображение disabled состояния
        /// </summary>
        public ImageSource Prop_Image_Disabled { set { ImageDisabled.Source = value; } }

        /// <summary>
        /// Доступность
        /// </summary>
        public bool Prop_Disabled { set
            {
                // Disabling shows only the disabled grid and turns off the inner button, so
                // Button_Main_Click cannot fire and Ev_Click is not raised.
                if(value == true)
                {
                    this.Grid_Disabled.Visibility = Visibility.Visible;
                    this.Button_Main.IsEnabled = false;
                    this.Grid_NoActive.Visibility = Visibility.Collapsed;
                    this.Grid_Animate.Visibility = Visibility.Collapsed;
                    this.Grid_Active.Visibility = Visibility.Collapsed;
                }

                else
                {
                    this.Grid_Disabled.Visibility = Visibility.Collapsed;
                    // Enabling makes all three normal grids visible, Grid_Active included; whether
                    // the active look actually shows depends on the opacity last set by
                    // Prop_Active, which this setter leaves untouched.
                    this.Button_Main.IsEnabled = true;
                    this.Grid_NoActive.Visibility = Visibility.Visible;
                    this.Grid_Animate.Visibility = Visibility.Visible;
                    this.Grid_Active.Visibility = Visibility.Visible;
                }
            } }

        /// <summary>
        /// Активность кнопки
        /// </summary>
        public bool Prop_Active { set
            {
                // The active state is shown by opacity, not visibility, so Grid_Active keeps its
                // place in the layout and can be faded without reflow.
                if (true == value)
                {
                    this.Grid_Active.Opacity = 1;
                }

                else
                {
                    this.Grid_Active.Opacity = 0;
                }
            } }

        #endregion

        #region First Load:

        /// <summary>
        /// Перегрузка компоновщика
        /// </summary>
        public Component_Accounts_MenuButton()
        {
            InitializeComponent();
        }

        #endregion

        #region Events

        private void Button_Main_Click(object sender, RoutedEventArgs e)
        {
            // The sender becomes this control; the RoutedEventArgs from the inner button are
            // passed on unchanged.
            Ev_Click?.Invoke(this, e);
        }

        #endregion
    }
}
