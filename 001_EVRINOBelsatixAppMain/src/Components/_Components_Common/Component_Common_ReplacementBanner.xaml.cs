/*
 * Code-behind for a banner made of one image and one text block inside a stack panel. Every
 * property is write-only and copies its value straight onto a named XAML element, so the control
 * keeps no state of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace EVRINO.Belsatix.App.Main.Components._Components_Common
{
    public partial class Component_Common_ReplacementBanner : UserControl
    {
        public Component_Common_ReplacementBanner()
        {
            InitializeComponent();


        }

        public Thickness Prop_ImageMargin
        {
            set
            {
                Image_Main.Margin = value;
            }
        }
        public double Prop_ImageScale
        {
            set
            {
                // The value becomes the image's absolute Width in device-independent units, not a
                // scale factor.
                Image_Main.Width = value;
            }
        }
        public ImageSource Prop_Image
        {
            set
            {
                Image_Main.Source = value;
            }
        }
        public string Prop_Text
        {
            set
            {
                TextBlock_Main.Text = value;
            }
        }

        public bool Prop_Horizontal
        {
            set
            {
                if (value)
                {
                    StackPanel_Main.Orientation = Orientation.Horizontal;
                    // Отображение в строку
                }
                else
                {
                    StackPanel_Main.Orientation = Orientation.Vertical;
                    // Отображение в столбик
                }
            }
        }
    }
}
