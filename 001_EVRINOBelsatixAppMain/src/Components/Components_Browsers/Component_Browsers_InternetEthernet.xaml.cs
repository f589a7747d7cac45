/*
 * Code-behind for a user control that shows the network group of a wired connection as Russian
 * text. Besides the constructor it has one write-only property, which maps an ENetworkGroups value
 * to a label in TextBlock_NetworkGroup.
 */
using System.Windows.Controls;
using System.Windows;
using EVRINO.Belsatix.App.Main.Models;
using EVRINO.Belsatix.App.Main.Models.Models_Enums;

namespace EVRINO.Belsatix.App.Main.Components.Components_Browsers
{
    /// <summary>
    /// Логика взаимодействия для Component_Browsers_InternetEthernet.xaml
    /// </summary>
    public partial class Component_Browsers_InternetEthernet : UserControl
    {
        #region Свойнства

        /// <summary>
        /// There is no getter, so the last group set cannot be read back from this control.
        /// </summary>
        public ENetworkGroups Prop_GroupNetwork
        {
            set
            {
                switch (value)
                {
                    case ENetworkGroups.Public:
                        TextBlock_NetworkGroup.Text = "Общественная сеть";
                        break;
                    case ENetworkGroups.Private:
                        TextBlock_NetworkGroup.Text = "Частная сеть";
                        break;
                    // Any value other than Public or Private lands here; the text block keeps its
                    // previous text and a modal message box blocks until dismissed.
                    default:
                        MessageBox.Show("Ошибка: " + value.ToString() + " - не является свойством Prop_GroupNetwork");
                        break;
                }
            }
        }

        #endregion


        public Component_Browsers_InternetEthernet()
        {
            InitializeComponent();
        }
    }
}
