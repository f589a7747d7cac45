/*
 * Shows a subscription's type, validity date and cost as three list items. Each write-only
 * property copies its string into one item's Prop_Spec, and nothing is stored or read back.
 */
using System.Windows;
using System.Windows.Controls;

namespace EVRINO.Belsatix.App.Main.Components.Components_Profile;

public partial class Component_Profile_SubscribeBlock : UserControl
{
    #region // Default   
        public Component_Profile_SubscribeBlock()
    {
        InitializeComponent();
    }
    #endregion

    #region // Propes
        public string     Prop_Type       { set => ListItem_Type.Prop_Spec        = value; }
        public string     Prop_ValidDate  { set => ListItem_ValidDate.Prop_Spec   = value; }
        public string     Prop_Cost       { set => ListItem_Cost.Prop_Spec        = value; }
    #endregion
}
