/*
 * A user control with no properties, events or handlers; its constructor only calls
 * InitializeComponent to build the elements declared in its XAML.
 */
using System.Windows.Controls;

namespace EVRINO.Belsatix.App.Main.Components.Components_Browsers
{
    /// <summary>
    /// Логика взаимодействия для Component_Browsers_InternetInformation_Disconnected.xaml
    /// </summary>
    public partial class Component_Browsers_InternetInformation_Disconnected : UserControl
    {
        public Component_Browsers_InternetInformation_Disconnected()
        {
            InitializeComponent();
        }
    }
}
