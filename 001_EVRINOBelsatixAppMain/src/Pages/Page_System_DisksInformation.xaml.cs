/*
 * Lists every disk as a large tile with free and used space, the used percent, current read and
 * write speed, and disk type. The tiles sit in a horizontally scrolled panel with a back button
 * that raises Ev_GoBack_Button_Click.
 */
using System.Windows;
using System.Windows.Controls;
using EVRINO.Belsatix.App.Main.Components.Components_System;
using EVRINO.BelsaTix.Infos.OsParams.Definitions;
using EVRINO.Belsatix.Common.Helpers;

namespace EVRINO.Belsatix.App.Main.Pages
{
    public partial class Page_System_DisksInformation : UserControl
    {
        public Page_System_DisksInformation()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Every set rebuilds the whole list, so null or an empty list leaves the panel empty. For
        /// example, Size 500 and Size_Free 125 give "125 ГБ (25%)" free, "375 ГБ (75%)" used and a
        /// percent of 75. Size must be nonzero.
        /// </summary>
        public List<CDiskInfo> Prop_List_Disks { set {
                StackPanel_Disk.Children.Clear();
                if (value != null && value.Count > 0)
                {
                    foreach (CDiskInfo disk in value)
                    {
                        var item = new Components_System_DiskListXL()
                        {
                            Prop_DiskName = disk.Name,
                            Prop_FreeMemory = (disk.Size_Free).ToString() + " ГБ (" + Convert.ToByte((disk.Size_Free / disk.Size) * 100).ToString() + "%)",
                            Prop_BusyMemory = (disk.Size - disk.Size_Free).ToString() + " ГБ (" + Convert.ToByte(((disk.Size - disk.Size_Free) / disk.Size) * 100).ToString() + "%)",
                            Prop_Persent = Convert.ToByte(((disk.Size - disk.Size_Free) / disk.Size) * 100),
                            Prop_ReadSpeed = H_Size.Get_Size(disk.CurrentSpeed_Read),
                            Prop_WriteSpeed = H_Size.Get_Size(disk.CurrentSpeed_Write),
                            Prop_DiskType = disk.DiskType
                        };
                        StackPanel_Disk.Children.Add(item);
                    }
                }
            } }

        public event RoutedEventHandler Ev_GoBack_Button_Click;
        private void Component_Common_GoBack_Ev_Button_Click(object sender, RoutedEventArgs e)
        {
            Ev_GoBack_Button_Click?.Invoke(this, e);
        }
        /// <summary>
        /// Wheel input scrolls horizontally. One notch (Delta 120) moves 40 pixels, faster than on
        /// the system page.
        /// </summary>
        private void HorizontalScrollViewer_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            this.ScrollViewer_Main.ScrollToHorizontalOffset(this.ScrollViewer_Main.HorizontalOffset - e.Delta / 3);
            e.Handled = true;
        }
    }
}
