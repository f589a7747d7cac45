/*
 * A user control with no logic of its own; its constructor only calls InitializeComponent, which
 * builds the elements declared in the matching XAML.
 */
using System.Windows.Controls;
using EVRINO.Belsatix.App.Main.Components._Components_Common;

namespace EVRINO.Belsatix.App.Main.Components.Components_Browsers
{
    /// <summary>
    /// Логика взаимодействия для Component_Browsers_InternetDisconnected.xaml
    /// </summary>
    public partial class Component_Browsers_InternetDisconnected : UserControl
    {
        public Component_Browsers_InternetDisconnected()
        {
            InitializeComponent();
        }
    }
}
