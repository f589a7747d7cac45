/*
 * Holds a text tooltip body with two write-only setters, one that sets its text and one that sizes
 * its border and canvas together.
 */
using System.Windows;
using System.Windows.Controls;
using EVRINO.Belsatix.App.Main.Models;
using EVRINO.Belsatix.App.Main.Models.Models_Enums;
namespace EVRINO.Belsatix.App.Main.Components.Components_ToolTips
{
    /// <summary>
    /// Логика взаимодействия для Component_ToolTip_Text.xaml
    /// </summary>
    public partial class Component_ToolTip_Text : UserControl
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
                // Keeps the canvas 20 units taller than the border; for example, a height of 40
                // gives a border of 40 and a canvas of 60.
                Canvas_Main.Height = value + 20;
            }
        }
        #endregion Свойство Prop_Height


        // Конструктор
        public Component_ToolTip_Text() => InitializeComponent();
    }
}
