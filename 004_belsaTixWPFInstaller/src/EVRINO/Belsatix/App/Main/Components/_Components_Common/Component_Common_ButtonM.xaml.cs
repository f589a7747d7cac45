/*
 * A reusable button control whose look is set through write-only properties that show or hide
 * named parts of its markup. The colour swaps between a white and a green set of three grids
 * (no-active, animate, active), the size sets the height of Button_Main, and the image position
 * picks which icon side stays and how the text is padded, with ShowImages doing the hiding. Two
 * dependency properties carry an ID string and a disabled flag, and the disabled one routes every
 * change through a callback that shows an overlay and turns Button_Main off. Clicks are re-raised
 * as Ev_Button_Click with the control as sender.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using EVRINO.Belsatix.App.Main.Models;
using EVRINO.Belsatix.App.Main.Models.Models_Enums;

namespace EVRINO.Belsatix.App.Main.Components._Components_Common
{
    public partial class Component_Common_ButtonM : UserControl
    {
        #region Конструкторы
        public Component_Common_ButtonM()
        {
            InitializeComponent();
        }
        #endregion

        #region Приватные поля
        /// <summary>
        /// Backing value for Prop_Color, the only appearance setting that can be read back; it
        /// starts as White, but the initializer does not touch the grids, so their visibility is
        /// whatever the markup gives until Prop_Color is set.
        /// </summary>
        private EColor_Button _prop_Color = EColor_Button.White;
        #endregion

        #region Свойства

        /// <summary>
        /// Свойство, которое для изменения размера кнопки
        /// </summary>
        public ButtonSize Prop_Size
        {
            // Write-only: the size is not stored anywhere, it only becomes Button_Main.Height, 52
            // for ButtonM and 44 for ButtonS.
            set
            {
                switch (value)
                {
                    case ButtonSize.ButtonM:
                        Button_Main.Height = 52;
                        break;
                    case ButtonSize.ButtonS:
                        Button_Main.Height = 44;
                        break;
                    // Any other value leaves the height unchanged and only shows a message box.
                    default:
                        MessageBox.Show("Ошибка: " + value.ToString() + " - не является свойством Prop_Color");
                        break;
                }
            }
        }

        /// <summary>
        /// Переменная, которая изменяет цвет кнопки (Зелёная/Белая)
        /// </summary>
        public EColor_Button Prop_Color
        {
            get { return _prop_Color; }
            set
            {
                // The value is stored before the switch, so the getter returns even a value that
                // fell to the default case and changed no grids.
                _prop_Color = value;

                // Each colour owns three grids and the two sets are switched as whole groups;
                // Hidden rather than Collapsed keeps each grid's layout space, so the button keeps
                // its size when the colour changes.
                switch (value)
                {
                    case EColor_Button.White:

                        Grid_NoActive_White.Visibility = Visibility.Visible;
                        Grid_Animate_White.Visibility = Visibility.Visible;
                        Grid_Active_White.Visibility = Visibility.Visible;

                        Grid_NoActive_Green.Visibility = Visibility.Hidden;
                        Grid_Animate_Green.Visibility = Visibility.Hidden;
                        Grid_Active_Green.Visibility = Visibility.Hidden;

                        break;

                    case EColor_Button.Green:

                        Grid_NoActive_White.Visibility = Visibility.Hidden;
                        Grid_Animate_White.Visibility = Visibility.Hidden;
                        Grid_Active_White.Visibility = Visibility.Hidden;

                        Grid_NoActive_Green.Visibility = Visibility.Visible;
                        Grid_Animate_Green.Visibility = Visibility.Visible;
                        Grid_Active_Green.Visibility = Visibility.Visible;

                        break;

                    default:
                        MessageBox.Show("Ошибка: " + value.ToString() + " - не является свойством Prop_Color");
                        break;
                }
            }
        }

        /// <summary>
        /// Свойство, которое отвечает за позицию текста и иконки
        /// </summary>
        public Eposition Prop_ImagePosition
        {
            set
            {
                // Each position pairs a ShowImages call with a text setting: Left hides the
                // right-hand icons and gives the text a 24 px right margin, Right hides the
                // left-hand icons with a 24 px left margin, and None hides every icon and pads the
                // text 24 px on both sides.
                switch (value)
                {
                    case Eposition.Left:
                        ShowImages(value);
                        TextBlock_Main.Margin = new Thickness(0, 0, 24, 0);
                        break;
                    case Eposition.Right:
                        ShowImages(value);
                        TextBlock_Main.Margin = new Thickness(24, 0, 0, 0);
                        break;
                    case Eposition.Center:
                        // Center reuses the left icons, hides the text (Hidden, so it still takes
                        // space) and gives only Image_Left_White_NoActive 16 px on each side; the
                        // text margin and the other left images are left as they were.
                        ShowImages(Eposition.Left);
                        TextBlock_Main.Visibility = Visibility.Hidden;
                        Image_Left_White_NoActive.Margin = new Thickness(16, 0, 16, 0);
                        break;
                    case Eposition.None:
                        ShowImages(Eposition.None);
                        TextBlock_Main.Margin = new Thickness(24, 0, 24, 0);
                        break;

                    default:
                        MessageBox.Show("Ошибка: " + value.ToString() + " - не является свойством Prop_Position");
                        break;
                }
            }
        }

        #region DependencyProperty ID

            /// <summary>
            /// Plain wrapper over ID_Property, registered without metadata, so the value defaults
            /// to null and setting it runs no callback; being a dependency property, it can be
            /// bound or styled.
            /// </summary>
            public string Prop_ID
            {
                get
                {
                    return (string)GetValue(ID_Property);
                }
                set
                {
                    SetValue(ID_Property, value);
                }
            }

            // Using a DependencyProperty as the backing store for ID.  This enables animation, styling, binding, etc...
            public static readonly DependencyProperty ID_Property =
                DependencyProperty.Register("Prop_ID", typeof(string), typeof(Component_Common_ButtonM));
        #endregion


        #region DependencyProperty Disabled

            /// <summary>
            /// Свойство, которое в случае включения делает кнопку disabled
            /// </summary>
            public bool Prop_Disabled
            {
                get
                {
                    return (bool)GetValue(Prop_DisabledProperty);
                }
                set
                {
                    SetValue(Prop_DisabledProperty, value);
                }
            }

            // Using a DependencyProperty as the backing store for Prop_Disabled.  This enables animation, styling, binding, etc...
            public static readonly DependencyProperty Prop_DisabledProperty =
                DependencyProperty.Register("Prop_Disabled", typeof(bool), typeof(Component_Common_ButtonM), new PropertyMetadata(false, OnDisabledPropertyChanged));

            /// <summary>
            /// Static because dependency-property metadata requires it; it forwards the new value
            /// to the instance. WPF calls it only when the value actually changes, so the default
            /// false never reaches it and the overlay starts in its markup state.
            /// </summary>
            private static void OnDisabledPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
            {
                if (d is Component_Common_ButtonM buttonM)
                {
                    buttonM.UpdateDisabledProperty((bool)e.NewValue);
                }
            }
            /// <summary>
            /// Keeps the overlay and the inner button in step: true shows Grid_Disabled and sets
            /// Button_Main.IsEnabled to false, false hides the overlay and re-enables the button.
            /// </summary>
            private void UpdateDisabledProperty(bool Disabled)
            {
                if (Disabled)
                {
                    Grid_Disabled.Visibility = Visibility.Visible;
                    Button_Main.IsEnabled = false;
                }
                else
                {
                    Grid_Disabled.Visibility = Visibility.Hidden;
                    Button_Main.IsEnabled = true;
                }
            }
        #endregion

        /// <summary>
        /// Свойство для изменения текста кнопки
        /// </summary>
        public string Prop_Text
        {
            // Write-only: the text goes straight into TextBlock_Main and is not stored.
            set
            {
                TextBlock_Main.Text = value;
            }
        }

        /// <summary>
        /// Свойство для изменения NoActive иконки кнопки
        /// </summary>
        public ImageSource Prop_Image_NoActive
        {
            // Only the left white no-active image gets the source; the right-side and green images
            // keep whatever the markup gives them.
            set
            {
                Image_Left_White_NoActive.Source = value;
            }
        }

        /// <summary>
        /// Свойство для изменения Active иконки кнопки
        /// </summary>
        public ImageSource Prop_Image_Active
        {
            // As with Prop_Image_NoActive, only the left white active image is filled.
            set
            {
                Image_Left_White_Active.Source = value;
            }
        }
        #endregion

        #region Методы
        /// <summary>
        /// Метод для Показа изображений в кнопке
        /// </summary>
        private void ShowImages(Eposition Postition)
        {
            // The method only ever hides images and never sets one Visible, so each image stays as
            // the markup or an earlier call left it. None hides all twelve, Left the six
            // right-hand ones and Right the six left-hand ones, each side holding white and green
            // in NoActive, Animate and Active; any other value changes nothing.
            if (Postition == Eposition.None)
            {
                Image_Right_White_NoActive.Visibility = Visibility.Hidden;
                Image_Right_Green_NoActive.Visibility = Visibility.Hidden;

                Image_Right_White_Animate.Visibility = Visibility.Hidden;
                Image_Right_Green_Animate.Visibility = Visibility.Hidden;

                Image_Right_White_Active.Visibility = Visibility.Hidden;
                Image_Right_Green_Active.Visibility = Visibility.Hidden;

                Image_Left_White_NoActive.Visibility = Visibility.Hidden;
                Image_Left_Green_NoActive.Visibility = Visibility.Hidden;

                Image_Left_White_Animate.Visibility = Visibility.Hidden;
                Image_Left_Green_Animate.Visibility = Visibility.Hidden;

                Image_Left_White_Active.Visibility = Visibility.Hidden;
                Image_Left_Green_Active.Visibility = Visibility.Hidden;
            }
            else if (Postition == Eposition.Left)
            {
                Image_Right_White_NoActive.Visibility = Visibility.Hidden;
                Image_Right_Green_NoActive.Visibility = Visibility.Hidden;

                Image_Right_White_Animate.Visibility = Visibility.Hidden;
                Image_Right_Green_Animate.Visibility = Visibility.Hidden;

                Image_Right_White_Active.Visibility = Visibility.Hidden;
                Image_Right_Green_Active.Visibility = Visibility.Hidden;
            }
            else if (Postition == Eposition.Right)
            {
                Image_Left_White_NoActive.Visibility = Visibility.Hidden;
                Image_Left_Green_NoActive.Visibility = Visibility.Hidden;

                Image_Left_White_Animate.Visibility = Visibility.Hidden;
                Image_Left_Green_Animate.Visibility = Visibility.Hidden;

                Image_Left_White_Active.Visibility = Visibility.Hidden;
                Image_Left_Green_Active.Visibility = Visibility.Hidden;
            }
        }
        #endregion

        #region События
        /// <summary>
        /// Ивенты при нажатии на кнопку
        /// </summary>
        public event RoutedEventHandler Ev_Button_Click;

        private void ButtonM_Click(object sender, RoutedEventArgs e)
        {
            // Re-raised with this control as sender, while the click args are passed on as
            // received.
            Ev_Button_Click?.Invoke(this, e);
        }
        #endregion
    }
}
