/*
 * Code-behind for an icon-only button: Prop_Image and Prop_AngleImage write the icon's source and
 * rotation straight onto Image_Main and Image_RotateTransform, and a click is re-raised as
 * Ev_Button_Click with this control as sender.
 */
using System.Windows;

namespace EVRINO.Belsatix.App.Main.Components._Components_Common
{

    using System.Windows.Controls;
    using System.Windows.Media;

    public partial class Component_Common_TransparentIconButton : UserControl
    {
        //Событие при нажатии
        public event RoutedEventHandler? Ev_Button_Click;



        public Component_Common_TransparentIconButton()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Меняет иконку
        /// </summary>
        public ImageSource Prop_Image
        {
            set
            {
                Image_Main.Source = value;
            }
        }

        /// <summary>
        /// Меняет угол иконки
        /// </summary>
        public double Prop_AngleImage
        {
            set
            {
                // The angle is in degrees, with positive values turning clockwise; for example,
                // 180 turns the icon upside down.
                Image_RotateTransform.Angle = value;
            }
        }


        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Ev_Button_Click?.Invoke(this, e);
        }
    }
}
