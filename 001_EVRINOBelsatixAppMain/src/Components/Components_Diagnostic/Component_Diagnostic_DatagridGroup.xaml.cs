/*
 * A collapsible group that lists duplicate items in a DataGrid, backed by the
 * Diagnostic_Dublicates collection from the control's resources. The constructor fills that
 * collection with 1400 generated items. The open button animates the grid height between 0 and 700
 * and flips flag_isOpened. The check-all box either selects every item except the first of each
 * group or clears them all.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using EVRINO.Belsatix.App.Main.Models;
using EBoolState = EVRINO.Belsatix.App.Main.Models.Models_Enums.EBoolState;

namespace EVRINO.Belsatix.App.Main.Components.Components_Diagnostic
{
    /// <summary>
    /// Interaction logic for Component_Diagnostic_DatagridGroup.xaml
    /// </summary>
    public partial class Component_Diagnostic_DatagridGroup : UserControl
    {
        bool flag_isOpened = false;
        /// <summary>
        /// Replaced in the constructor by the resource instance, which only exists once
        /// InitializeComponent has loaded the XAML.
        /// </summary>
        Diagnostic_Dublicates _diagnostic_Dublicates = new();
        public List<Model_Diagnostic_Dublicate> Prop_ListItems
        {
            set
            {
                if (value != null && value.Count > 0)
                {

                }
            }
        }

        public Component_Diagnostic_DatagridGroup()
        {
            InitializeComponent();
            // The cast throws if the key is missing or holds another type.
            _diagnostic_Dublicates = (Diagnostic_Dublicates)Resources["diagnostic_Dublicates"];
            for (int i = 1; i <= 1400; i++)
            {
                // The group is (i % 200) + 1, so i=1 gives "Group 2", i=199 gives "Group 200" and
                // i=200 gives "Group 1". Each of the 200 groups gets 7 items.
                _diagnostic_Dublicates.Add(new Model_Diagnostic_Dublicate() { ID = i, GroupName = "Group " + ((i % 200) + 1).ToString(), ItemName = "Item " + i.ToString(), Flag_IsSelected = false });
            }
        }
        void AnimateHeight(DataGrid datagrid, double targetHeight)
        {
            // Height read through the dependency property returns the current animated value. So
            // reversing mid-animation starts from where the grid is now rather than jumping.
            DoubleAnimation heightAnimation = new DoubleAnimation
            {
                From = datagrid.Height,
                To = targetHeight,
                Duration = TimeSpan.FromSeconds(0.5),
                EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseInOut }
            };

            // With the default HoldEnd fill, the grid stays at the target height after 0.5
            // seconds.
            datagrid.BeginAnimation(HeightProperty, heightAnimation);
        }

        private void Button_Open_Items_Click(object sender, RoutedEventArgs e)
        {
            if (flag_isOpened)
                AnimateHeight(DataGrid_Main, 0);
            else
                AnimateHeight(DataGrid_Main, 700);

            // The flag flips at once, even while the animation is still running.
            flag_isOpened = !flag_isOpened;
        }

        private void CheckBoxText_CheckAll(object sender, RoutedEventArgs e)
        {
            // Only True selects; both False and Indeterminate clear every item.
            if(CheckBoxText_DropDown.Prop_CheckBox_State == EBoolState.True)
            {
                // Первый элемент каждой группы остается не отмеченным, остальные отмечаются.
                List<string> List_SeenGroupNames = new();
                foreach (var item in _diagnostic_Dublicates)
                {
                    // The first item met in collection order for each group name stays unselected.
                    // With the generated data, each group's 6 later items are selected, 1200 in
                    // total.
                    if (List_SeenGroupNames.Contains(item.GroupName))
                    {
                        item.Flag_IsSelected = true;
                    }
                    else
                    {
                        item.Flag_IsSelected = false;
                    }
                    List_SeenGroupNames.Add(item.GroupName);
                }
            }
            else
            {
                foreach (var item in _diagnostic_Dublicates)
                {
                    item.Flag_IsSelected = false;
                }
            }
        }
    }
}
