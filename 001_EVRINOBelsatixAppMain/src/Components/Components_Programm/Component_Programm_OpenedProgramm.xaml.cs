/*
 * Shows running programs in a data grid and lets the user tick rows, sort by name or path, filter
 * by name and end processes through confirmation dialogs. New data comes in through the
 * Prop_List_Programms setter. It rebuilds the row models, carries each row's tick and highlight
 * over by ID from the previous models, keeps an unsorted snapshot and then sorts with the current
 * sort mode. The header check box and the row check boxes are kept in step through the
 * Flag_IsSelected values of the rows now shown. Ending a process shrinks the row's height to zero
 * and only then removes the model and rebinds the grid, while pausing, refreshing and filtering
 * start or stop the process timer held on MainWindow.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using EVRINO.Belsatix.App.Main.Components._Components_Common;
using EVRINO.Belsatix.App.Main.Components.Components_Table;
using EVRINO.Belsatix.App.Main.Models;
using EVRINO.Belsatix.App.Main.Pages.Modals;
using EVRINO.Belsatix.Common.Helpers;
using EVRINO.BelsaTix.Infos.OsParams.Definitions;
using MessageBox = System.Windows.MessageBox;

namespace EVRINO.Belsatix.App.Main.Components.Components_Programm
{
    public partial class Component_Programm_OpenedProgramm : UserControl
    {
        /// <summary>
        /// Rows bound to the grid, in the current sort order. The setter and the sort handler
        /// replace this collection, and the removal callbacks shrink it.
        /// </summary>
        private ObservableCollection<Model_Program_TaskManager> _list_Data;
        /// <summary>
        /// Rows in the order they arrived in the last non-empty update. SortList uses it under
        /// _NotSet to put the rows back in arrival order. It is null until the first such update.
        /// </summary>
        private ObservableCollection<Model_Program_TaskManager> _list_Data_NotSorted;
        /// <summary>
        /// Snapshot of the rows from before the latest update, holding the same model objects, so
        /// that which rows were ticked or highlighted can be looked up by ID.
        /// </summary>
        private ObservableCollection<Model_Program_TaskManager> _list_Data_prevous;
        /// <summary>
        /// Reused buffer behind Prop_GetChecked.
        /// </summary>
        private List<Model_Program_TaskManager> _list_Checked;
        #region helpers

        public Component_Programm_OpenedProgramm()
        {
            this.InitializeComponent();
            _list_Checked = new List<Model_Program_TaskManager>();
            _list_Data = new ObservableCollection<Model_Program_TaskManager>();
        }

        public DoubleAnimation Animation_OpacityIn;
        public DoubleAnimation Animation_OpacityOut;

        /// <summary>
        /// Finds the window that hosts this control and falls back to the first open MainWindow
        /// when the control isn't attached to one. It gives null if there is none, so the dialog
        /// calls below need a MainWindow to be open.
        /// </summary>
        private MainWindow _mainWindow
        {
            get
            {
                if (Window.GetWindow(this) is MainWindow mainWindow)
                    return mainWindow;

                return Application.Current.Windows
                    .OfType<MainWindow>()
                    .FirstOrDefault();
            }
        }

        /// <summary>
        /// Returns the grid's current items whose Flag_IsSelected is true. Each read clears and
        /// refills the same list instance, so a list taken from an earlier read changes on the next
        /// read. While a search filter is on, only the filtered rows are counted.
        /// </summary>
        public List<Model_Program_TaskManager> Prop_GetChecked { 
            get
            {
                _list_Checked.Clear();
                foreach (Model_Program_TaskManager item in DataGrid_Main.Items)
                {
                    if(item.Flag_IsSelected == true)
                    {
                        _list_Checked.Add(item);
                    }
                }
                return _list_Checked;

            } 
        }

        #endregion

        /// <summary>
        /// Установка цвета в случае установки строки как выделенной
        /// </summary>
        private int SelectedID { get; set; }

        /// <summary>
        /// Способ сортировки
        /// </summary>
        private ESortColumn _esort { get; set; }
        /// <summary>
        /// Only the member names matter, since SortList switches on them. Sort_Click only sets
        /// _NotSet and the Name and Path pairs.
        /// </summary>
        public enum ESortColumn
        {
            _NotSet = 0,
            ID = 3,
            ID_Desc = 4,
            Name = 7,
            Name_Desc = 8,
            State = 11,
            State_Desc = 12,
            Path = 15,
            Path_Desc = 16,
        }
        /// <summary>
        /// Takes a new process list and rebuilds the rows from it. Null or empty input leaves the
        /// rows as they are, although the previous-rows snapshot is still retaken.
        /// </summary>
        public List<CProgramm_Process> Prop_List_Programms
        {
            set
            {
                // The snapshot holds the current model objects themselves, so their
                // Flag_IsSelected and RowColor can still be read after _list_Data is cleared
                // below.
                ObservableCollection<Model_Program_TaskManager> copy = new ObservableCollection<Model_Program_TaskManager>();

                foreach (var item in _list_Data)
                {
                    Model_Program_TaskManager deepCopy = item;
                    copy.Add(deepCopy);
                }


                _list_Data_prevous = copy;
                if (value != null)
                {
                    // Clearing happens only after the non-empty check, so an empty update keeps
                    // the old rows on screen.
                    if (value.Count > 0)
                    {
                        _list_Data.Clear();
                        foreach (var elem in value)
                        {
                            if (elem != null)
                            {
                                bool SelectedCheckbox = false;

                                SolidColorBrush SelectedBrush = new SolidColorBrush();

                                // A new row starts ticked when any earlier row with the same ID
                                // was ticked. For example, if the row with ID 5 was ticked and ID
                                // 5 comes back, its new model starts ticked. Null entries are
                                // skipped.
                                if (_list_Data_prevous.Count > 0)
                                {
                                    var SelectedItem = _list_Data_prevous.Where(x => x.ID == elem.ID && x.Flag_IsSelected == true).FirstOrDefault();
                                    if (SelectedItem != null)
                                    {
                                        SelectedCheckbox = true;
                                    }

                                    // Keeps the highlight set by DataGrid_Main_SelectionChanged by
                                    // comparing RowColor with the BrandGreen05_Brush resource by
                                    // reference. A row that doesn't match keeps a new, empty
                                    // SolidColorBrush.
                                    var SelectedBrushtem = _list_Data_prevous.Where(x => x.ID == elem.ID && (x.RowColor) == (SolidColorBrush)this.FindResource("BrandGreen05_Brush")).FirstOrDefault();
                                    if (SelectedBrushtem != null)
                                    {
                                        SelectedBrush = (SolidColorBrush)this.FindResource("BrandGreen05_Brush");
                                    }
                                }

                                // Every row is built as Active, with its name and path taken from
                                // the process entry.
                                var og = new Model_Program_TaskManager
                                {
                                    ID = elem.ID,
                                    ProgramName = elem.Name,
                                    ProgramPath = elem.FileName,
                                    ProgramState = Models.Models_Enums.EState.Active,
                                    Flag_IsSelected = SelectedCheckbox,
                                    RowColor = SelectedBrush
                                };
                                _list_Data.Add(og);
                            }
                        }


                        // The arrival-order snapshot is taken before sorting, so choosing _NotSet
                        // later restores this order.
                        ObservableCollection<Model_Program_TaskManager> copySorted = new ObservableCollection<Model_Program_TaskManager>();
                        foreach (var item in _list_Data)
                        {
                            Model_Program_TaskManager deepCopy = item;
                            copySorted.Add(deepCopy);
                        }


                        _list_Data_NotSorted = copySorted;

                        // SortList returns a new collection, so the grid is rebound to it.
                        _list_Data = SortList(_list_Data);
                        DataGrid_Main.ItemsSource = _list_Data;
                    }
                }
            }
        }

        public double Prop_Height { set { DataGrid_Main.Height = value; } }

        /// <summary>
        /// Hooks the check box of a row made by the grid's template. Loaded comes again when a row
        /// is re-attached, so the handler is removed before it is added.
        /// </summary>
        private void Row_CheckBox_Loaded(object sender, RoutedEventArgs e)
        {
            // The row template is expected to put the check box as the first child of the Grid
            // that raises Loaded.
            var checkBox = (Component_Table_CheckBox)((Grid)sender).Children[0];
            checkBox.Ev_Click -= CheckBox_Row_Click;
            checkBox.Ev_Click += CheckBox_Row_Click;
        }

        /// <summary>
        /// Выбор строки
        /// </summary>
        private void CheckBox_Row_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Component_Table_CheckBox checkBox)
            {
                // The row check box is matched to its model by comparing Prop_IdName with ID, and
                // the first match is toggled.
                Model_Program_TaskManager? task = _list_Data.FirstOrDefault(p => checkBox.Prop_IdName == p.ID);
                if (task != null)
                {
                    task.Flag_IsSelected = !task.Flag_IsSelected;
                }
            }

            // Ticks are recounted over the items the grid shows now, which is the filtered set
            // while a search is active.
            int SelectedRows = 0;
            foreach (Model_Program_TaskManager item in DataGrid_Main.Items)
            {
                if (item.Flag_IsSelected)
                {
                    SelectedRows++;
                }
            }

            // The header state follows the count. With 3 shown rows, 0 ticked gives False, 3 gives
            // True, and 1 or 2 give Indeterminate. With no rows shown the count is 0, so the
            // header becomes False.
            if(SelectedRows == 0)
            {
                CheckBox_Main.Prop_ChechBoxState = Models.Models_Enums.EBoolState.False;
            }
            else if(SelectedRows == DataGrid_Main.Items.Count)
            {
                CheckBox_Main.Prop_ChechBoxState = Models.Models_Enums.EBoolState.True;
            }
            else
            {
                CheckBox_Main.Prop_ChechBoxState = Models.Models_Enums.EBoolState.Indeterminate;
            }
        }

        /// <summary>
        /// Выбор строки - главный
        /// </summary>
        private void CheckBox_Main_Click(object sender, RoutedEventArgs e)
        {
            // Any header state other than False, including Indeterminate, ticks every shown row,
            // and False unticks them. Only the shown rows change, so rows hidden by a search
            // filter keep their ticks.
            if(CheckBox_Main.Prop_ChechBoxState == Models.Models_Enums.EBoolState.False)
            {
                foreach (Model_Program_TaskManager item in DataGrid_Main.Items)
                {
                    item.Flag_IsSelected = false;
                }
            }
            else
            {
                foreach (Model_Program_TaskManager item in DataGrid_Main.Items)
                {
                    item.Flag_IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Поиск всех элементов типа в родителе
        /// </summary>
        private List<T> FindVisualChildren<T>(DependencyObject parent) where T : DependencyObject
        { 
        // Walks the visual tree under parent depth-first. Each matching child is added before the
        // matches inside it, and matches nested inside a match are collected too.
        var visuals = new List<T>();

        for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
        {
            DependencyObject child = VisualTreeHelper.GetChild(parent, i);
            if (child != null)
            {
                if (child is T target)
                    visuals.Add(target);

                // Рекурсивно идём вниз по дереву
                visuals.AddRange(FindVisualChildren<T>(child));
            }
        }
        return visuals;
        }

        /// <summary>
        /// Получить строку DataGrid по экземпляру Model_Program_TaskManager
        /// </summary>
        private static DataGridRow? GetRow(DataGrid dataGrid, Model_Program_TaskManager program)
        {
            // Only rows the grid has generated can be found. ContainerFromIndex gives null for
            // rows that have no container, such as rows scrolled out under virtualization, and
            // then the result is null.
            for (int i = 0; i < dataGrid.Items.Count; i++)
            {
                var row = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(i);
                if (row != null && row.DataContext == program)
                {
                    return row;
                }
            }
            return null;
        }

        /// <summary>
        /// Удаление выбранных строк
        /// </summary>
        public void Button_Delele_Selected_Click()
        {
            // Removes the rows whose Component_Common_Checkbox inside the generated row is in the
            // True state. Rows without a generated container are passed over, and the header check
            // box is reset before the scan.
            CheckBox_Main.Prop_ChechBoxState = Models.Models_Enums.EBoolState.False;
            foreach (Model_Program_TaskManager _el_model in DataGrid_Main.Items)
            {
                var row_Main = (DataGridRow)DataGrid_Main.ItemContainerGenerator.ContainerFromItem(_el_model);

                if (row_Main != null)
                {
                    List<Component_Common_Checkbox> lsit_ch_check = FindVisualChildren<Component_Common_Checkbox>(row_Main);

                    foreach (var item in lsit_ch_check)
                    {
                        if(item.Prop_ChechBoxState == Models.Models_Enums.EBoolState.True)
                        {
                            var _el = item.DataContext;
                            if(_el is Model_Program_TaskManager programToRemove)
                            {
                                // The row height shrinks to zero over half a second. The model is
                                // removed only when the animation completes, which is after this
                                // loop has ended, so DataGrid_Main.Items isn't changed while it is
                                // being enumerated.
                                DoubleAnimation animation = new DoubleAnimation
                                {
                                    From = row_Main.ActualHeight,
                                    To = 0,
                                    Duration = TimeSpan.FromSeconds(0.5),
                                    EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseOut }
                                };
                                animation.Completed += (s, a) =>
                                {
                                    _list_Data.Remove(programToRemove);
                                    // Setting ItemsSource to null and back makes the grid rebuild
                                    // its rows from the updated list.
                                    DataGrid_Main.ItemsSource = null;
                                    DataGrid_Main.ItemsSource = _list_Data;
                                };
                                row_Main.BeginAnimation(HeightProperty, animation);
                            }
                        }
                    }
                }
            }
        }

        #region Сортировка

        /// <summary>
        /// Установить сортировку заголовков на "По умолчанию"
        /// </summary>
        private void SetDefaultSort()
        {
            Table_Header_ProgramName.Prop_Sort = Models.Models_Enums.ESort.Default;
            Table_Header_Path.Prop_Sort = Models.Models_Enums.ESort.Default;
        }

        /// <summary>
        /// Сработка нажатия по заголовку = сортировка
        /// </summary>
        private void Sort_Click(object sender, RoutedEventArgs e)
        {
            // The clicked header's Prop_Sort is read as its new state. AtoZ and ZtoA pick the
            // ascending or descending mode for that column, and anything else goes back to
            // _NotSet. Both headers are reset first so that only the clicked one shows a
            // direction.
            if (sender is Component_Table_SortHeader button)
            {
                switch (button.Name)
                {
                    case var s when s == this.Table_Header_ProgramName.Name:
                        if (Table_Header_ProgramName.Prop_Sort == Models.Models_Enums.ESort.AtoZ)
                        {
                            SetDefaultSort();
                            _esort = ESortColumn.Name;
                            // Set again because SetDefaultSort has just reset this same header.
                            button.Prop_Sort = Models.Models_Enums.ESort.AtoZ;
                        }
                        else if (Table_Header_ProgramName.Prop_Sort == Models.Models_Enums.ESort.ZtoA)
                        {
                            SetDefaultSort();
                            _esort = ESortColumn.Name_Desc;
                            button.Prop_Sort = Models.Models_Enums.ESort.ZtoA;
                        }
                        else
                        {
                            SetDefaultSort();
                            _esort = ESortColumn._NotSet;
                        }
                        break;
                    case var s when s == this.Table_Header_Path.Name:
                        if (Table_Header_Path.Prop_Sort == Models.Models_Enums.ESort.AtoZ)
                        {
                            SetDefaultSort();
                            _esort = ESortColumn.Path;
                            button.Prop_Sort = Models.Models_Enums.ESort.AtoZ;
                        }
                        else if (Table_Header_Path.Prop_Sort == Models.Models_Enums.ESort.ZtoA)
                        {
                            SetDefaultSort();
                            _esort = ESortColumn.Path_Desc;
                            button.Prop_Sort = Models.Models_Enums.ESort.ZtoA;
                        }
                        else
                        {
                            SetDefaultSort();
                            _esort = ESortColumn._NotSet;
                        }
                        break;
                    // A header whose name matches neither column shows an error box and leaves
                    // _esort unchanged.
                    default:
                        MessageBox.Show("Ошибка");
                        break;
                }
                e.Handled = true;
            }
            // Runs for any sender, so the rows are re-sorted with whatever _esort holds even when
            // the sender isn't a header.
            _list_Data = SortList(_list_Data);
            DataGrid_Main.ItemsSource = _list_Data;
        }

        /// <summary>
        /// Сортировка коллекции
        /// </summary>
        private ObservableCollection<Model_Program_TaskManager> SortList(ObservableCollection<Model_Program_TaskManager> SourceList)
        {
            // Returns a new collection in every case and doesn't reorder the source list. OrderBy
            // and OrderByDescending are stable, so rows with equal keys keep their source order;
            // two rows with the same name keep their relative order under Name.
            IEnumerable<Model_Program_TaskManager> Sorted = SourceList;
            ObservableCollection<Model_Program_TaskManager> Return;
            switch (_esort)
            {
                // _NotSet returns the rows of the source list in the order of the unsorted
                // snapshot, or the source list itself before the first update.
                case ESortColumn._NotSet: //по умолчанию
                    ObservableCollection<Model_Program_TaskManager> _local_list_2 = new ObservableCollection<Model_Program_TaskManager>();

                    foreach (var add in _list_Data_NotSorted ?? SourceList)
                    {
                        Model_Program_TaskManager add_local = add;
                        if (SourceList.Contains(add_local))
                            _local_list_2.Add(add_local);
                    }
                    Return = _local_list_2;
                    return Return;
                case ESortColumn.ID:
                    Sorted = Sorted.OrderBy(x => x.ID);
                    break;
                case ESortColumn.ID_Desc:
                    Sorted = Sorted.OrderByDescending(x => x.ID);
                    break;
                case ESortColumn.Name:
                    Sorted = Sorted.OrderBy(x => x.ProgramName);
                    break;
                case ESortColumn.Name_Desc:
                    Sorted = Sorted.OrderByDescending(x => x.ProgramName);
                    break;
                case ESortColumn.State:
                    Sorted = Sorted.OrderBy(x => x.ProgramState);
                    break;
                case ESortColumn.State_Desc:
                    Sorted = Sorted.OrderByDescending(x => x.ProgramState);
                    break;
                case ESortColumn.Path:
                    Sorted = Sorted.OrderBy(x => x.ProgramPath);
                    break;
                case ESortColumn.Path_Desc:
                    Sorted = Sorted.OrderByDescending(x => x.ProgramPath);
                    break;
            }
            ObservableCollection<Model_Program_TaskManager> _local_list = new ObservableCollection<Model_Program_TaskManager>();

            // The sorted query runs here, once, as the rows are copied.
            foreach (var add in Sorted)
            {
                Model_Program_TaskManager add_local = add;
                _local_list.Add(add_local);
            }
            Return = _local_list;

            return Return;
        }

        #endregion

        #region Визуалка
        /// <summary>
        /// Resets every row's colour to a new, empty brush and then gives the grid's current item
        /// BrandGreen05_Brush. The update setter later looks for that brush to keep the highlight.
        /// </summary>
        private void DataGrid_Main_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is DataGrid dataGrid)
            {
                foreach (var item in _list_Data.ToList())
                {
                    item.RowColor = new SolidColorBrush();
                }

                if (dataGrid.CurrentItem is Model_Program_TaskManager model)
                {
                    model.RowColor = (SolidColorBrush)this.FindResource("BrandGreen05_Brush");
                }
                
            }
        }
        /// <summary>
        /// Установка задника строки для чётных/нечётных строк
        /// </summary>
        private void SetSelected()
        {
            // Paints rows by their position among the shown items. Positions 0, 2 and 4 get
            // BackgroundMain_Brush, and 1, 3 and 5 get BackgroundMain_Light_Brush. A row whose ID
            // equals SelectedID gets BrandGreen_Brush instead, and if no row matched, SelectedID
            // is set back to 0.
            bool _NotSelectedFlag = true;

            // With no rows it returns before the reset, so SelectedID keeps its value.
            if (DataGrid_Main.Items.Count == 0) return;

            int _counter_check = 0;
            foreach (Model_Program_TaskManager _el_model in DataGrid_Main.Items)
            {
                if (_counter_check % 2 == 0)
                {
                    _el_model.RowColor = (SolidColorBrush)this.FindResource("BackgroundMain_Brush");
                }
                else
                {
                    _el_model.RowColor = (SolidColorBrush)this.FindResource("BackgroundMain_Light_Brush");
                }
                if (_el_model.ID == SelectedID)
                {
                    _el_model.RowColor = (SolidColorBrush)this.FindResource("BrandGreen_Brush");
                    _NotSelectedFlag = false;
                }
                _counter_check++;
            }
            if (_NotSelectedFlag)
            {
                //Reset selected
                SelectedID = 0;
            }
        }
        #endregion

        #region Дейтсвия

        /// <summary>
        /// Hooks the close button of a row made by the grid's template. Loaded comes again when a
        /// row is re-attached, so the handler is removed before it is added.
        /// </summary>
        private void Row_CloseButton_Loaded(object sender, RoutedEventArgs e)
        {
            // The row template is expected to put the button as the first child of the Grid.
            var button = (Component_Common_ButtonM)((Grid)sender).Children[0];
            button.Ev_Button_Click -= Row_Button_Click;
            button.Ev_Button_Click += Row_Button_Click;
        }

        /// <summary>
        /// Удаление элемента
        /// </summary>
        private void Row_Button_Click(object sender, RoutedEventArgs e)
        {
            // Asks for confirmation, and on Ok ends processes by the row's program name through
            // H_Processes.KillProcessesByName, which reports success as a bool. Cancel only closes
            // the dialog.
            if (sender is Component_Common_ButtonM button)
            {
                var _el = button.DataContext;
                if (_el is Model_Program_TaskManager programToRemove)
                {
                    Pages_Modal_ExtendedModal Modal = new Pages_Modal_ExtendedModal
                    {
                        Prop_TitleText = "Вы уверены, что хотие завершить работу этой программы?",
                        Prop_ContentText = programToRemove.ProgramName,
                        Prop_OkText = "Да",
                        Prop_CancelText = "Отменить"
                    };
                    Modal.Ev_Cancel += (d, b) =>
                    {
                        _mainWindow.Dialog_Close();
                    };
                    Modal.Ev_Ok += (d, b) =>
                    {
                        bool _Completed = H_Processes.KillProcessesByName(programToRemove.ProgramName);
                        if (_Completed)
                        {
                            // On success the confirmation dialog is closed first. The row
                            // animation and the result dialog follow only when GetRow finds the
                            // row's container. Without it the model stays in the list, since
                            // removal happens only in the animation callback.
                            _mainWindow.Dialog_Close();
                            var row = GetRow(DataGrid_Main, programToRemove);
                            if (row != null)
                            {
                                DoubleAnimation animation = new DoubleAnimation
                                {
                                    From = row.ActualHeight,
                                    To = 0,
                                    Duration = TimeSpan.FromSeconds(0.5),
                                    EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseOut }
                                };
                                animation.Completed += (s, a) =>
                                {
                                    _list_Data.Remove(programToRemove);
                                    DataGrid_Main.ItemsSource = null;
                                    DataGrid_Main.ItemsSource = _list_Data;
                                };
                                row.BeginAnimation(HeightProperty, animation);
                                // The header check box is reset while the row is still animating.
                                CheckBox_Main.Prop_ChechBoxState = Models.Models_Enums.EBoolState.False;

                                Pages_Modal_StandartModal Info = new Pages_Modal_StandartModal
                                {
                                    Prop_Title = "Завершена программа",
                                    Prop_Content = programToRemove.ProgramName,
                                    Prop_ButtonText = "Закрыть"
                                };
                                Info.Ev_Click += (d, b) =>
                                {
                                    _mainWindow.Dialog_Close();
                                };
                                _mainWindow.ModalDialog_Open(Info);
                            }
                        }
                        else
                        {
                            Pages_Modal_StandartModal Info = new Pages_Modal_StandartModal
                            {
                                Prop_Title = "Возникла ошибка при завершении работы программы",
                                Prop_Content = "Система блокировала завершение работы данной программы.",
                                Prop_ButtonText = "Закрыть"
                            };
                            Info.Ev_Click += (d, b) =>
                            {
                                _mainWindow.Dialog_Close();
                            };
                            _mainWindow.ModalDialog_Open(Info);
                        }
                    };
                    _mainWindow.ModalDialog_Open(Modal);
                }
            }
        }

        /// <summary>
        /// When Prop_Enabled is true the shared process timer on MainWindow is stopped; otherwise
        /// it is started again.
        /// </summary>
        private void Button_Pause_Click(object sender, RoutedEventArgs e)
        {
            if (Button_Pause.Prop_Enabled)
            {
                //пауза
                MainWindow.Data_Timer_Programms_Processes_User.Stop();
            }
            else
            {
                //вкл обратно
                MainWindow.Data_Timer_Programms_Processes_User.Start();
            }
        }

        /// <summary>
        /// Fades the reload overlay in and asks the timer for one run through Start_Once. After a
        /// fixed 1000 ms it fades the overlay out, then hides it 300 ms later. The waits are fixed
        /// delays and aren't tied to when the run finishes.
        /// </summary>
        private async void Button_Refresh_Click(object sender, RoutedEventArgs e)
        {
            Border_ReloadAnimation.Visibility = Visibility.Visible;
            Border_ReloadAnimation.BeginAnimation(OpacityProperty, Animation_OpacityIn);

            MainWindow.Data_Timer_Programms_Processes_User.Start_Once();

            await Task.Delay(1000);

            Border_ReloadAnimation.BeginAnimation(OpacityProperty, Animation_OpacityOut);

            await Task.Delay(300);

            Border_ReloadAnimation.Visibility = Visibility.Hidden;
        }
        #endregion

        /// <summary>
        /// Закрыть выделенные нажажии кнопки
        /// </summary>
        private void CloseSelected_Button_Click(object sender, RoutedEventArgs e)
        {
            // Prop_GetChecked rebuilds its list on each read. It is read twice here, and both
            // reads give the ticked rows among those shown.
            if(Prop_GetChecked.Count > 0)
            {
                // The confirmation text lists the ticked names joined with ", ", so for rows A and
                // B it reads "A, B".
                List<string> list_names = Prop_GetChecked.Select(i => i.ProgramName).ToList();
                Pages_Modal_ExtendedModal Modal = new Pages_Modal_ExtendedModal
                {
                    Prop_TitleText = "Вы уверены, что хотие завершить работу этих программ?",
                    Prop_ContentText = String.Join(", ", list_names),
                    Prop_OkText = "Да",
                    Prop_CancelText = "Отменить"
                };
                Modal.Ev_Cancel += (d, b) =>
                {
                    _mainWindow.Dialog_Close();
                };
                Modal.Ev_Ok += (d, b) =>
                {
                    _mainWindow.Dialog_Close();

                    // The rows to end are taken again, this time from the Prop_State of the row
                    // check boxes in generated rows rather than from Prop_GetChecked, so only rows
                    // with a container are ended. A kill that returns false leaves that row in
                    // place without a message.
                    foreach (Model_Program_TaskManager _el_model in DataGrid_Main.Items)
                    {
                        var row_Main = (DataGridRow)DataGrid_Main.ItemContainerGenerator.ContainerFromItem(_el_model);

                        if (row_Main != null)
                        {
                            List<Component_Table_CheckBox> lsit_ch_check = FindVisualChildren<Component_Table_CheckBox>(row_Main);

                            foreach (var item in lsit_ch_check)
                            {
                                if (item.Prop_State == true)
                                {
                                    bool _Completed = H_Processes.KillProcessesByName(_el_model.ProgramName);
                                    if (_Completed)
                                    {
                                        CheckBox_Main.Prop_ChechBoxState = Models.Models_Enums.EBoolState.False;

                                        //Удаление
                                        var _el = item.DataContext;
                                        if (_el is Model_Program_TaskManager programToRemove)
                                        {
                                            DoubleAnimation animation = new DoubleAnimation
                                            {
                                                From = row_Main.ActualHeight,
                                                To = 0,
                                                Duration = TimeSpan.FromSeconds(0.5),
                                                EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseOut }
                                            };
                                            animation.Completed += (s, a) =>
                                            {
                                                _list_Data.Remove(programToRemove);
                                                DataGrid_Main.ItemsSource = null;
                                                DataGrid_Main.ItemsSource = _list_Data;
                                            };
                                            row_Main.BeginAnimation(HeightProperty, animation);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // This result dialog opens after the loop whatever each kill returned, and
                    // before the row animations finish.
                    Pages_Modal_StandartModal Info = new Pages_Modal_StandartModal
                    {
                        Prop_Title = "Работа программ завершена",
                        Prop_Content = "",
                        Prop_ButtonText = "Закрыть"
                    };
                    Info.Ev_Click += (d, b) =>
                    {
                        _mainWindow.Dialog_Close();
                    };
                    _mainWindow.ModalDialog_Open(Info);
                };
                _mainWindow.ModalDialog_Open(Modal);
            }
            else
            {
                // With nothing ticked, only this info dialog is shown.
                Pages_Modal_StandartModal Info = new Pages_Modal_StandartModal
                {
                    Prop_Title = "Ничего не выбрано",
                    Prop_Content = "Выберите хотя бы один элемент",
                    Prop_ButtonText = "Закрыть"
                };
                Info.Ev_Click += (d, b) =>
                {
                    _mainWindow.Dialog_Close();
                };
                _mainWindow.ModalDialog_Open(Info);
            }
        }

        /// <summary>
        /// Reaches the grid's ScrollViewer as the Child of its first visual child, which is cast to
        /// Decorator. If either cast gives null, nothing happens. UpdateLayout brings the offsets
        /// up to date before they are read.
        /// </summary>
        private void Button_Up_Click(object sender, RoutedEventArgs e)
        {
            if (DataGrid_Main.Items.Count > 0)
            {
                // Находим внутренний ScrollViewer
                var border = VisualTreeHelper.GetChild(DataGrid_Main, 0) as Decorator;
                if (border != null)
                {
                    var scroll_Main = border.Child as ScrollViewer;
                    if (scroll_Main != null)
                    {
                        scroll_Main.UpdateLayout();
                        // Прокручиваем вверх
                        scroll_Main.ScrollToVerticalOffset(scroll_Main.VerticalOffset - 10);
                    }
                }
            }
        }
        /// <summary>
        /// Uses the same lookup as Button_Up_Click and moves the vertical offset 10 units down.
        /// </summary>
        private void Button_Down_Click(object sender, RoutedEventArgs e)
        {
            if (DataGrid_Main.Items.Count > 0)
            {
                // Находим внутренний ScrollViewer
                var border = VisualTreeHelper.GetChild(DataGrid_Main, 0) as Decorator;
                if (border != null)
                {
                    var scroll_Main = border.Child as ScrollViewer;
                    if (scroll_Main != null)
                    {
                        scroll_Main.UpdateLayout();
                        // Прокручиваем вниз
                        scroll_Main.ScrollToVerticalOffset(scroll_Main.VerticalOffset + 10);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same lookup, where offset 0 is the top of the list.
        /// </summary>
        private void Button_LiftTop_Click(object sender, RoutedEventArgs e)
        {
            if (DataGrid_Main.Items.Count > 0)
            {
                // Находим внутренний ScrollViewer
                var border = VisualTreeHelper.GetChild(DataGrid_Main, 0) as Decorator;
                if (border != null)
                {
                    var scroll_Main = border.Child as ScrollViewer;
                    if (scroll_Main != null)
                    {
                        scroll_Main.UpdateLayout();
                        // Прокручиваем в начало
                        scroll_Main.ScrollToVerticalOffset(0);
                    }
                }
            }
        }

        /// <summary>
        /// ScrollableHeight is the largest vertical offset, so this scrolls to the last rows.
        /// </summary>
        private void Button_LiftDown_Click(object sender, RoutedEventArgs e)
        {
            if (DataGrid_Main.Items.Count > 0)
            {
                // Находим внутренний ScrollViewer
                var border = VisualTreeHelper.GetChild(DataGrid_Main, 0) as Decorator;
                if (border != null)
                {
                    var scroll_Main = border.Child as ScrollViewer;
                    if (scroll_Main != null)
                    {
                        scroll_Main.UpdateLayout();
                        // Прокручиваем вниз
                        scroll_Main.ScrollToVerticalOffset(scroll_Main.ScrollableHeight);
                    }
                }
            }
        }

        /// <summary>
        /// A non-blank search text other than the literal "Поиск" filters the shown rows to names
        /// that contain it, ignoring case under the current culture, and stops the shared timer
        /// while the filter is on. A blank text or "Поиск" restores the full list and restarts the
        /// timer.
        /// </summary>
        private void Comp_Search_Ev_TextChanged(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(Comp_Search.Prop_text) &&
                Comp_Search.Prop_text != "Поиск")
            {
                MainWindow.Data_Timer_Programms_Processes_User.Stop();
                // ItemsSource gets a lazy query over _list_Data rather than a new collection, so
                // the grid runs it. The row check box and header handlers then work on these
                // filtered items.
                DataGrid_Main.ItemsSource = _list_Data
                    .Where(x => x.ProgramName.Contains(Comp_Search.Prop_text, StringComparison.CurrentCultureIgnoreCase));
            }
            else
            {
                MainWindow.Data_Timer_Programms_Processes_User.Start();
                DataGrid_Main.ItemsSource = _list_Data;
            }
        }
    }
}
