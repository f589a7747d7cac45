/*
 * Code-behind for a banner control that only loads its XAML layout and has no properties or events
 * of its own.
 */
using System.Windows.Controls;

namespace EVRINO.Belsatix.App.Main.Components.Components_AiChat
{
    /// <summary>
    /// Логика взаимодействия для Component_AiChat_QRBanner.xaml
    /// </summary>
    public partial class Component_AiChat_QRBanner : UserControl
    {
        public Component_AiChat_QRBanner()
        {
            InitializeComponent();
        }
    }
}
