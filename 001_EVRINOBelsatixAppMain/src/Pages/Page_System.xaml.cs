/*
 * Shows small CPU and RAM load graphs, a horizontally scrolled row of disk tiles and a diagnostic
 * block for one selected disk. Prop_List_Disks receives disk snapshots. It adds a tile for each
 * disk name it has not seen, refreshes the figures of every known disk, and copies the selected
 * disk into the diagnostic block. The selection lives in _selected_disks, keyed by disk name, and
 * runs parallel to the tiles in _list_data. Clicking a tile clears every flag and selects that
 * tile. Header, copy and diagnostic clicks are raised as events for the host, and a diagnostic
 * request is refused with a modal while a diagnostic or correction is running.
 */
using System.Windows;
using System.Windows.Controls;
using EVRINO.Belsatix.App.Main.Common;
using EVRINO.Belsatix.App.Main.Components.Components_System;
using EVRINO.Belsatix.App.Main.Pages.Modals;
using EVRINO.Belsatix.Busines.Definitions.Corrections;
using EVRINO.BelsaTix.Infos.OsParams.Definitions;

namespace EVRINO.Belsatix.App.Main.Pages
{
    public partial class Page_System : UserControl
    {
        /// <summary>
        /// Returns the window that hosts this control, or else the first open MainWindow. It is
        /// null if neither exists.
        /// </summary>
        private MainWindow _mainWindow
        {
            get
            {
                if (Window.GetWindow(this) is MainWindow w)
                    return w;
                return Application.Current.Windows.OfType<MainWindow>().FirstOrDefault();
            }
        }
        /// <summary>
        /// Warning thresholds passed to the graphs in the constructor.
        /// </summary>
        private const byte warnAverageValue_CPU = 90;
        private const byte warnAverageValue_RAM = 80;
        /// <summary>
        /// Only the first new disk seen in the page's lifetime is selected automatically. Disks
        /// added later start unselected.
        /// </summary>
        private bool first_run = true;
        /// <summary>
        /// Keys are never removed, so a disk missing from a later snapshot keeps its tile and its
        /// flag.
        /// </summary>
        private Dictionary<string, bool> _selected_disks = new Dictionary<string, bool>();
        private List<Components_System_DiskList> _list_data = new List<Components_System_DiskList>();
        /// <summary>
        /// A null or empty list changes nothing. Each disk's Size must be nonzero for the percent
        /// arithmetic. For example, Size 500 with Size_Free 125 gives a tile showing 375ГБ of 500ГБ
        /// at 75 (used percent).
        /// </summary>
        public List<CDiskInfo> Prop_List_Disks { set {
                if (value != null && value.Count > 0)
                {
                    foreach (CDiskInfo disk in value)
                    {
                        // The flag is added before the tile is built, because the initializer
                        // reads it back as Prop_State (false).
                        if (!_selected_disks.ContainsKey(disk.Name))
                        {
                            _selected_disks.Add(disk.Name, false);
                            var item = new Components_System_DiskList
                            {
                                Prop_State = _selected_disks[disk.Name],
                                Prop_DiskName = disk.Name,
                                Prop_Memory = (disk.Size - disk.Size_Free).ToString() + "ГБ",
                                Prop_TotalMemory = disk.Size.ToString() + "ГБ",
                                Prop_Percent = Convert.ToByte(100 - ((disk.Size_Free / disk.Size) * 100))
                            };
                            if (first_run)
                            {
                                item.Prop_State = true;
                                _selected_disks[disk.Name] = true;
                                first_run = false;
                            }
                            item.Ev_Click_Button += Disk_Ev_Click_Button;
                            _list_data.Add(item);
                            StackPanel_Disk.Children.Add(_list_data.Last());
                        }
                        // This also runs for a tile created just above, recomputing the same
                        // figures. For disks seen before, it is what refreshes the tile.
                        var found = _list_data.Where(x => x.Prop_DiskName == disk.Name).FirstOrDefault();
                        if (found != null)
                        {
                            found.Prop_Memory = (disk.Size - disk.Size_Free).ToString() + "ГБ";
                            found.Prop_TotalMemory = disk.Size.ToString() + "ГБ";
                            found.Prop_Percent = Convert.ToByte(100 - ((disk.Size_Free / disk.Size) * 100));
                        }
                        // The selected disk is copied into the diagnostic block on every update.
                        if (_selected_disks[disk.Name])
                        {
                            Block_DiskDiagnostic.Prop_DiskName = disk.Name;
                            Block_DiskDiagnostic.Prop_Memory = (disk.Size - disk.Size_Free).ToString() + "ГБ";
                            Block_DiskDiagnostic.Prop_TotalMemory = disk.Size.ToString() + "ГБ";
                            // The diagnostic block gets the free percent, not the used one. In the
                            // example above that is 25, the same value Disk_Ev_Click_Button
                            // derives from a tile's 75.
                            Block_DiskDiagnostic.Prop_Percent = Convert.ToByte(disk.Size_Free / disk.Size * 100);
                        }
                    }
                }
            } }



