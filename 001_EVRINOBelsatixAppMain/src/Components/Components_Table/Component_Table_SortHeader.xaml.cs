/*
 * Header cell for a sortable table column. It shows a caption, a resize marker and one of three
 * sort indicators, and it reports clicks through Ev_Sort_Click. Prop_Sort is a plain CLR property
 * whose setter stores the value and switches which indicator is visible. Pressing the caption
 * cycles the sort with a private counter and raises the event; the two numbered button handlers
 * toggle Prop_Sort without raising it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using EVRINO.Belsatix.App.Main.Models;

namespace EVRINO.Belsatix.App.Main.Components.Components_Table
{
    /// <summary>
    /// Логика взаимодействия для Component_Table_SortHeader.xaml
    /// </summary>
    public partial class Component_Table_SortHeader : UserControl
    {
        #region Property
        /// <summary>
        /// The set-only CLR properties here write directly to child elements, so they cannot be
        /// read back or used as binding targets.
        /// </summary>
        public string Prop_ToolTip { set => MainText.ToolTip = value; }

        public bool Prop_UserResiseMode
        {
            set
            {
                if (value)
                {
                    Rect_Main.Visibility = Visibility.Visible;
                }
                else
                {
                    Rect_Main.Visibility = Visibility.Hidden;
                }
            }
        }

        public string Prop_Text { set => MainText.Text = value; }

        private Models_Enums.ESort _prop_Sort = Models_Enums.ESort.Default;
        public Models_Enums.ESort Prop_Sort
        {
            get => _prop_Sort;
            // There is no equality check, so assigning the current value still reapplies the
            // visibilities. An unlisted value leaves _prop_Sort unchanged and shows a message box.
            set
            {
                switch (value)
                {
                    case Models_Enums.ESort.Default:
                        ButtonDefault.Visibility = Visibility.Visible;
                        ButtonAZ.Visibility = Visibility.Hidden;
                        ButtonZA.Visibility = Visibility.Hidden;
                        _prop_Sort = Models_Enums.ESort.Default;
                        break;
                    case Models_Enums.ESort.AtoZ:
                        ButtonDefault.Visibility = Visibility.Hidden;
                        ButtonAZ.Visibility = Visibility.Visible;
                        ButtonZA.Visibility = Visibility.Hidden;
                        _prop_Sort = Models_Enums.ESort.AtoZ;
                        break;
                    case Models_Enums.ESort.ZtoA:
                        ButtonDefault.Visibility = Visibility.Hidden;
                        ButtonAZ.Visibility = Visibility.Hidden;
                        ButtonZA.Visibility = Visibility.Visible;
                        _prop_Sort = Models_Enums.ESort.ZtoA;
                        break;
                    default:
                        MessageBox.Show("Ошибка");
                        break;
                }
            }
        }
        #endregion Property

        public event RoutedEventHandler? Ev_Sort_Click;
        /// <summary>
        /// Counter for the caption click cycle: 0 sets AtoZ, 1 sets ZtoA, and anything else sets
        /// Default and resets the counter to 0. It is not synced with Prop_Sort, so if a button
        /// handler set AtoZ while i is 0, the next caption press sets AtoZ again.
        /// </summary>
        private int i = 0;

        public Component_Table_SortHeader()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Ev_Sort_Click?.Invoke(this, e);
        }

        private void MainText_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (i == 0)
            {
                Prop_Sort = Models_Enums.ESort.AtoZ;
                i++;
            }
            else if (i == 1)
            {
                Prop_Sort = Models_Enums.ESort.ZtoA;
                i++;
            }
            else
            {
                Prop_Sort = Models_Enums.ESort.Default;
                i = 0;
            }
            // Prop_Sort is already updated when the event fires, and the mouse event args are
            // passed on as its RoutedEventArgs.
            Ev_Sort_Click?.Invoke(this, e);
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Any state other than AtoZ, including ZtoA, becomes AtoZ, and AtoZ returns to
            // Default. Ev_Sort_Click is not raised here.
            if (Prop_Sort != Models_Enums.ESort.AtoZ)
            {
                Prop_Sort = Models_Enums.ESort.AtoZ;
            }
            else
            {
                Prop_Sort = Models_Enums.ESort.Default;
            }
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            if (Prop_Sort != Models_Enums.ESort.ZtoA)
            {
                Prop_Sort = Models_Enums.ESort.ZtoA;
            }
            else
            {
                Prop_Sort = Models_Enums.ESort.Default;
            }
        }
    }
}
