/*
 * A UserControl with no code beyond loading its markup, so its whole look and layout live in that
 * markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace EVRINO.Belsatix.App.Main.Components._Components_Common
{
    /// <summary>
    /// Логика взаимодействия для Component_Common_Separator.xaml
    /// </summary>
    public partial class Component_Common_Separator : UserControl
    {
        public Component_Common_Separator()
        {
            InitializeComponent();
        }
    }
}
