/*
 * A large clickable button whose colour, two text lines and click notification are driven by
 * setter-only properties and one event. Choosing a colour swaps which trio of XAML grids is
 * visible, the text setters write straight into the named text blocks, and the internal click
 * handler re-raises the click to outside listeners.
 */
using System.Windows;
using System.Windows.Controls;
using EVRINO.Belsatix.App.Main.Models.Models_Enums;

namespace EVRINO.Belsatix.App.Main.Components._Components_Common
{
    /// <summary>
    /// Логика взаимодействия для Component_Common_ButtonXL.xaml
    /// </summary>
    public partial class Component_Common_ButtonXL : UserControl
    {
        /// <summary>
        /// SET Цвет кнопки White(белый) или Green(зелёный)....
        /// </summary>
        public EColor_Button Prop_Color
        {
            // Each colour owns three grids (idle, animation, active). The chosen trio is made
            // visible and the other trio is collapsed, so only one colour's layers render. Any
            // value other than White or Green only shows a message box and leaves the current
            // visibility untouched.
            set
            {
                switch (value)
                {
                    case EColor_Button.White:
                        Grid_NoActive_White.Visibility = Visibility.Visible;
                        Grid_Animate_White.Visibility = Visibility.Visible;
                        Grid_Active_White.Visibility = Visibility.Visible;

                        Grid_NoActive_Green.Visibility = Visibility.Collapsed;
                        Grid_Animate_Green.Visibility = Visibility.Collapsed;
                        Grid_Active_Green.Visibility = Visibility.Collapsed;
                        break;
                    case EColor_Button.Green:
                        Grid_NoActive_White.Visibility = Visibility.Collapsed;
                        Grid_Animate_White.Visibility = Visibility.Collapsed;
                        Grid_Active_White.Visibility = Visibility.Collapsed;

                        Grid_NoActive_Green.Visibility = Visibility.Visible;
                        Grid_Animate_Green.Visibility = Visibility.Visible;
                        Grid_Active_Green.Visibility = Visibility.Visible;
                        break;
                    default:
                        MessageBox.Show("Ошибка: " + value + " - не является свойством Prop_Color");
                        break;
                }
            }
        }

        /// <summary>
        /// Текст главного текстового поля....
        /// </summary>
        public string Prop_TopText
        {
            // Setter only, so the text cannot be read back through this property.
            set => TopText.Text = value;
        }

        /// <summary>
        /// Текст под главным текстовым полем....
        /// </summary>
        public string Prop_UnderText
        {
            set => UnderText.Text = value;
        }

        #region ============= СОБЫТИЯ КЛАССА =============
        public event RoutedEventHandler? Ev_ButtonClick;
        #endregion

        public Component_Common_ButtonXL()
        {
            InitializeComponent();
        }

        private void ButtonXL_Click(object sender, RoutedEventArgs e)
        {
            // Re-raises the click with this control as sender, so subscribers receive the whole
            // button rather than its inner element; the original event args are passed through
            // unchanged.
            Ev_ButtonClick?.Invoke(this, e);
        }
    }
}
