/*
 * Code-behind for a second separator control; it has no state or events and only loads its XAML.
 */
using System.Windows.Controls;

namespace EVRINO.Belsatix.App.Main.Components._Components_Common
{
    public partial class Component_Common_SeparatorVertical : UserControl
    {
        public Component_Common_SeparatorVertical()
        {
            InitializeComponent();


        }
    }
}
