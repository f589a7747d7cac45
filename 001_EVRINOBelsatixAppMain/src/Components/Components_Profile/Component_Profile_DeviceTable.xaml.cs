/*
 * Shows the user's devices in a sortable grid and lets the user log out of any device from its
 * row. Prop_DataSource turns each CDevice into a Model_Profile_Devices row. It keeps two lists of
 * the same row objects: one in arrival order and one in the current display order. Sort_Click and
 * SortList rebuild the display list from _esort. Delete_Button_Click handles the current device by
 * raising Ev_LogOut. For any other device it animates the row away, calls Devices.RemoveDevice on
 * a worker thread and raises Ev_DevicesChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using EVRINO.Belsatix.App.Main.Common;
using EVRINO.Belsatix.App.Main.Components._Components_Common;
using EVRINO.Belsatix.App.Main.Components.Components_Table;
using EVRINO.Belsatix.App.Main.Models;
using EVRINO.Belsatix.App.Main.Pages.Modals;
using EVRINO.Belsatix.Busines;
using EVRINO.Belsatix.Busines.Definitions;
using EVRINO.Belsatix.App.Main.Models.Models_Enums;

namespace EVRINO.Belsatix.App.Main.Components.Components_Profile
{
    /// <summary>
    /// Interaction logic for Component_Profile_DeviceTable.xaml
    /// </summary>
    public partial class Component_Profile_DeviceTable : UserControl
    {

        #region PrivateFields

        /// <summary>
        /// Evaluated on every use: the window holding this control, or else the first MainWindow
        /// among the application's windows. All confirmation and error dialogs are opened and
        /// closed through it.
        /// </summary>
        private MainWindow _mainWindow => Window.GetWindow(this) as MainWindow ?? Application.Current.Windows.OfType<MainWindow>().FirstOrDefault();
        #endregion
        /// <summary>
        /// Raised only after the user confirms leaving the device whose DeviceID equals
        /// AppConfigWPF.DeviceID; this control makes no server call in that case.
        /// </summary>
        public event RoutedEventHandler Ev_LogOut;
        /// <summary>
        /// Raised after the table has asked the server to remove another device; the host reloads
        /// the devices and limits.
        /// </summary>
        public event RoutedEventHandler? Ev_DevicesChanged;

        #region PublicProperties
        /// <summary>
        /// Copied into each row's Flag_IsDisabled only while Prop_DataSource is being set, so it
        /// must be assigned before the data; changing it later leaves existing rows as they are.
        /// </summary>
        public bool Prop_Disabled { get; set; } = false;
        /// <summary>
        /// Rows in display order; this is the collection bound to DataGrid_Main, and it is replaced
        /// by a new instance on each sort.
        /// </summary>
        private ObservableCollection<Model_Profile_Devices> _list_Data = new ObservableCollection<Model_Profile_Devices>();
        /// <summary>
        /// Rows in the order the data source supplied them, holding the same instances as
        /// _list_Data; SortList copies it back to undo sorting, and deletion removes the row from
        /// both lists by reference.
        /// </summary>
        private ObservableCollection<Model_Profile_Devices> _list_Data_NotSorted = new ObservableCollection<Model_Profile_Devices>();
        /// <summary>
        /// Write-only; every assignment rebuilds the rows from scratch and re-applies whatever
        /// column sort _esort still holds.
        /// </summary>
        public List<CDevice> Prop_DataSource
        {
            set
            {
                _list_Data.Clear();
                // Unbinding first keeps the grid from reacting to each Clear and Add while the
                // list is rebuilt.
                DataGrid_Main.ItemsSource = null;
                // Null and an empty list are treated alike: no rows, and the replacement banner is
                // shown instead of the grid content.
                if (value != null && value.Count > 0)
                {
                    ReplacementBanner_Devices.Visibility = Visibility.Collapsed;

                    foreach (var item in value)
                    {

                        Model_Profile_Devices model = new Model_Profile_Devices()
                        {
                            ID = item.ID,
                            DeviceName = item.Name,
                            LastActivity = item.Date_LastEvent.ToString(),
                            LastActivity_DateTime = item.Date_LastEvent,
                            Version = item.Version,
                            DeviceID = item.DeviceID,
                            Flag_IsDisabled = Prop_Disabled
                        };
                        _list_Data.Add(model);
                    }

                }
                else
                {
                    ReplacementBanner_Devices.Visibility = Visibility.Visible;
                }

                // Snapshot of the arrival order, taken before sorting; with _esort at _NotSet the
                // sort below simply returns a copy of this.
                ObservableCollection<Model_Profile_Devices> tmp = new ObservableCollection<Model_Profile_Devices>();
                foreach (var item in _list_Data) tmp.Add(item);
                _list_Data_NotSorted = tmp;

                _list_Data = SortList(_list_Data);
                DataGrid_Main.ItemsSource = _list_Data;

            }
        }

        /// <summary>
        /// Survives data reloads, so a column chosen earlier also orders devices loaded later.
        /// </summary>
        private ESortColumn _esort { get; set; } = ESortColumn._NotSet;

        #endregion


        public Component_Profile_DeviceTable()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clears the arrow on all three headers; Sort_Click then restores only the clicked header,
        /// so at most one header ever shows a direction.
        /// </summary>
        private void SetDefaultSort()
        {
            Table_Header_DeviceName.Prop_Sort = ESort.Default;
            Table_Header_LastActivity.Prop_Sort = ESort.Default;
            Table_Header_Version.Prop_Sort = ESort.Default;
        }

        /// <summary>
        /// Reads the state the clicked header holds when the event arrives: AtoZ selects the
        /// ascending column, ZtoA the descending one, and anything else returns to arrival order.
        /// </summary>
        private void Sort_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Component_Table_SortHeader senderHeader)
            {
                // Headers are matched by their XAML Name, so renaming a header in markup without
                // updating these cases drops the click into the default branch.
                switch (senderHeader.Name)
                {
                    case var name when name == Table_Header_DeviceName.Name:
                        if (Table_Header_DeviceName.Prop_Sort == ESort.AtoZ)
                        {
                            SetDefaultSort();
                            _esort = ESortColumn.DeviceName;
                            senderHeader.Prop_Sort = ESort.AtoZ;

                        }
                        else if (Table_Header_DeviceName.Prop_Sort == ESort.ZtoA)
                        {
                            SetDefaultSort();
                            _esort = ESortColumn.DeviceName_Desc;
                            senderHeader.Prop_Sort = ESort.ZtoA;
                        }
                        else
                        {
                            SetDefaultSort();
                            _esort = ESortColumn._NotSet;
                        }
                        break;
                    case var name when name == Table_Header_LastActivity.Name:
                        if (Table_Header_LastActivity.Prop_Sort == ESort.AtoZ)
                        {
                            SetDefaultSort();
                            _esort = ESortColumn.LastActivity;
                            senderHeader.Prop_Sort = ESort.AtoZ;

                        }
                        else if (Table_Header_LastActivity.Prop_Sort == ESort.ZtoA)
                        {
                            SetDefaultSort();
                            _esort = ESortColumn.LastActivity_Desc;
                            senderHeader.Prop_Sort = ESort.ZtoA;
                        }
                        else
                        {
                            SetDefaultSort();
                            _esort = ESortColumn._NotSet;
                        }
                        break;
                    case var name when name == Table_Header_Version.Name:
                        if (Table_Header_Version.Prop_Sort == ESort.AtoZ)
                        {
                            SetDefaultSort();
                            _esort = ESortColumn.Version;
                            senderHeader.Prop_Sort = ESort.AtoZ;

                        }
                        else if (Table_Header_Version.Prop_Sort == ESort.ZtoA)
                        {
                            SetDefaultSort();
                            _esort = ESortColumn.Version_Desc;
                            senderHeader.Prop_Sort = ESort.ZtoA;
                        }
                        else
                        {
                            SetDefaultSort();
                            _esort = ESortColumn._NotSet;
                        }
                        break;
                    default:
                        MessageBox.Show("Ошибка");
                        break;
                }
                // Marks the routed click as handled so it does not bubble further; the re-sort
                // below runs even when the sender is not a sort header.
                e.Handled = true;
            }

            // Sorts the current _list_Data, keeps the result in it and binds it. SortList always
            // returns a new collection.
            _list_Data = SortList(_list_Data);
            DataGrid_Main.ItemsSource = _list_Data;
        }
        /// <summary>
        /// Returns a new collection rather than sorting in place, so callers must rebind
        /// ItemsSource to the returned instance.
        /// </summary>
        private ObservableCollection<Model_Profile_Devices> SortList(ObservableCollection<Model_Profile_Devices> SourceList)
        {
            IEnumerable<Model_Profile_Devices> tempList = SourceList;

            switch (_esort)
            {
                // Ignores SourceList and copies _list_Data_NotSorted, restoring the order in which
                // the data source supplied the devices.
                case ESortColumn._NotSet:
                    ObservableCollection<Model_Profile_Devices> tmp = new ObservableCollection<Model_Profile_Devices>();
                    foreach (var item in _list_Data_NotSorted) tmp.Add(item);
                    return tmp;
                case ESortColumn.ID:
                    tempList = tempList.OrderBy(x => x.ID);
                    break;
                case ESortColumn.ID_Desc:
                    tempList = tempList.OrderByDescending(x => x.ID);
                    break;
                case ESortColumn.DeviceName:
                    // OrderBy is stable, so ties keep the current display order: with rows sorted
                    // by Version as "1.2" A, "1.2" C, "1.0" B, sorting by name gives A, B, C.
                    // Sorting by Version again then lists B first and keeps A before C.
                    tempList = tempList.OrderBy(x => x.DeviceName);
                    break;
                case ESortColumn.DeviceName_Desc:
                    tempList = tempList.OrderByDescending(x => x.DeviceName);
                    break;
                case ESortColumn.LastActivity:
                    tempList = tempList.OrderBy(x => x.LastActivity_DateTime);
                    break;
                case ESortColumn.LastActivity_Desc:
                    tempList = tempList.OrderByDescending(x => x.LastActivity_DateTime);
                    break;
                case ESortColumn.Version:
                    tempList = tempList.OrderBy(x => x.Version);
                    break;
                case ESortColumn.Version_Desc:
                    tempList = tempList.OrderByDescending(x => x.Version);
                    break;
            }
            // The enumerable from OrderBy is lazy and is only evaluated when copied here.
            ObservableCollection<Model_Profile_Devices> result = new ObservableCollection<Model_Profile_Devices>();
            foreach (Model_Profile_Devices items in tempList) result.Add(items);
            return result;

        }
        /// <summary>
        /// Finds the generated row whose DataContext is the given row object, compared by
        /// reference.
        /// </summary>
        private static DataGridRow GetRow(DataGrid dataGrid, Model_Profile_Devices program)
        {
            for (int i = 0; i < dataGrid.Items.Count; i++)
            {
                // ContainerFromIndex returns null for rows the grid has not generated, for example
                // rows scrolled out of a virtualized grid, so the search can end with null.
                DataGridRow row = dataGrid.ItemContainerGenerator.ContainerFromIndex(i) as DataGridRow;
                if (row != null && row.DataContext == program)
                {
                    return row;
                }
            }

            return null;
        }
        /// <summary>
        /// Hooks the log-out button of a row made by the grid's template. Loaded comes again when a
        /// row is re-attached, so the handler is removed before it is added.
        /// </summary>
        private void Row_DeleteButton_Loaded(object sender, RoutedEventArgs e)
        {
            // Relies on the row template putting the button first in the Grid; a different first
            // child makes this cast throw.
            var button = (Component_Common_ButtonM)((Grid)sender).Children[0];
            button.Ev_Button_Click -= Delete_Button_Click;
            button.Ev_Button_Click += Delete_Button_Click;
        }
        private void Delete_Button_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Component_Common_ButtonM senderButton)
            {
                var deviceToRemove = senderButton.DataContext as Model_Profile_Devices;
                if (deviceToRemove != null)
                {

                    // A match means the user is about to leave the session running this app, so
                    // only logging out follows and no removal request is sent here.
                    if (deviceToRemove.DeviceID == AppConfigWPF.DeviceID)
                    {
                        Pages_Modal_ExtendedModal modal;
                        modal = new Pages_Modal_ExtendedModal
                        {
                            Prop_TitleText = "Это ваше текущее устройство '" + deviceToRemove.DeviceName + "'. Вы точно хотите выйти?",
                            Prop_ContentText = "",
                            Prop_OkText = "Да",
                            Prop_CancelText = "Отменить"
                        };
                        modal.Ev_Cancel += (s, a) =>
                        {
                            _mainWindow.Dialog_Close();
                        };
                        modal.Ev_Ok += (sender, e) =>
                        {
                            _mainWindow.Dialog_Close();
                            // Passes on the modal's event arguments, not those of the row button.
                            Ev_LogOut?.Invoke(this, e);
                        };
                        _mainWindow.ModalDialog_Open(modal, false);

                    }
                    else
                    {
                        Pages_Modal_ExtendedModal modal;
                        modal = new Pages_Modal_ExtendedModal
                        {
                            Prop_TitleText = "Вы хотите выйти с устройства '" + deviceToRemove.DeviceName + "'?",
                            Prop_ContentText = "",
                            Prop_OkText = "Да",
                            Prop_CancelText = "Отменить"
                        };
                        modal.Ev_Cancel += (s, a) =>
                        {
                            _mainWindow.Dialog_Close();
                        };
                        // The handler is async so the server call below can run off the UI thread
                        // while the row animates.
                        modal.Ev_Ok += async (sender, e) =>
                        {
                            _mainWindow.Dialog_Close();

                            // When no generated row is found, nothing is animated and no row is
                            // removed here, but the server call and Ev_DevicesChanged still
                            // happen.
                            DataGridRow row = GetRow(DataGrid_Main, deviceToRemove);

                            if (row != null)
                            {

                                // Shrinks the row from its current height to zero over half a
                                // second; the local removal waits for Completed so the row stays
                                // visible while it shrinks.
                                DoubleAnimation heightAnimation = new DoubleAnimation
                                {
                                    From = row.ActualHeight,
                                    To = 0,
                                    Duration = TimeSpan.FromSeconds(0.5), // Продолжительность анимации
                                    EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseInOut },

                                };
                                heightAnimation.Completed += (s, a) =>
                                {
                                    // The row leaves both lists, so undoing a sort later does not
                                    // bring it back.
                                    _list_Data.Remove(deviceToRemove);
                                    _list_Data_NotSorted.Remove(deviceToRemove);
                                    // Setting ItemsSource to null and back makes the grid build
                                    // new containers, so no reused container keeps the zero height
                                    // the animation holds at its end.
                                    DataGrid_Main.ItemsSource = null;
                                    DataGrid_Main.ItemsSource = _list_Data;
                                };


                                row.BeginAnimation(DataGridRow.HeightProperty, heightAnimation);

                            }

                            Devices bl_devices = new Devices();
                            // Sent at once, alongside the animation, so it can finish before or
                            // after the row disappears.
                            bool result = await Task.Run(() => bl_devices.RemoveDevice(deviceToRemove.ID, deviceToRemove.DeviceID));


                            // Raised whether or not the removal succeeded, so the host reloads in
                            // both cases before any error modal appears.
                            Ev_DevicesChanged?.Invoke(this, e);

                            // A failed removal only shows an error dialog; any row already
                            // animated away stays removed from the local lists.
                            if (result == false)
                            {
                                Pages_Modal_StandartModal err_modal = new Pages_Modal_StandartModal { Prop_Title = "Ошибка удаления записи, попробуйте позже", Prop_Content = "", Prop_ButtonText = "Закрыть" };
                                err_modal.Ev_Click += (sender, e) =>
                                {
                                    _mainWindow.Dialog_Close();
                                };
                                _mainWindow.ModalDialog_Open(err_modal, false);
                                return;
                            }

                        };
                        _mainWindow.ModalDialog_Open(modal, false);
                    }





                }

            }
        }


        /// <summary>
        /// Each sortable column has an ascending member and a _Desc member; _NotSet means arrival
        /// order. SortList switches on these values, and Sort_Click sets them for the name, last
        /// activity and version headers.
        /// </summary>
        public enum ESortColumn
        {
            _NotSet = 0,
            ID = 3,
            ID_Desc = 4,
            DeviceName = 7,
            DeviceName_Desc = 8,
            LastActivity = 11,
            LastActivity_Desc = 12,
            Version = 15,
            Version_Desc = 16,
        }
    }


}