        public Page_System()
        {
            InitializeComponent();
            this.SmallLinearGraph_CPU.Prop_Val_Warning = warnAverageValue_CPU;
            this.SmallLinearGraph_RAM.Prop_Val_Warning = warnAverageValue_RAM;
            this.Control_SysInfo.ListItem_CPU.Ev_ItemCopy_Click += ListItem_ItemCopy_Click;
            this.Control_SysInfo.ListItem_RAM.Ev_ItemCopy_Click += ListItem_ItemCopy_Click;
            this.Control_SysInfo.ListItem_GPU.Ev_ItemCopy_Click += ListItem_ItemCopy_Click;
            this.Control_SysInfo.ListItem_OS.Ev_ItemCopy_Click += ListItem_ItemCopy_Click;
            this.Control_SysInfo.ListItem_OSDepth.Ev_ItemCopy_Click += ListItem_ItemCopy_Click;
        }

        /// <summary>
        /// Clears both the tiles' visual state and the selection flags, so the next selection
        /// starts from a single-selected state.
        /// </summary>
        public void DisactiveAllDiskItem()
        {
            foreach (var item in StackPanel_Disk.Children)
            {
                if (item is Components_System_DiskList)
                {
                    ((Components_System_DiskList)item).Prop_State = false;
                }
            }
            foreach (var item in _selected_disks)
            {
                _selected_disks[item.Key] = false;
            }
        }
        public event RoutedEventHandler Ev_WorkLoad_Click;
        public event RoutedEventHandler Ev_DiskInformation_Click;
        public event RoutedEventHandler Ev_ItemCopy_Click;
        /// <summary>
        /// Selects the clicked tile. It copies the tile's text figures into the diagnostic block
        /// and converts the tile's used percent back to free percent (75 becomes 25). Marking the
        /// event handled stops it from bubbling further.
        /// </summary>
        private void Disk_Ev_Click_Button(object sender, RoutedEventArgs e)
        {
            var item = sender as Components_System_DiskList;
            if (item != null)
            {
                DisactiveAllDiskItem();
                Block_DiskDiagnostic.Prop_DiskName = item.Prop_DiskName;
                Block_DiskDiagnostic.Prop_Memory = item.Prop_Memory;
                Block_DiskDiagnostic.Prop_TotalMemory = item.Prop_TotalMemory;
                Block_DiskDiagnostic.Prop_Percent = (Byte)(100 - item.Prop_Percent);
                _selected_disks[item.Prop_DiskName] = true;
                item.Prop_State = true;
                e.Handled = true;
            }
        }
        private void BlockHeader_WorkLoad_Click(object sender, RoutedEventArgs e)
        {
            Ev_WorkLoad_Click?.Invoke(this, e);
        }
        private void BlockHeader_DiskInformation_Click(object sender, RoutedEventArgs e)
        {
            Ev_DiskInformation_Click?.Invoke(this, e);
        }

        private void ListItem_ItemCopy_Click(object sender, RoutedEventArgs e)
        {
            Ev_ItemCopy_Click?.Invoke(this, e);
        }

        public event RoutedEventHandler Ev_Diagnostic_Click;
        /// <summary>
        /// Turns the vertical wheel into horizontal scrolling. One notch (Delta 120) moves 24
        /// pixels, and scrolling up moves left.
        /// </summary>
        private void HorizontalScrollViewer_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            this.ScrollViewer_DiskLists.ScrollToHorizontalOffset(this.ScrollViewer_DiskLists.HorizontalOffset - e.Delta / 5);
            e.Handled = true;
        }

        /// <summary>
        /// The diagnostic is refused while either shared action reports itself started. Otherwise
        /// AppVars.Diagnostic_Params is replaced with a fresh object, whose only flag set here is
        /// Files_Garbage, before handlers of Ev_Diagnostic_Click run.
        /// </summary>
        private void Block_DiskDiagnostic_Button_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.Data_Action_Diagnostic.Prop_IsStarted || MainWindow.Data_Action_Correction.Prop_IsStarted)
            {
                var modal = new Pages_Modal_StandartModal
                {
                    Prop_Title = "Нельзя сейчас запускать процесс проверки, проверка уже идет.",
                    Prop_Content = "",
                    Prop_ButtonText = "Закрыть"
                };
                // The modal's button only closes the dialog. Nothing is started.
                modal.Ev_Click += (a, f) => { _mainWindow.Dialog_Close(); };
                _mainWindow.ModalDialog_Open(modal, false);
                return;
            }
            AppVars.Diagnostic_Params = new CDiagnostic_Params();
            AppVars.Diagnostic_Params.Files_Garbage = true;
            Ev_Diagnostic_Click?.Invoke(this, e);
        }

        /// <summary>
        /// Each call adds one point to each graph from the current AppDatas_Os load, so the graphs
        /// advance only as often as the host calls this.
        /// </summary>
        public void UpdateGraphics()
        {
            SmallLinearGraph_CPU.AddItem(AppDatas_Os.Cpu_Load);
            SmallLinearGraph_RAM.AddItem(AppDatas_Os.Ram_Load);
        }
    }
}
