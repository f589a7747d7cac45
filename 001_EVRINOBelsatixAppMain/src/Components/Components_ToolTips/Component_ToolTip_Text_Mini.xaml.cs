/*
 * Holds a small text tooltip with write-only setters for its text, its height and the side its
 * image is shown on. Each position (left, right, center) owns three elements: a correction image,
 * the image and its drop shadow. Setting the position first collapses all nine elements and then
 * shows only the trio for the chosen side, so an earlier choice never stays visible.
 */
using System.Windows;
using System.Windows.Controls;
using EVRINO.Belsatix.App.Main.Models;
using EVRINO.Belsatix.App.Main.Models.Models_Enums;
namespace EVRINO.Belsatix.App.Main.Components.Components_ToolTips
{
    /// <summary>
    /// Логика взаимодействия для Component_ToolTip_Text_Mini.xaml
    /// </summary>
    public partial class Component_ToolTip_Text_Mini : UserControl
    {
        #region Свойство Prop_Text
        // Установить текст
        public string Prop_Text { set => TextBlock_Main.Text = value; }
        #endregion Свойство Prop_Text

        #region Свойство Prop_Height
        // Установить высоту
        public double Prop_Height
        {
            set
            {
                Border_Main.Height = value;
                // As in the larger tooltip, the canvas is kept 20 units taller than the border;
                // for example, a height of 30 gives a canvas of 50.
                Canvas_Main.Height = value + 20;
            }
        }
        #endregion Свойство Prop_Height

        #region Свойство Prop_ImagePosition
        // Установить положение картинки
        public EPosition Prop_ImagePosition
        {
            set
            {
                // Hiding all nine elements first makes each assignment replace the previous one
                // rather than add to it.
                Collapse_Images();

                // Each case makes visible the correction image, the image and the drop shadow for
                // its side.
                switch (value)
                {
                    case EPosition.Left:
                        Image_Correction_Left.Visibility = Visibility.Visible;
                        Image_Left.Visibility = Visibility.Visible;
                        Image_Left_DropShadow.Visibility = Visibility.Visible;
                        break;
                    case EPosition.Right:
                        Image_Correction_Right.Visibility = Visibility.Visible;
                        Image_Right.Visibility = Visibility.Visible;
                        Image_Right_DropShadow.Visibility = Visibility.Visible;
                        break;
                    case EPosition.Center:
                        Image_Correction_Center.Visibility = Visibility.Visible;
                        Image_Center.Visibility = Visibility.Visible;
                        Image_Center_DropShadow.Visibility = Visibility.Visible;
                        break;
                    // None, or any value not listed, leaves all nine elements collapsed, so no
                    // image is shown.
                    case EPosition.None:
                        break;
                    default:
                        break;
                }
            }
        }
        // Скрываем все изображения
        private void Collapse_Images()
        {
            Image_Center_DropShadow.Visibility = Visibility.Collapsed;
            Image_Left_DropShadow.Visibility = Visibility.Collapsed;
            Image_Right_DropShadow.Visibility = Visibility.Collapsed;

            Image_Center.Visibility = Visibility.Collapsed;
            Image_Left.Visibility = Visibility.Collapsed;
            Image_Right.Visibility = Visibility.Collapsed;

            Image_Correction_Center.Visibility = Visibility.Collapsed;
            Image_Correction_Left.Visibility = Visibility.Collapsed;
            Image_Correction_Right.Visibility = Visibility.Collapsed;
        }
        #endregion Свойство Prop_ImagePosition

        // Конструктор
        public Component_ToolTip_Text_Mini() => InitializeComponent();
    }
}
