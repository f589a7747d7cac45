/*
 * A clickable report row that shows a count, a text and an optional unit. Assigning a non-empty
 * data list reveals the animated border and gives the button a hand cursor. Item_Click re-raises
 * its click to listeners through Ev_Click.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace EVRINO.Belsatix.App.Main.Components.Component_FullReport
{
    public partial class Component_FullReport_InformationItem : UserControl
    {
        private List<string> _prop_ListDatas;

        public List<string> Prop_ListDatas
        {
            get => _prop_ListDatas;
            set
            {
                // Only a non-empty list turns the row interactive. Null or an empty list collapses
                // the border but leaves the cursor as it was, so a hand cursor set by an earlier
                // non-empty list stays.
                if (value != null && value.Count > 0)
                {
                    Border_Animate.Visibility = Visibility.Visible;
                    Button_Main.Cursor = Cursors.Hand;
                }
                else
                    Border_Animate.Visibility = Visibility.Collapsed;

                _prop_ListDatas = value;
            }
        }

        public string Prop_Count { set => TextBlock_Count.Text = value; }
        public string Prop_Text { get => TextBlock_Text.Text; set => TextBlock_Text.Text = value; }
        public string Prop_Unit
        {
            set
            {
                TextBlock_Unit.Text = value;
                // Only the exact empty string hides the unit; null still leaves the block visible.
                if (value == "")
                    TextBlock_Unit.Visibility = Visibility.Collapsed;
                else
                    TextBlock_Unit.Visibility = Visibility.Visible;
            }
        }

        public event RoutedEventHandler Ev_Click;

        public Component_FullReport_InformationItem()
        {
            InitializeComponent();
        }

        private void Item_Click(object sender, RoutedEventArgs e)
        {
            // The sender passed on is this row, not the inner element that raised the click.
            Ev_Click?.Invoke(this, e);
        }
    }
}
