/*
 * One row of a name/value list, whose setters fill the name and value text blocks, size the name
 * column and show or hide a copy button. Clicking copy puts the shown value text on the clipboard
 * and then raises Ev_ItemCopy_Click.
 */
using System.Windows;
using System.Windows.Controls;
using EVRINO.Belsatix.App.Main.Models.Models_Enums;

namespace EVRINO.Belsatix.App.Main.Components._Components_Common
{
    /// <summary>
    /// Логика взаимодействия для Component_Common_ListItem.xaml
    /// </summary>
    public partial class Component_Common_ListItem : UserControl
    {
        /// <summary>
        /// Ширина Name....
        /// </summary>
        public double Prop_NameWidth
        {
            // Sets a fixed pixel width for the name column; for example, 120 gives a 120-unit
            // column regardless of the name's length.
            set => ColumnDefinition_NameWidth.Width = new GridLength(value);
        }

        /// <summary>
        /// Имя параметра....
        /// </summary>
        public string Prop_Name
        {
            set => TextBlock_ItemName.Text = value;
        }

        /// <summary>
        /// Значение параметра....
        /// </summary>
        public string Prop_Spec
        {
            set => TextBlock_ItemSpec.Text = value;
        }

        /// <summary>
        /// Видимость кнопки COPY....
        /// </summary>
        public EVisibility Prop_CopyButtonVisibility
        {
            set
            {
                // Hide collapses the button so it takes no layout space. Any value other than Show
                // or Hide shows an error box and keeps the current visibility.
                switch (value)
                {
                    case EVisibility.Show:
                        Button_ItemCopy.Visibility = Visibility.Visible;
                        break;
                    case EVisibility.Hide:
                        Button_ItemCopy.Visibility = Visibility.Collapsed;
                        break;
                    default:
                        MessageBox.Show("Ошибка: " + value + " - не является свойством Prop_CopyButtonVisibility");
                        break;
                }
            }
        }

        #region ============= СОБЫТИЯ КЛАССА =============
        public event RoutedEventHandler? Ev_ItemCopy_Click;
        #endregion

        public Component_Common_ListItem()
        {
            InitializeComponent();
        }

        private void ItemCopy_Click(object sender, RoutedEventArgs e)
        {
            // Reads the text block rather than a stored value, so it copies whatever Prop_Spec
            // last set.
            string copied_text = TextBlock_ItemSpec.Text;
            Clipboard.SetText(copied_text);
            Ev_ItemCopy_Click?.Invoke(this, e);
        }
    }
}
