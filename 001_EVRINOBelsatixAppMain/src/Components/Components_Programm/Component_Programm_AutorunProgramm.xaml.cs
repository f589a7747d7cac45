/*
 * Shows the list of autorun programs in a sortable, filterable DataGrid and lets the user switch,
 * bulk enable, bulk disable or delete entries through confirmation modals on the main window. The
 * host fills it through Prop_List_Autoruns, which rebuilds _list_Data as Model_Program_Autorun
 * rows, carries each row's check and highlight over from the previous rows by ID, keeps an
 * unsorted copy and rebinds the grid after SortList. Sort headers set _esort, and SortList orders
 * rows by it, falling back to the incoming order kept in _list_Data_NotSorted. Row actions call
 * Corr_Programms_Autorun and update the bound models in place, while deletions collapse rows with
 * a height animation before removing them from _list_Data. The search box swaps ItemsSource for a
 * filtered sequence and stops the shared MainWindow autorun timer until it is cleared, so every
 * action that walks DataGrid_Main.Items sees only the matching rows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using EVRINO.Belsatix.App.Main.Components._Components_Common;
using EVRINO.Belsatix.App.Main.Components.Components_Table;
using EVRINO.Belsatix.App.Main.Models.Models_Enums;
using EVRINO.Belsatix.App.Main.Models.Program_Autorun;
using EVRINO.Belsatix.App.Main.Pages.Modals;
using EVRINO.BelsaTix.Infos.Corrections;
using EVRINO.BelsaTix.Infos.OsParams.Definitions;

namespace EVRINO.Belsatix.App.Main.Components.Components_Programm
{
    /// <summary>
    /// Логика взаимодействия для Component_Programm_AutorunProgramm.xaml
    /// </summary>
    public partial class Component_Programm_AutorunProgramm : UserControl
    {
        /// <summary>
        /// Sort keys stored in _esort; each column has an ascending member and a _Desc member, and
        /// _NotSet makes SortList keep the incoming order.
        /// </summary>
        public enum ESortColumn
        {
            _NotSet = 0,
            ID = 3, ID_Desc = 4,
            Name = 7, Name_Desc = 8,
            State = 11, State_Desc = 12,
            Path = 15, Path_Desc = 16
        }
        /// <summary>
        /// Resolves the window that hosts this control, or the first open MainWindow when the
        /// control is not in a window yet; every modal below is opened and closed through it.
        /// </summary>
        private MainWindow _mainWindow => Window.GetWindow(this) as MainWindow ?? Application.Current.Windows.OfType<MainWindow>().FirstOrDefault();

        /// <summary>
        /// Shallow snapshot of the rows shown before the latest Prop_List_Autoruns update, used
        /// only to carry each row's check and highlight over to new rows with the same ID.
        /// </summary>
        ObservableCollection<Model_Program_Autorun>? _list_Data_prevous;
        /// <summary>
        /// Rows currently bound to the grid; sorting and each list update replace it with a new
        /// collection, while switches and bulk actions edit its items in place.
        /// </summary>
        ObservableCollection<Model_Program_Autorun>? _list_Data;
        /// <summary>
        /// Rows in the order the last non-empty update delivered them; SortList uses this order
        /// when no sort column is set.
        /// </summary>
        ObservableCollection<Model_Program_Autorun>? _list_Data_NotSorted;
        /// <summary>
        /// Buffer reused by Prop_GetChecked, so a list returned by one read is cleared and refilled
        /// by the next read.
        /// </summary>
        List<Model_Program_Autorun> _list_Checked;
        /// <summary>
        /// Fade-in and fade-out used for the reload overlay in Button_Refresh_Click; both ease in
        /// and out quadratically.
        /// </summary>
        public DoubleAnimation Animation_OpacityIn;
        public DoubleAnimation Animation_OpacityOut;
        /// <summary>
        /// Collects the models whose Flag_IsSelected is set among DataGrid_Main.Items, which is the
        /// filtered set while a search is active, not the whole _list_Data.
        /// </summary>
        public List<Model_Program_Autorun> Prop_GetChecked
        {
            get
            {
                _list_Checked.Clear();
                foreach (Model_Program_Autorun item in DataGrid_Main.Items)
                {
                    if (item.Flag_IsSelected)
                    {
                        _list_Checked.Add(item);
                    }
                }
                return _list_Checked;
            }
        }
        private int SelectedID { get; set; }
        /// <summary>
        /// Current sort key; it starts at _NotSet, the enum's zero value, so the first load keeps
        /// the incoming order.
        /// </summary>
        private ESortColumn _esort { get; set; }

        public Component_Programm_AutorunProgramm()
        {
            InitializeComponent();

            // _list_Data starts empty rather than null because Prop_List_Autoruns copies it before
            // its first real fill.
            _list_Data = new();
            _list_Checked = new();

            #region Animation
            // Инициализация DoubleAnimation
            Animation_OpacityIn = new()
            {
                From = 0,
                To = 1,
                Duration = TimeSpan.FromSeconds(0.6),
                EasingFunction = new QuadraticEase()
                {
                    EasingMode = EasingMode.EaseInOut
                }
            };
            Animation_OpacityOut = new()
            {
                From = 1,
                To = 0,
                Duration = TimeSpan.FromSeconds(0.4),
                EasingFunction = new QuadraticEase()
                {
                    EasingMode = EasingMode.EaseInOut
                }
            };
            #endregion
        }

        /// <summary>
        /// Write-only entry point for fresh autorun data; the snapshot into _list_Data_prevous is
        /// taken on every set, whether or not new rows follow.
        /// </summary>
        public List<CProgramm_Autorun> Prop_List_Autoruns
        {
            set
            {
                {
                    // Copies the current row references into a new collection, so the
                    // _list_Data.Clear below does not empty the snapshot.
                    ObservableCollection<Model_Program_Autorun> klo = new ObservableCollection<Model_Program_Autorun>();
                    foreach (Model_Program_Autorun elem in _list_Data)
                    {
                        Model_Program_Autorun add = elem;
                        klo.Add(add);
                    }
                    _list_Data_prevous = klo;
                }
                // Only a non-empty list replaces the rows; a null list or a list of zero items
                // leaves the last rows on screen and shows ReplacementBanner.
                if (value != null && value.Count > 0)
                {
                    this.ReplacementBanner.Visibility = Visibility.Hidden;
                    _list_Data.Clear();

                    foreach (CProgramm_Autorun elem in value)
                    {
                        if (elem != null)
                        {
                            // Each new row starts unchecked and with an empty brush unless a
                            // previous row with the same ID says otherwise.
                            Boolean Flag_IsSelected = false;
                            SolidColorBrush RowColor = new SolidColorBrush();
                            if (_list_Data_prevous.Count > 0)
                            {
                                // Rows are matched by elem.GetHashCode(), which is also stored as
                                // the new row's ID, so a check survives only when the incoming
                                // object yields the same hash code as the previous one.
                                Model_Program_Autorun? is_Selected = _list_Data_prevous.Where(x => x.ID == elem.GetHashCode() && x.Flag_IsSelected == true).FirstOrDefault();
                                if (is_Selected != null)
                                {
                                    Flag_IsSelected = true;
                                }

                                // The == between brushes compares references, so a previous row
                                // counts as highlighted only if it holds the very brush instance
                                // FindResource returns for BrandGreen05_Brush, as
                                // DataGrid_Main_SelectionChanged assigns.
                                Model_Program_Autorun? is_Colored = _list_Data_prevous.Where(x => x.ID == elem.GetHashCode() && x.RowColor == (SolidColorBrush)FindResource("BrandGreen05_Brush")).FirstOrDefault();
                                if (is_Colored != null)
                                {
                                    RowColor = (SolidColorBrush)FindResource("BrandGreen05_Brush");
                                }
                            }
                            // ProgrammPath falls back to a fixed label when RunLocation is null;
                            // ProgramState is the enabled flag that the switch and the bulk
                            // actions later flip.
                            Model_Program_Autorun autorun = new Model_Program_Autorun()
                            {
                                ID = elem.GetHashCode(),
                                ProgramName = elem.Name,
                                ProgrammPath = elem.RunLocation ?? "Реестр",
                                ProgramState = elem.Flag_isRun,
                                IsLocalMachine = elem.IsLocalMachine,
                                IsRegistry = elem.IsRegistry,
                                Flag_IsSelected = Flag_IsSelected,
                                RowColor = RowColor
                            };
                            _list_Data.Add(autorun);


                        }
                    }

                    {
                        // Captured before SortList runs, so _list_Data_NotSorted keeps the
                        // incoming order for the _NotSet case.
                        ObservableCollection<Model_Program_Autorun> klo = new ObservableCollection<Model_Program_Autorun>();
                        foreach (Model_Program_Autorun elem in _list_Data)
                        {

                            Model_Program_Autorun add = elem;
                            klo.Add(add);
                        }
                        _list_Data_NotSorted = klo;
                    }
                    // Applies the sort chosen earlier in Sort_Click to the fresh rows, so a
                    // refresh keeps the user's column order.
                    _list_Data = SortList(_list_Data);

                    // Binding the new collection makes the grid regenerate its rows in the sorted
                    // order.
                    DataGrid_Main.ItemsSource = _list_Data;


                }
                else
                {
                    this.ReplacementBanner.Visibility = Visibility.Visible;
                }
            }
        }
        /// <summary>
        /// Write-only; sets only the grid's height, not the height of the control itself.
        /// </summary>
        public double Prop_Height
        {
            set
            {
                DataGrid_Main.Height = value;
            }
        }

        /// <summary>
        /// Hooks the check box of a row made by the grid's template. Loaded comes again when a row
        /// is re-attached, so the handler is removed before it is added.
        /// </summary>
        private void Row_CheckBox_Loaded(object sender, RoutedEventArgs e)
        {
            // The cell template must put the check box as the first child of a Grid; any other
            // layout makes these casts throw InvalidCastException.
            var checkBox = (Component_Table_CheckBox)((Grid)sender).Children[0];
            checkBox.Ev_Click -= CheckBox_Row_Click;
            checkBox.Ev_Click += CheckBox_Row_Click;
        }

        /// <summary>
        /// Toggles the model of the clicked row and then recomputes the header check box from the
        /// rows the grid currently shows.
        /// </summary>
        private void CheckBox_Row_Click(Object sender, RoutedEventArgs e)
        {
            // A sender that is not the table check box, or a null _list_Data, does nothing at all.
            if (_list_Data != null && sender is Component_Table_CheckBox checkBox)
            {
                // The check box's Prop_IdName is matched to the row ID; when no row matches,
                // nothing is toggled but the header state is still recomputed.
                Model_Program_Autorun? process = _list_Data.FirstOrDefault(p => checkBox.Prop_IdName == p.ID);
                if (process != null)
                {
                    process.Flag_IsSelected = !process.Flag_IsSelected;
                }


                // Example: with 3 visible rows and 1 checked, count is 1, neither 0 nor 3, so the
                // header becomes Indeterminate; with all 3 checked it becomes True.
                Int32 count = 0;
                foreach (Model_Program_Autorun item in DataGrid_Main.Items)
                {
                    if (item.Flag_IsSelected)
                        count++;
                }
                if (count == 0)
                {
                    CheckBox_Main.Prop_ChechBoxState = EBoolState.False;
                }
                else if (count == DataGrid_Main.Items.Count)
                {
                    CheckBox_Main.Prop_ChechBoxState = EBoolState.True;
                }
                else
                {
                    CheckBox_Main.Prop_ChechBoxState = EBoolState.Indeterminate;
                }

            }

        }


        /// <summary>
        /// The header's state is read after its own click has changed it: False clears every
        /// visible row, and True or Indeterminate checks every visible row, while rows hidden by a
        /// search filter keep their flags.
        /// </summary>
        private void CheckBox_Main_Click(Object sender, RoutedEventArgs e)
        {
            if (CheckBox_Main.Prop_ChechBoxState == EBoolState.False)
            {
                foreach (Model_Program_Autorun item in DataGrid_Main.Items)
                {
                    item.Flag_IsSelected = false;
                }
            }
            else
            {
                foreach (Model_Program_Autorun item in DataGrid_Main.Items)
                {
                    item.Flag_IsSelected = true;
                }


            }
        }
        /// <summary>
        /// Depth-first walk of the visual tree that returns every descendant of type T, each parent
        /// before its own descendants, including matches nested inside other matches.
        /// </summary>
        private List<T> FindVisualChildren<T>(DependencyObject parent) where T : DependencyObject
        {
            List<T> childrenList = new List<T>();
            for (Int32 i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child != null)
                {
                    if (child is T)
                    {
                        childrenList.Add((T)child);
                    }

                    childrenList.AddRange(FindVisualChildren<T>(child));
                }
            }
            return childrenList;
        }
        /// <summary>
        /// Public entry that collapses and removes each realized row whose
        /// Component_Common_Checkbox is True; rows without a generated container, such as rows
        /// virtualized off-screen, are skipped.
        /// </summary>
        public void Button_Delele_Selected_Click()
        {
            CheckBox_Main.Prop_ChechBoxState = EBoolState.False;
            foreach (Model_Program_Autorun item in DataGrid_Main.Items)
            {
                // ContainerFromItem returns null for rows whose container has not been generated.
                DataGridRow row = (DataGridRow)DataGrid_Main.ItemContainerGenerator.ContainerFromItem(item);
                if (row != null)
                {
                    List<Component_Common_Checkbox> checkboxes = FindVisualChildren<Component_Common_Checkbox>(row);
                    foreach (var checkbox in checkboxes)
                    {
                        if (checkbox.Prop_ChechBoxState == EBoolState.True)
                        {
                            var context = checkbox.DataContext;
                            if (context is Model_Program_Autorun programToRemove)
                            {

                                // Collapses the row from its current height to zero in half a
                                // second before the model is removed.
                                DoubleAnimation animation = new DoubleAnimation()
                                {
                                    From = row.ActualHeight,
                                    To = 0,
                                    Duration = TimeSpan.FromSeconds(0.5),
                                    EasingFunction = new QuadraticEase() { EasingMode = EasingMode.EaseOut }
                                };
                                // Removal waits for the animation, so _list_Data does not change
                                // while the loop still enumerates DataGrid_Main.Items; resetting
                                // ItemsSource to null and back makes the grid regenerate its rows.
                                animation.Completed += (s, a) =>
                                {
                                    _list_Data.Remove(programToRemove);

                                    DataGrid_Main.ItemsSource = null;
                                    DataGrid_Main.ItemsSource = _list_Data;
                                };
                                // Grid.HeightProperty is the inherited FrameworkElement height
                                // property, so this animates the row's own Height.
                                row.BeginAnimation(Grid.HeightProperty, animation);
                            }
                        }

                    }
                }

            }
        }
        /// <summary>
        /// Resets the three sortable headers to their neutral look; Sort_Click calls it first and
        /// then restores the clicked header's arrow.
        /// </summary>
        private void SetDefaultSort()
        {
            this.Table_Header_ProgramName.Prop_Sort = ESort.Default;
            this.Table_Header_State.Prop_Sort = ESort.Default;
            this.Table_Header_Path.Prop_Sort = ESort.Default;
        }
        /// <summary>
        /// Reads the clicked header's current Prop_Sort, maps it to _esort, then resorts and
        /// rebinds; for example the name header in AtoZ sets Name, in ZtoA sets Name_Desc, and in
        /// any other state sets _NotSet.
        /// </summary>
        private void Sort_Click(Object sender, RoutedEventArgs e)
        {
            if (sender is Component_Table_SortHeader header)
            {
                switch (header.Name)
                {
                    case string x when x == this.Table_Header_ProgramName.Name:
                        {
                            if (this.Table_Header_ProgramName.Prop_Sort == ESort.AtoZ)
                            {
                                SetDefaultSort();
                                _esort = ESortColumn.Name;
                                header.Prop_Sort = ESort.AtoZ;

                            }
                            else if (this.Table_Header_ProgramName.Prop_Sort == ESort.ZtoA)
                            {
                                SetDefaultSort();
                                _esort = ESortColumn.Name_Desc;
                                header.Prop_Sort = ESort.ZtoA;
                            }
                            else
                            {
                                SetDefaultSort();
                                _esort = ESortColumn._NotSet;
                            }
                        }
                        break;
                    case string x when x == this.Table_Header_State.Name:
                        {
                            if (this.Table_Header_State.Prop_Sort == ESort.AtoZ)
                            {
                                SetDefaultSort();
                                _esort = ESortColumn.State_Desc;
                                header.Prop_Sort = ESort.AtoZ;
                            }
                            else if (this.Table_Header_State.Prop_Sort == ESort.ZtoA)
                            {
                                SetDefaultSort();
                                _esort = ESortColumn.State;
                                header.Prop_Sort = ESort.ZtoA;
                            }
                            else
                            {
                                SetDefaultSort();
                                _esort = ESortColumn._NotSet;
                            }
                        }
                        break;
                    case string x when x == this.Table_Header_Path.Name:
                        {
                            if (this.Table_Header_Path.Prop_Sort == ESort.AtoZ)
                            {
                                SetDefaultSort();
                                _esort = ESortColumn.Path;
                                header.Prop_Sort = ESort.AtoZ;
                            }
                            else if (this.Table_Header_Path.Prop_Sort == ESort.ZtoA)
                            {
                                SetDefaultSort();
                                _esort = ESortColumn.Path_Desc;
                                header.Prop_Sort = ESort.ZtoA;
                            }
                            else
                            {
                                SetDefaultSort();
                                _esort = ESortColumn._NotSet;
                            }
                        }
                        break;
                    default:
                        MessageBox.Show("Ошибка");
                        break;
                }
                // Marks the routed event handled so it does not bubble further up the tree.
                e.Handled = true;
            }
            // Runs even when the sender is not a sort header, in which case it re-applies the
            // existing _esort.
            _list_Data = SortList(_list_Data);
            DataGrid_Main.ItemsSource = _list_Data;
        }
        /// <summary>
        /// Returns a new collection built from SourceList and leaves SourceList unchanged; for the
        /// sorted keys, LINQ's stable ordering keeps tied rows in SourceList order.
        /// </summary>
        private ObservableCollection<Model_Program_Autorun> SortList(ObservableCollection<Model_Program_Autorun> SourceList)
        {
            IEnumerable<Model_Program_Autorun> buff = SourceList;
            switch (_esort)
            {
                case ESortColumn._NotSet:
                    {
                        ObservableCollection<Model_Program_Autorun> result = new ObservableCollection<Model_Program_Autorun>();
                        // With no sort selected, this returns the rows of SourceList in the order
                        // of _list_Data_NotSorted, or SourceList itself before the first load.
                        foreach (Model_Program_Autorun add in this._list_Data_NotSorted ?? SourceList)
                        {
                            Model_Program_Autorun p = add;
                            // Keeps only rows still present in SourceList, so deleted rows do not
                            // come back; for example _list_Data_NotSorted A, B, C with SourceList
                            // C, A gives A, C.
                            if (SourceList.Contains(p))
                                result.Add(p);
                        }
                        return result;
                    }
                case ESortColumn.ID:
                    buff = buff.OrderBy(x => x.ID);
                    break;
                case ESortColumn.ID_Desc:
                    buff = buff.OrderByDescending(x => x.ID);
                    break;
                case ESortColumn.Name:
                    buff = buff.OrderBy(x => x.ProgramName);
                    break;
                case ESortColumn.Name_Desc:
                    buff = buff.OrderByDescending(x => x.ProgramName);
                    break;
                case ESortColumn.State:
                    buff = buff.OrderBy(x => x.ProgramState);
                    break;
                case ESortColumn.State_Desc:
                    buff = buff.OrderByDescending(x => x.ProgramState);
                    break;
                case ESortColumn.Path:
                    buff = buff.OrderBy(x => x.ProgrammPath);
                    break;
                case ESortColumn.Path_Desc:
                    buff = buff.OrderByDescending(x => x.ProgrammPath);
                    break;
            }
            // Materializes the ordered sequence into a fresh ObservableCollection the grid can
            // bind to.
            ObservableCollection<Model_Program_Autorun> list = new ObservableCollection<Model_Program_Autorun>();
            foreach (Model_Program_Autorun p in buff)
            {
                Model_Program_Autorun add = p;
                list.Add(add);
            }
            return list;
        }
        /// <summary>
        /// Gives every row an empty brush and then paints only the grid's current item with
        /// BrandGreen05_Brush; Prop_List_Autoruns looks for that brush to keep the highlight across
        /// refreshes.
        /// </summary>
        private void DataGrid_Main_SelectionChanged(Object sender, SelectionChangedEventArgs e)
        {
            if (sender is DataGrid grid)
            {

                foreach (Model_Program_Autorun item in this._list_Data.ToList())
                {
                    // A new SolidColorBrush has the default Color, whose alpha is zero, so the row
                    // shows no fill.
                    item.RowColor = new SolidColorBrush();
                }


                // CurrentItem, not SelectedItem, decides which row is highlighted.
                if (grid.CurrentItem is Model_Program_Autorun selectedObject)
                {
                    selectedObject.RowColor = (SolidColorBrush)FindResource("BrandGreen05_Brush");
                }
            }
        }
        /// <summary>
        /// Hooks the on/off switch of a row made by the grid's template. Loaded comes again when a
        /// row is re-attached, so the handler is removed before it is added.
        /// </summary>
        private void Row_SwitchButton_Loaded(object sender, RoutedEventArgs e)
        {
            // As with the check box, the switch must be the first child of a Grid or the casts
            // throw.
            var button = (Component_Table_ButtonSwitch)((Grid)sender).Children[0];
            button.Ev_Button_Click -= ButtonSwitch_Click;
            button.Ev_Button_Click += ButtonSwitch_Click;
        }
        /// <summary>
        /// Asks for confirmation and, on OK, disables the program's autorun when ProgramState is
        /// true or enables it when false, both looked up by ProgramName.
        /// </summary>
        private void ButtonSwitch_Click(Object sender, RoutedEventArgs e)
        {
            if (sender is Component_Table_ButtonSwitch button)
            {
                var context = button.DataContext;
                if (context is Model_Program_Autorun programToSwith)
                {
                    // The title reflects the action OK will run, chosen from the current
                    // ProgramState.
                    var modal = new Pages_Modal_ExtendedModal()
                    {
                        Prop_TitleText = programToSwith.ProgramState ? "Вы уверены, что хотите отключить автозагрузку программы?" : "Вы уверены, что хотите включить автозагрузку программы?",
                        Prop_ContentText = programToSwith.ProgramName,
                        Prop_OkText = "Да",
                        Prop_CancelText = "Отменить",
                    };
                    // Cancel only closes the dialog; nothing is changed.
                    modal.Ev_Cancel += (s, ea) =>
                    {
                        _mainWindow.Dialog_Close();
                    };
                    modal.Ev_Ok += (s, ea) =>
                    {
                        {
                            bool? res;
                            if (programToSwith.ProgramState)
                            {
                                res = Corr_Programms_Autorun.Disable(programToSwith.ProgramName);
                            }
                            else
                            {
                                res = Corr_Programms_Autorun.Enable(programToSwith.ProgramName);
                            }
                            // The call returns bool?; null counts as failure, the same as false.
                            if (res.GetValueOrDefault())
                            {
                                _mainWindow.Dialog_Close();
                                // The row to flip is found by the switch's Prop_IdName rather than
                                // by the data context used for the call, and its ProgramState is
                                // toggled locally instead of reloading the list.
                                Model_Program_Autorun? program = this._list_Data.Where(p => button.Prop_IdName == p.ID).FirstOrDefault();
                                if (program != null)
                                {
                                    program.ProgramState = !program.ProgramState;
                                }

                                // Only the header check box state is set here; the row flags are
                                // not touched.
                                this.CheckBox_Main.Prop_ChechBoxState = EBoolState.False;

                                var modal = new Pages_Modal_StandartModal()
                                {
                                    Prop_Title = "Параметр автозагрузки изменен",
                                    Prop_Content = programToSwith.ProgramName,
                                    Prop_ButtonText = "Закрыть",
                                };
                                modal.Ev_Click += (o, e) =>
                                {
                                    _mainWindow.Dialog_Close();
                                };
                                _mainWindow.ModalDialog_Open(modal);
                            }
                            else
                            {
                                // On failure a modal with a fixed message is opened and the model
                                // is left unchanged.
                                var modal = new Pages_Modal_StandartModal()
                                {
                                    Prop_Title = "Возникла ошибка при изменении параметра",
                                    Prop_Content = "Система блокировала изменение параметра автозагрузки данной программы.",
                                    Prop_ButtonText = "Закрыть",
                                };
                                modal.Ev_Click += (o, e) =>
                                {
                                    _mainWindow.Dialog_Close();
                                };
                                _mainWindow.ModalDialog_Open(modal);
                            }
                        }
                    };
                    _mainWindow.ModalDialog_Open(modal);
                }
            }
        }

        /// <summary>
        /// Reads the pause button's Prop_Enabled when clicked: when it is set the shared autorun
        /// timer is stopped, otherwise it is started.
        /// </summary>
        private void Button_Pause_Click(Object sender, RoutedEventArgs e)
        {
            if (Button_Pause.Prop_Enabled)
            {
                // The timer is a static member of MainWindow, also started and stopped by the
                // search box handler.
                MainWindow.Data_Timer_Programms_Autorun.Stop();
            }
            else
            {
                MainWindow.Data_Timer_Programms_Autorun.Start();
            }
        }

        /// <summary>
        /// async void handler: shows the reload overlay fading in over 0.6 s, calls Start_Once on
        /// the shared timer, keeps the overlay for one second, then starts the 0.4 s fade-out and
        /// hides the overlay after 300 ms.
        /// </summary>
        private async void Button_Refresh_Click(Object sender, RoutedEventArgs e)
        {
            this.Border_ReloadAnimation.Visibility = Visibility.Visible;
            this.Border_ReloadAnimation.BeginAnimation(Grid.OpacityProperty, Animation_OpacityIn);
            MainWindow.Data_Timer_Programms_Autorun.Start_Once();


            // The one-second wait is fixed and starts after Start_Once returns.
            await Task.Delay(1_000);

            this.Border_ReloadAnimation.BeginAnimation(Grid.OpacityProperty, Animation_OpacityOut);
            await Task.Delay(300);
            this.Border_ReloadAnimation.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Bulk disable over the checked visible rows: with none checked it shows a notice;
        /// otherwise it lists their names in a confirmation modal and acts on OK.
        /// </summary>
        private void OffSelected_Button_Click(Object sender, RoutedEventArgs e)
        {
            if (this.Prop_GetChecked.Count > 0)
            {
                // The confirmation text is built from the names at click time; the OK handler
                // reads Flag_IsSelected again from DataGrid_Main.Items when it runs.
                var list_return = this.Prop_GetChecked.Select(m => m.ProgramName).ToList();
                var modal = new Pages_Modal_ExtendedModal()
                {
                    Prop_TitleText = "Вы уверены, что хотие отключить автозапуск этих программ?",
                    Prop_ContentText = String.Join(", ", list_return),
                    Prop_OkText = "Да",
                    Prop_CancelText = "Отменить",
                };
                modal.Ev_Cancel += (o, e) =>
                {
                    _mainWindow.Dialog_Close();
                };
                modal.Ev_Ok += (o, e) =>
                {
                    // The confirmation dialog closes before the Disable calls run, and the result
                    // modal opens after them.
                    _mainWindow.Dialog_Close();
                    // Disable is called for each selected visible item. ProgramState is set to
                    // false only where the change succeeded; the others are listed in the result.
                    List<string> list_failed = new List<string>();
                    // Only rows currently in DataGrid_Main.Items are processed, so checked rows
                    // hidden by a search filter are left as they are.
                    foreach (Model_Program_Autorun item in DataGrid_Main.Items)
                    {
                        if (item.Flag_IsSelected)
                        {
                            bool? res = Corr_Programms_Autorun.Disable(item.ProgramName);
                            if (res.GetValueOrDefault())
                                item.ProgramState = false;
                            else
                                list_failed.Add(item.ProgramName);
                        }

                    }
                    this.CheckBox_Main.Prop_ChechBoxState = EBoolState.False;
                    // Example: disabling A and B where B fails gives the error title with content
                    // B; when all succeed the content is empty.
                    var modal = new Pages_Modal_StandartModal()
                    {
                        Prop_Title = list_failed.Count == 0 ? "Автозапуск программ отключен" : "Возникла ошибка при изменении параметра",
                        Prop_Content = list_failed.Count == 0 ? "" : String.Join(", ", list_failed),
                        Prop_ButtonText = "Закрыть",
                    };
                    modal.Ev_Click += (o, e) =>
                    {
                        _mainWindow.Dialog_Close();
                    };
                    _mainWindow.ModalDialog_Open(modal);
                };
                _mainWindow.ModalDialog_Open(modal);

            }
            else
            {
                var modal = new Pages_Modal_StandartModal()
                {
                    Prop_Title = "Ничего не выбрано",
                    Prop_Content = "Выберите хотя бы один элемент",
                    Prop_ButtonText = "Закрыть",
                };
                modal.Ev_Click += (o, e) =>
                {
                    _mainWindow.Dialog_Close();
                };
                _mainWindow.ModalDialog_Open(modal);
            }
        }

        /// <summary>
        /// Mirror of OffSelected_Button_Click that calls Enable and sets ProgramState to true on
        /// success.
        /// </summary>
        private void OnSelected_Button_Click(Object sender, RoutedEventArgs e)
        {
            if (this.Prop_GetChecked.Count > 0)
            {
                var list_return = this.Prop_GetChecked.Select(m => m.ProgramName).ToList();
                var modal = new Pages_Modal_ExtendedModal()
                {
                    Prop_TitleText = "Вы уверены, что хотие включить автозапуск этих программ?",
                    Prop_ContentText = String.Join(", ", list_return),
                    Prop_OkText = "Да",
                    Prop_CancelText = "Отменить",
                };
                modal.Ev_Cancel += (o, e) =>
                {
                    _mainWindow.Dialog_Close();
                };
                modal.Ev_Ok += (o, e) =>
                {
                    _mainWindow.Dialog_Close();
                    // As in the bulk disable, the state is set to true only where Enable
                    // succeeded; the others are listed in the result.
                    List<string> list_failed = new List<string>();
                    foreach (Model_Program_Autorun item in DataGrid_Main.Items)
                    {
                        if (item.Flag_IsSelected)
                        {
                            bool? res = Corr_Programms_Autorun.Enable(item.ProgramName);
                            if (res.GetValueOrDefault())
                                item.ProgramState = true;
                            else
                                list_failed.Add(item.ProgramName);
                        }

                    }
                    this.CheckBox_Main.Prop_ChechBoxState = EBoolState.False;
                    var modal = new Pages_Modal_StandartModal()
                    {
                        Prop_Title = list_failed.Count == 0 ? "Автозапуск программ включен" : "Возникла ошибка при изменении параметра",
                        Prop_Content = list_failed.Count == 0 ? "" : String.Join(", ", list_failed),
                        Prop_ButtonText = "Закрыть",
                    };
                    modal.Ev_Click += (o, e) =>
                    {
                        _mainWindow.Dialog_Close();
                    };
                    _mainWindow.ModalDialog_Open(modal);
                };
                _mainWindow.ModalDialog_Open(modal);

            }
            else
            {
                var modal = new Pages_Modal_StandartModal()
                {
                    Prop_Title = "Ничего не выбрано",
                    Prop_Content = "Выберите хотя бы один элемент",
                    Prop_ButtonText = "Закрыть",
                };
                modal.Ev_Click += (o, e) =>
                {
                    _mainWindow.Dialog_Close();
                };
                _mainWindow.ModalDialog_Open(modal);
            }
        }

        /// <summary>
        /// Deletes the autorun entries of the checked rows through
        /// Corr_Programms_Autorun.DelFromAutoRun, passing name, path and the IsLocalMachine and
        /// IsRegistry flags, then reports deleted and failed names in one modal.
        /// </summary>
        private void DeleteSelected_Button_Click(Object sender, RoutedEventArgs e)
        {
            if (this.Prop_GetChecked.Count > 0)
            {
                // Both result lists are created per click and captured by the OK handler below.
                List<string> list_deleted = new List<string>();
                List<string> list_non_deleted = new List<string>();
                var list_return = this.Prop_GetChecked.Select(m => m.ProgramName).ToList();
                var modal = new Pages_Modal_ExtendedModal()
                {
                    Prop_TitleText = "Вы уверены, что хотие удалить автозапуск этих программ?",
                    Prop_ContentText = String.Join(", ", list_return),
                    Prop_OkText = "Да",
                    Prop_CancelText = "Отменить",
                };
                modal.Ev_Cancel += (o, e) =>
                {
                    _mainWindow.Dialog_Close();
                };
                modal.Ev_Ok += (o, e) =>
                {

                    // Off-screen rows to delete are collected here and removed after the loop,
                    // because removing from _list_Data while DataGrid_Main.Items is enumerated
                    // would change the collection under the foreach.
                    List<Model_Program_Autorun> list_offscreen = new List<Model_Program_Autorun>();
                    foreach (Model_Program_Autorun item in DataGrid_Main.Items)
                    {
                        // Rows that have a generated container are read from their cell control.
                        // Checked items that are virtualized off-screen are read from
                        // Flag_IsSelected and removed after the loop without animation.
                        DataGridRow row = (DataGridRow)DataGrid_Main.ItemContainerGenerator.ContainerFromItem(item);
                        if (row == null && item.Flag_IsSelected)
                        {
                            // For a row with no container, a successful delete queues the model
                            // for removal after the loop; a failure only records the name.
                            var res = Corr_Programms_Autorun.DelFromAutoRun(item.ProgramName, item.ProgrammPath, item.IsLocalMachine, item.IsRegistry);
                            if (res)
                            {
                                list_deleted.Add(item.ProgramName);
                                list_offscreen.Add(item);
                            }
                            else
                            {
                                list_non_deleted.Add(item.ProgramName);
                            }
                        }
                        // A realized row is judged by its cell check box's Prop_State, not by
                        // Flag_IsSelected, and each check box in the row whose state is true
                        // triggers its own DelFromAutoRun call.
                        if (row != null)
                        {
                            List<Component_Table_CheckBox> checkboxes = FindVisualChildren<Component_Table_CheckBox>(row);
                            foreach (var checkbox in checkboxes)
                            {
                                if (checkbox.Prop_State == true)
                                {
                                    var res = Corr_Programms_Autorun.DelFromAutoRun(item.ProgramName, item.ProgrammPath, item.IsLocalMachine, item.IsRegistry);
                                    if (res)
                                    {
                                        list_deleted.Add(item.ProgramName);
                                        var context = checkbox.DataContext;
                                        if (context is Model_Program_Autorun programToRemove)
                                        {

                                            // A visible deleted row collapses as in
                                            // Button_Delele_Selected_Click and is removed from
                                            // _list_Data only when its animation completes.
                                            DoubleAnimation animation = new DoubleAnimation()
                                            {
                                                From = row.ActualHeight,
                                                To = 0,
                                                Duration = TimeSpan.FromSeconds(0.5),
                                                EasingFunction = new QuadraticEase() { EasingMode=EasingMode.EaseOut}
                                            };
                                            // Completion runs after this handler has returned, so
                                            // each visible row removes its own model and rebinds
                                            // the grid once for that row.
                                            animation.Completed += (s, a) =>
                                            {
                                                _list_Data.Remove(programToRemove);

                                                DataGrid_Main.ItemsSource = null;
                                                DataGrid_Main.ItemsSource = _list_Data;
                                            };
                                            row.BeginAnimation(Grid.HeightProperty,animation);
                                        }
                                    }
                                    else
                                    {
                                        list_non_deleted.Add(item.ProgramName);
                                    }

                                }

                            }
                        }
                    }
                    // Off-screen rows are removed at once, without animation.
                    foreach (Model_Program_Autorun removed in list_offscreen)
                    {
                        _list_Data.Remove(removed);
                    }
                    // When no visible row is collapsing, no animation rebuilds the grid, so it is
                    // rebuilt here.
                    if (list_offscreen.Count > 0 && list_deleted.Count == list_offscreen.Count)
                    {
                        // Example: two off-screen deletions and no visible ones give 2 == 2 and a
                        // rebind here; one visible plus one off-screen give 2 against 1, and the
                        // visible row's animation does the rebind.
                        DataGrid_Main.ItemsSource = null;
                        DataGrid_Main.ItemsSource = _list_Data;
                    }
                    if (list_deleted != null && list_deleted.Count > 0)
                    {
                        // The header check box resets only when at least one entry was deleted.
                        this.CheckBox_Main.Prop_ChechBoxState = EBoolState.False;
                    }
                    string text = "";
                    if (list_deleted != null && list_deleted.Count > 0)
                    {
                        text = "Удаленные из автозапуска программы: ";
                        foreach (string item in list_deleted)
                        {
                            text += item + ",";
                        }
                        // Drops the trailing comma; for example deleted A and B give the label
                        // followed by A,B.
                        text = text.Substring(0, text.Length - 1);
                    }

                    // Failed names get their own section, placed after the deleted names when both
                    // exist.
                    if (list_non_deleted.Count > 0)
                    {
                        if (!String.IsNullOrEmpty(text))
                        {
                            // Separates the deleted and not-deleted sections with a newline and a
                            // carriage return.
                            text += "\n\r";
                        }
                        text += "Не удаленные из автозапуска программы: ";
                        foreach (string item in list_non_deleted)
                        {
                            text += item + ",";
                        }
                        text = text.Substring(0, text.Length - 1);
                    }

                    // The title is fixed; the content text shows which names were and were not
                    // deleted.
                    var modal = new Pages_Modal_StandartModal()
                    {
                        Prop_Title = "Автозапуск программ удален",
                        Prop_Content = text,
                        Prop_ButtonText = "Закрыть",
                    };
                    modal.Ev_Click += (o, e) =>
                    {
                        _mainWindow.Dialog_Close();
                    };
                    _mainWindow.ModalDialog_Open(modal);
                };
                _mainWindow.ModalDialog_Open(modal);
            }
            else
            {
                var modal = new Pages_Modal_StandartModal()
                {
                    Prop_Title = "Ничего не выбрано",
                    Prop_Content = "Выберите хотя бы один элемент",
                    Prop_ButtonText = "Закрыть",
                };
                modal.Ev_Click += (o, e) =>
                {
                    _mainWindow.Dialog_Close();
                };
                _mainWindow.ModalDialog_Open(modal);
            }
        }

        /// <summary>
        /// Scrolls the grid up by ten offset units; the grid template's first visual child is
        /// expected to be a Decorator wrapping the ScrollViewer, and with any other template
        /// nothing happens.
        /// </summary>
        private void Button_Up_Click(Object sender, RoutedEventArgs e)
        {
            if (this.DataGrid_Main.Items.Count > 0)
            {
                if (VisualTreeHelper.GetChild(this.DataGrid_Main, 0) is Decorator border)
                {
                    if (border.Child is ScrollViewer scrollViewer)
                    {
                        // UpdateLayout brings the offsets up to date before the relative move is
                        // computed.
                        scrollViewer.UpdateLayout();

                        scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - 10);
                    }
                }
            }
        }

        /// <summary>
        /// Same lookup as Button_Up_Click, moving ten units down.
        /// </summary>
        private void Button_Down_Click(Object sender, RoutedEventArgs e)
        {
            if (this.DataGrid_Main.Items.Count > 0)
            {
                if (VisualTreeHelper.GetChild(this.DataGrid_Main, 0) is Decorator border)
                {
                    if (border.Child is ScrollViewer scrollViewer)
                    {
                        scrollViewer.UpdateLayout();

                        scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset + 10);
                    }
                }
            }
        }

        /// <summary>
        /// Jumps to the top of the grid through the same ScrollViewer lookup.
        /// </summary>
        private void Button_LiftTop_Click(Object sender, RoutedEventArgs e)
        {
            if (this.DataGrid_Main.Items.Count > 0)
            {
                if (VisualTreeHelper.GetChild(this.DataGrid_Main, 0) is Decorator border)
                {
                    if (border.Child is ScrollViewer scrollViewer)
                    {
                        scrollViewer.UpdateLayout();

                        scrollViewer.ScrollToVerticalOffset(0);
                    }
                }
            }
        }

        /// <summary>
        /// Jumps to the bottom by scrolling to ScrollableHeight, the largest vertical offset.
        /// </summary>
        private void Button_LiftDown_Click(Object sender, RoutedEventArgs e)
        {
            if (this.DataGrid_Main.Items.Count > 0)
            {
                if (VisualTreeHelper.GetChild(this.DataGrid_Main, 0) is Decorator border)
                {
                    if (border.Child is ScrollViewer scrollViewer)
                    {
                        scrollViewer.UpdateLayout();

                        scrollViewer.ScrollToVerticalOffset(scrollViewer.ScrollableHeight);
                    }
                }
            }
        }

        /// <summary>
        /// Filters by ProgramName with a case-insensitive, culture-aware substring match; blank
        /// text or the literal Поиск counts as no filter.
        /// </summary>
        private void Comp_Search_Ev_TextChanged(Object sender, RoutedEventArgs e)
        {
            if (!String.IsNullOrWhiteSpace(Comp_Search.Prop_text) && Comp_Search.Prop_text != "Поиск")
            {
                // The shared timer is stopped while a filter is shown and started again when the
                // filter is removed, whatever the pause button's state.
                MainWindow.Data_Timer_Programms_Autorun.Stop();
                // ItemsSource becomes a deferred LINQ sequence over _list_Data, so
                // DataGrid_Main.Items and every action reading it cover only matching rows.
                DataGrid_Main.ItemsSource = _list_Data.Where(x => x.ProgramName.Contains(Comp_Search.Prop_text, StringComparison.CurrentCultureIgnoreCase));
            }
            else
            {
                MainWindow.Data_Timer_Programms_Autorun.Start();
                // Clearing the filter rebinds the full _list_Data.
                DataGrid_Main.ItemsSource = _list_Data;
            };
        }
    }
}
