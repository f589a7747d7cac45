/*
 * Configures a reusable button through properties that push values straight into named XAML
 * elements. Size picks a fixed height, colour switches between white and green grid layers, image
 * position hides the icons on the unused side, and text, subtitle and icon sources fill their
 * targets. Prop_ID and Prop_Disabled are dependency properties, so they can be bound; disabling
 * runs through a change callback that shows an overlay and disables the inner button. Clicks on
 * the inner button are re-raised as Ev_Button_Click with this control as the sender.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using EVRINO.Belsatix.App.Main.Models.Models_Enums;

namespace EVRINO.Belsatix.App.Main.Components._Components_Common
{
    /// <summary>
    /// Логика взаимодействия для Components_Common_ButtonM.xaml
    /// </summary>
    public partial class Component_Common_ButtonM : UserControl
    {
        /// <summary>
        /// Registered under the name Prop_ID with no metadata, so its default is null. Nothing in
        /// this class reacts to a change of it.
        /// </summary>
        public static readonly DependencyProperty ID_Property =
        DependencyProperty.Register(nameof(Prop_ID), typeof(string), typeof(Component_Common_ButtonM));

        public Component_Common_ButtonM()
        {
            InitializeComponent();
        }
        //******************************************************************************************
        public string Prop_ID
        {
            get { return (string)GetValue(ID_Property); }
            set { SetValue(ID_Property, value); }
        }
        //******************************************************************************************




        //******************************************************************************************
        public string Prop_SubText
        {
            set
            {
                // A null, empty or whitespace subtitle collapses the text block so it takes no
                // layout space. The text is still assigned, so a whitespace string is kept but not
                // shown.
                if (string.IsNullOrWhiteSpace(value))
                {
                    TextBlock_Sub.Visibility = Visibility.Collapsed;
                    TextBlock_Sub.Text = value;
                }
                else
                {
                    TextBlock_Sub.Visibility = Visibility.Visible;
                    TextBlock_Sub.Text = value;
                }

            }
        }
        //******************************************************************************************
        public EButtonSize Prop_Size
        {
            set
            {
                // Maps each size to a fixed height of the inner button: ButtonM 52, ButtonMS 48,
                // ButtonS 44, ButtonSS 36. Width is untouched. Any other value shows a message box
                // and leaves the height as it was.
                switch (value)
                {
                    case EButtonSize.ButtonM:
                        this.Button_Main.Height = 52;
                        break;
                    case EButtonSize.ButtonS:
                        this.Button_Main.Height = 44;
                        break;
                    case EButtonSize.ButtonMS:
                        this.Button_Main.Height = 48;
                        break;
                    case EButtonSize.ButtonSS:
                        this.Button_Main.Height = 36;
                        break;
                    default:
                        MessageBox.Show("Ошибка: " + value + " - не является свойством Prop_Color");
                        break;
                }
            }
        }
        //******************************************************************************************
        private EColor_Button _prop_Color = EColor_Button.White;
        /// <summary>
        /// Unlike the other appearance properties, this one can be read back. The value is stored
        /// before the switch, so an unrecognised value is still returned by the getter even though
        /// only the message box runs. White and Green each show all three of their grids (inactive,
        /// animating, active) and collapse the other colour's three.
        /// </summary>
        public EColor_Button Prop_Color
        {
            get
            {
                return _prop_Color;
            }
            set
            {
                _prop_Color = value;
                switch (value)
                {
                    case EColor_Button.White:
                        this.Grid_NoActive_White.Visibility = Visibility.Visible;
                        this.Grid_Animate_White.Visibility = Visibility.Visible;
                        this.Grid_Active_White.Visibility = Visibility.Visible;
                        this.Grid_NoActive_Green.Visibility = Visibility.Collapsed;
                        this.Grid_Animate_Green.Visibility = Visibility.Collapsed;
                        this.Grid_Active_Green.Visibility = Visibility.Collapsed;
                        break;
                    case EColor_Button.Green:
                        this.Grid_NoActive_White.Visibility = Visibility.Collapsed;
                        this.Grid_Animate_White.Visibility = Visibility.Collapsed;
                        this.Grid_Active_White.Visibility = Visibility.Collapsed;
                        this.Grid_NoActive_Green.Visibility = Visibility.Visible;
                        this.Grid_Animate_Green.Visibility = Visibility.Visible;
                        this.Grid_Active_Green.Visibility = Visibility.Visible;
                        break;
                    default:
                        MessageBox.Show("Ошибка: " + value + " - не является свойством Prop_Color");
                        break;
                }
            }
        }
        //******************************************************************************************
        public EPosition Prop_ImagePosition
        {
            set
            {
                // Left and Right hide the icons on the other side and give the text a 24-unit
                // margin on the side away from the icon. Center reuses the left icons, collapses
                // the text and pads the white inactive left icon by 16 on both sides. None hides
                // every icon and pads the text by 24 on both sides. No case sets the text back to
                // Visible, so after Center it stays collapsed.
                switch (value)
                {
                    case EPosition.Left:
                        ShowImages(value);
                        this.TextBlock_Main.Margin = new Thickness(0, 0, 24, 0);
                       break;
                    case EPosition.Right:
                        ShowImages(value);
                        this.TextBlock_Main.Margin = new Thickness(24, 0, 0, 0);
                        break;
                    case EPosition.Center:
                        ShowImages(EPosition.Left);
                        this.TextBlock_Main.Visibility = Visibility.Collapsed;
                        this.Image_Left_White_NoActive.Margin = new Thickness(16, 0, 16, 0);
                        break;
                    case EPosition.None:
                        ShowImages(EPosition.None);
                        this.TextBlock_Main.Margin = new Thickness(24, 0, 24, 0);
                        break;
                    default:
                        MessageBox.Show("Ошибка: " + value + " - не является свойством Prop_Position");

                        break;
                }


            }
        }
        //******************************************************************************************
        private void ShowImages(EPosition Postition)
        {
            if (Postition == EPosition.None)
            {
                this.Image_Right_White_NoActive.Visibility = Visibility.Collapsed;
                this.Image_Right_Green_NoActive.Visibility = Visibility.Collapsed;

                this.Image_Right_White_Animate.Visibility = Visibility.Collapsed;
                this.Image_Right_Green_Animate.Visibility = Visibility.Collapsed;

                this.Image_Right_White_Active.Visibility = Visibility.Collapsed;
                this.Image_Right_Green_Active.Visibility = Visibility.Collapsed;

                this.Image_Left_White_NoActive.Visibility = Visibility.Collapsed;
                this.Image_Left_Green_NoActive.Visibility = Visibility.Collapsed;

                this.Image_Left_White_Animate.Visibility = Visibility.Collapsed;
                this.Image_Left_Green_Animate.Visibility = Visibility.Collapsed;

                this.Image_Left_White_Active.Visibility = Visibility.Collapsed;
                this.Image_Left_Green_Active.Visibility = Visibility.Collapsed;
            }
            else if (Postition == EPosition.Left)
            {
                this.Image_Right_White_NoActive.Visibility = Visibility.Collapsed;
                this.Image_Right_Green_NoActive.Visibility = Visibility.Collapsed;

                this.Image_Right_White_Animate.Visibility = Visibility.Collapsed;
                this.Image_Right_Green_Animate.Visibility = Visibility.Collapsed;

                this.Image_Right_White_Active.Visibility = Visibility.Collapsed;
                this.Image_Right_Green_Active.Visibility = Visibility.Collapsed;
            }
            else if (Postition == EPosition.Right)
            {
                this.Image_Left_White_NoActive.Visibility = Visibility.Collapsed;
                this.Image_Left_Green_NoActive.Visibility = Visibility.Collapsed;

                this.Image_Left_White_Animate.Visibility = Visibility.Collapsed;
                this.Image_Left_Green_Animate.Visibility = Visibility.Collapsed;

                this.Image_Left_White_Active.Visibility = Visibility.Collapsed;
                this.Image_Left_Green_Active.Visibility = Visibility.Collapsed;
            }

        }
        //******************************************************************************************
        public bool Prop_Disabled
        {
            get { return (bool)GetValue(Prop_DisabledProperty); }
            set { SetValue(Prop_DisabledProperty, value); }
        }
        /// <summary>
        /// With default false and a change callback, the callback runs only when the effective
        /// value actually changes. Leaving it false therefore never calls UpdateDisabledProperty,
        /// and the initial look comes from the XAML.
        /// </summary>
        public static readonly DependencyProperty Prop_DisabledProperty =
        DependencyProperty.Register(nameof(Prop_Disabled), typeof(bool), typeof(Component_Common_ButtonM), new PropertyMetadata(false, OnDisabledPropertyChanged));
        private static void OnDisabledPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The callback is static and shared by all instances, so it casts the sender back to
            // this control; the null check skips objects of any other type.
            var control = d as Component_Common_ButtonM;
            if (control != null)
            {
                control.UpdateDisabledProperty((bool)e.NewValue);
            }
        }
        /// <summary>
        /// Shows the overlay grid and disables the inner button together. While disabled, the inner
        /// button raises no Click, so Ev_Button_Click stays silent.
        /// </summary>
        private void UpdateDisabledProperty(bool Disabled)
        {
            if (Disabled == true)
            {
                this.Grid_Disabled.Visibility = Visibility.Visible;
                this.Button_Main.IsEnabled = false;

            }
            else
            {
                this.Grid_Disabled.Visibility = Visibility.Collapsed;
                this.Button_Main.IsEnabled = true;
            }
        }
        //******************************************************************************************
        public string Prop_Text
        {
            set
            {
                this.TextBlock_Main.Text = value;
            }
        }
            //******************************************************************************************
            public ImageSource Prop_Image_NoActive
            {
                // Only the white left inactive icon receives this source; the green and right-side
                // icons keep whatever the XAML gives them.
                set
                {
                    this.Image_Left_White_NoActive.Source = value;
                }
            }
            //******************************************************************************************
            public ImageSource Prop_Image_Active
            {
                // Likewise fills only the white left active icon.
                set
                {
                    this.Image_Left_White_Active.Source = value;
                }
            }
            //******************************************************************************************

            public event RoutedEventHandler Ev_Button_Click;
            /// <summary>
            /// Re-raised with this control as the sender rather than the inner button, so handlers
            /// can tell instances apart, for example by reading Prop_ID.
            /// </summary>
            private void ButtonM_Click(object sender, RoutedEventArgs e)
            {
                // Вызываем каждого подписчика
                Ev_Button_Click?.Invoke(this, e);
            }

    }
}
