/*
 * Hosts a WPF table of running processes with per-row and bulk close actions, sorting, row
 * highlight and a name search. Each refresh passes a list of process records to
 * Prop_List_Programms, which rebuilds the row models, carries each row's checked flag and green
 * highlight over from the previous snapshot by ID, and reorders the rows by the current header
 * sort. Row and header check boxes edit the models' Flag_IsSelected. Close actions confirm through
 * modals on the MainWindow, call H_Processes, then shrink the row and drop it from _list_Data.
 * Pause, refresh and search start or stop the shared static refresh timer on MainWindow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using EVRINO.Belsatix.App.Main.Components.Components_Table;
using EVRINO.Belsatix.App.Main.Models;
using EVRINO.Belsatix.App.Main.Models.Models_Enums;
using EVRINO.BelsaTix.Infos.OsParams.Definitions;
using EVRINO.Belsatix.Common.Helpers;
using System.Collections.ObjectModel;
using EVRINO.Belsatix.App.Main.Components._Components_Common;
using EVRINO.Belsatix.App.Main.Pages.Modals;

namespace EVRINO.Belsatix.App.Main.Components.Components_Programm
{
    public partial class Component_Programm_TaskManager : UserControl
    {
        /// <summary>
        /// Sort keys set by the header clicks and read by SortList; _NotSet keeps the order of the
        /// last refresh and is the default value of _esort.
        /// </summary>
        public enum ESortColumn
        {
            _NotSet = 0,
            ID = 3,
            ID_Desc = 4,
            Name = 7,
            Name_Desc = 8,
            CPU = 11,
            CPU_Desc = 12,
            RAM = 15,
            Ram_Desc = 16,
            User = 19,
            User_Desc = 20
        }

        // Helper to get the actual MainWindow
        private MainWindow _mainWindow => Window.GetWindow(this) as MainWindow
            ?? Application.Current.Windows.OfType<MainWindow>().FirstOrDefault();

        /// <summary>
        /// Copy of the rows shown before the latest refresh; the setter searches it by ID to
        /// restore each row's check mark and highlight.
        /// </summary>
        ObservableCollection<Model_Program_Opened> _list_Data_prevous = null;
        /// <summary>
        /// Rows currently bound to the grid, in sorted order; the setter and Sort_Click swap in new
        /// collection instances, so never hold on to an old reference.
        /// </summary>
        ObservableCollection<Model_Program_Opened> _list_Data = new();

        /// <summary>
        /// The same row objects in the order the last non-empty refresh delivered them; SortList
        /// returns this order when no sort is set.
        /// </summary>
        ObservableCollection<Model_Program_Opened> _list_Data_NotSorted = null;
        /// <summary>
        /// One buffer reused by every Prop_GetChecked call, so an earlier result changes when the
        /// property is read again.
        /// </summary>
        List<Model_Program_Opened> _list_Checked = new();

        /// <summary>
        /// Reads DataGrid_Main.Items rather than _list_Data, so while a search filter is bound only
        /// the visible matching rows are counted.
        /// </summary>
        public List<Model_Program_Opened> Prop_GetChecked
        {
            get
            {
                _list_Checked.Clear();
                foreach (Model_Program_Opened item in DataGrid_Main.Items)
                {
                    if (item.Flag_IsSelected) _list_Checked.Add(item);
                }

                return _list_Checked;
            }
        }

        int SelectedID { get; set; }
        /// <summary>
        /// Current sort key; Sort_Click writes it and SortList reads it, on the header clicks and
        /// on every refresh.
        /// </summary>
        ESortColumn _esort { get; set; }

        #region Animation
        // Объявление анимаций
        public DoubleAnimation Animation_OpacityIn;
        public DoubleAnimation Animation_OpacityOut;
        #endregion

        public List<CProgramm_Process> Prop_List_Programms
        {
            set
            {
                // The rows are copied out first because _list_Data is cleared below; without the
                // copy the previous states would be lost before they could be matched.
                ObservableCollection<Model_Program_Opened> _list_data_previous_ = new();

                foreach (Model_Program_Opened item in _list_Data)
                {
                    Model_Program_Opened _item = (Model_Program_Opened)item;
                    _list_data_previous_.Add(_item);
                }

                _list_Data_prevous = _list_data_previous_;

                // On null or empty input the previous snapshot is still replaced, but the grid
                // keeps showing its old rows unchanged.
                if (value != null && value.Count > 0)
                {
                    _list_Data.Clear();
                    foreach (CProgramm_Process? elem in value)
                    {
                        if (elem != null)
                        {
                            bool _flag_is_checked = false;
                            SolidColorBrush _row_color = new SolidColorBrush();


                            // Matching is by process ID, so a row stays checked across refreshes
                            // as long as its process keeps the same ID.
                            if (_list_Data_prevous.Count > 0)
                            {
                                var _flag_element_is_checked = _list_Data_prevous
                                    .Where(x => x.ID == elem.ID && x.Flag_IsSelected == true)
                                    .FirstOrDefault();

                                if (_flag_element_is_checked != null)
                                    _flag_is_checked = true;


                                // The == here compares brush references, so it matches only rows
                                // whose RowColor is the very brush DataGrid_Main_SelectionChanged
                                // took from the same resource.
                                var _row_color_is_selected = _list_Data_prevous
                                    .Where(x => x.ID == elem.ID && x.RowColor == (SolidColorBrush)FindResource("BrandGreen05_Brush"))
                                    .FirstOrDefault();


                                if (_row_color_is_selected != null)
                                    _row_color = (SolidColorBrush)FindResource("BrandGreen05_Brush");
                            }

                            // CPU and RAM are stored twice: as text for display and as numbers in
                            // the _Sort fields, so sorting is numeric and not by characters.
                            Model_Program_Opened _program = new Model_Program_Opened
                            {
                                ID = elem.ID,
                                ProramCode = elem.ID,
                                ProgramName = elem.Name,
                                ProgramCPU = elem.Cpu_Percent.ToString(),
                                ProgramCPU_Sort = elem.Cpu_Percent,
                                ProgramRAM = elem.RamPercent.ToString(),
                                ProgramRAM_Sort = elem.RamPercent,
                                ProgramUser = elem.OwnerUser,
                                Flag_IsSelected = _flag_is_checked,
                                RowColor = _row_color,
                            };

                            _list_Data.Add(_program);
                        }
                    }

                    // Keeps the collection just filled in input order; _list_Data is pointed at a
                    // new sorted collection below, so this reference alone preserves that order.
                    _list_Data_NotSorted = _list_Data;

                    #region Sort
                    ObservableCollection<Model_Program_Opened> _list_Data_Sorted = new();

                    foreach (Model_Program_Opened item in SortList(_list_Data))
                    {
                        Model_Program_Opened _item = (Model_Program_Opened)item;
                        _list_Data_Sorted.Add(_item);
                    }

                    _list_Data = _list_Data_Sorted;
                    #endregion

                    // Rebinding replaces any search filter currently bound to the grid.
                    DataGrid_Main.ItemsSource = _list_Data;
                }
            }
        }

        public double Prop_Height
        {
            set => DataGrid_Main.Height = value;
        }

        #region CheckBox
        /// <summary>
        /// Hooks the check box of a row made by the grid's template. Loaded comes again when a row
        /// is re-attached, so the handler is removed before it is added.
        /// </summary>
        private void Row_CheckBox_Loaded(object sender, RoutedEventArgs e)
        {
            // Assumes the template's Grid has the checkbox as its first child; any other layout
            // makes this cast throw.
            var checkBox = (Component_Table_CheckBox)((Grid)sender).Children[0];
            checkBox.Ev_Click -= CheckBox_Row_Click;
            checkBox.Ev_Click += CheckBox_Row_Click;
        }
        /// <summary>
        /// Toggles the clicked row's model, then recounts the visible rows to set the header
        /// checkbox to one of three states.
        /// </summary>
        private void CheckBox_Row_Click(object sender, RoutedEventArgs e)
        {
            if (_list_Data is not null && sender is Component_Table_CheckBox _CheckBox)
            {
                // The row model is found by comparing the checkbox's Prop_IdName with the model
                // ID, not through DataContext.
                Model_Program_Opened? _program = _list_Data.FirstOrDefault(p => _CheckBox.Prop_IdName == p.ID);

                if (_program != null)
                    _program.Flag_IsSelected = !_program.Flag_IsSelected;


                int _CountChecked = 0;
                foreach (Model_Program_Opened item in DataGrid_Main.Items)
                {
                    if (item.Flag_IsSelected) _CountChecked++;
                }

                // With 5 visible rows: 0 checked gives False, 5 gives True, 2 gives Indeterminate.
                // An empty grid also gives False, because that test comes first.
                if (_CountChecked == 0)
                {
                    CheckBox_Main.Prop_ChechBoxState = EBoolState.False;
                }
                else if (_CountChecked == DataGrid_Main.Items.Count)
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
            /// Runs after the header checkbox has changed state: False clears every visible row,
            /// while True or Indeterminate selects every visible row.
            /// </summary>
            private void CheckBox_Main_Click(object sender, RoutedEventArgs e)
            {
                if (CheckBox_Main.Prop_ChechBoxState == EBoolState.False)
                {
                    foreach (Model_Program_Opened program in DataGrid_Main.Items)
                    {
                        program.Flag_IsSelected = false;
                    }
                }
                else
                {
                    foreach (Model_Program_Opened program in DataGrid_Main.Items)
                    {
                        program.Flag_IsSelected = true;
                    }
                }
            }
        #endregion
        #region Row Action

        /// <summary>
        /// Depth-first walk that returns every descendant of type T, parents before their children,
        /// including matches nested inside other matches.
        /// </summary>
        List<T> FindVisualChildren<T>(DependencyObject parent) where T : DependencyObject
        {
            List<T> list_ = new();

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child != null)
                {
                    if (child is T t)
                        list_.Add(t);

                    list_.AddRange(FindVisualChildren<T>(child));
                }
            }

            return list_;
        }

        /// <summary>
        /// Returns null for rows whose container has not been generated, which happens for rows
        /// scrolled out of a virtualized grid; the match is by reference to the model object.
        /// </summary>
        static DataGridRow? GetRow(DataGrid dataGrid, Model_Program_Opened program)
        {
            for (int i = 0; i < dataGrid.Items.Count; i++)
            {
                var container = (DataGridRow?)dataGrid.ItemContainerGenerator.ContainerFromIndex(i);
                if (container != null && container.DataContext == program)
                {
                    return container;
                }
            }
            return null;
        }

        /// <summary>
        /// Hooks the close button of a row made by the grid's template. Loaded comes again when a
        /// row is re-attached, so the handler is removed before it is added.
        /// </summary>
        private void Row_CloseButton_Loaded(object sender, RoutedEventArgs e)
        {
            var button = (Component_Common_ButtonM)((Grid)sender).Children[0];
            button.Ev_Button_Click -= Row_Delete_Click;
            button.Ev_Button_Click += Row_Delete_Click;
        }

        /// <summary>
        /// Confirms, then closes the process of one row. Removal from the list waits for the shrink
        /// animation to finish, so the row vanishes only after it has collapsed.
        /// </summary>
        private void Row_Delete_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Component_Common_ButtonM _button)
            {
                // The button's DataContext is the row model the template bound it to.
                var _data_program = _button.DataContext;

                if (_data_program is Model_Program_Opened programToRemove)
                {
                    Pages_Modal_ExtendedModal ExtendedModal = new()
                    {
                        Prop_TitleText = "Вы уверены, что хотие закрыть эту программу?",
                        Prop_ContentText = programToRemove.ProgramName,
                        Prop_OkText = "Да",
                        Prop_CancelText = "Отменить",
                    };
                    ExtendedModal.Ev_Cancel += (_, _) =>
                    {
                        _mainWindow.Dialog_Close();
                    };
                    ExtendedModal.Ev_Ok += (_, _) =>
                    {
                        // The header checkbox is reset before the kill, whether or not the kill
                        // succeeds.
                        CheckBox_Main.Prop_ChechBoxState = EBoolState.False;
                        bool _status = H_Processes.KillProcessesByID_CloseFirst(programToRemove.ID);

                        if (_status == true)
                        {
                            _mainWindow.Dialog_Close();

                            // Находим строку
                            var row = GetRow(DataGrid_Main, programToRemove);
                            // The removal and the confirmation modal both run only when the row's
                            // container exists.
                            if (row != null)
                            {
                                // Анимация сжатия
                                DoubleAnimation animation = new()
                                {
                                    From = row.ActualHeight,
                                    To = 0,
                                    Duration = TimeSpan.FromSeconds(0.5),
                                    EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseOut }
                                };

                                // После анимации удаляем из коллекции
                                animation.Completed += (s, a) =>
                                {
                                    // Removing the item and then rebinding ItemsSource to null and
                                    // back makes the grid regenerate its rows, so no container
                                    // keeps the zero height left by the animation.
                                    _list_Data.Remove(programToRemove);

                                    // Обновляем DataGrid
                                    DataGrid_Main.ItemsSource = null;
                                    DataGrid_Main.ItemsSource = _list_Data;
                                };

                                // Запуск анимации
                                row.BeginAnimation(DataGridRow.HeightProperty, animation);

                                Pages_Modal_StandartModal standart = new()
                                {
                                    Prop_Title = "Закрыта программа",
                                    Prop_Content = programToRemove.ProgramName,
                                    Prop_ButtonText = "Закрыть",
                                };
                                standart.Ev_Click += (_, _) =>
                                {
                                    _mainWindow.Dialog_Close();
                                };
                                _mainWindow.ModalDialog_Open(standart);
                            }
                        }
                        else
                        {
                            Pages_Modal_StandartModal standart = new()
                            {
                                Prop_Title = "Возникла ошибка при удалении",
                                Prop_Content = "Система блокировала закрытие данной программы, закрытие невозможно.",
                                Prop_ButtonText = "Закрыть",
                            };
                            standart.Ev_Click += (_, _) =>
                            {
                                _mainWindow.Dialog_Close();
                            };
                            _mainWindow.ModalDialog_Open(standart);
                        }
                    };
                    // The confirmation is opened last, after both handlers are attached, so
                    // neither button can be pressed before it is wired.
                    _mainWindow.ModalDialog_Open(ExtendedModal);
                }
            }
        }

        #endregion

        #region Удаление процессов
        /// <summary>
        /// Bulk close. The actual kills run in the progress modal's Ev_Done handler; the confirm
        /// handler only chains the dialogs together.
        /// </summary>
        private void Button_Delele_Selected_Click(object sender, RoutedEventArgs e)
        {
            if (Prop_GetChecked.Count > 0)
            {
                // The names are captured once here and reused in both the confirm text and the
                // progress modal text.
                var _list_selected = Prop_GetChecked.Select(o => o.ProgramName).ToList();

                Pages_Modal_ExtendedModal ExtendedModal = new()
                {
                    Prop_TitleText = "Вы уверены, что хотие закрыть эти программы?",
                    Prop_ContentText = string.Join(", ", _list_selected),
                    Prop_OkText = "Да",
                    Prop_CancelText = "Отменить",
                };
                ExtendedModal.Ev_Cancel += (_, _) =>
                {
                    _mainWindow.Dialog_Close();
                };
                // Async, so the fixed delay below does not block the UI thread while the progress
                // modal is showing.
                ExtendedModal.Ev_Ok += async (_, _) =>
                {
                    _mainWindow.Dialog_Close();

                    Pages_Modals_ProgressBarModal pages_Modal_Progress_Delete = new()
                    {
                        Prop_Title = "Завершение:",
                        Prop_Content = string.Join(", ", _list_selected),
                        Prop_Value = 100,
                        Prop_ButtonText = "Закрыть",
                    };
                    pages_Modal_Progress_Delete.Ev_Cancel += (_, _) =>
                    {
                        _mainWindow.Dialog_Close();
                    };
                    pages_Modal_Progress_Delete.Ev_Done += (_, _) =>
                    {
                        CheckBox_Main.Prop_ChechBoxState = EBoolState.False;

                        // For rows whose containers exist, which rows get closed is decided by the
                        // visual checkbox's Prop_State. Rows without containers fall back to the
                        // model's Flag_IsSelected and are removed without animation.
                        List<Model_Program_Opened> _list_NoRow = new();
                        // Rows with containers are not removed inside this loop; their removal
                        // waits for each animation, and rows without containers are collected
                        // first, so Items is never changed while it is being enumerated.
                        foreach (Model_Program_Opened program in DataGrid_Main.Items)
                        {
                            // ContainerFromItem returns null for rows that have not been
                            // generated; those rows are handled after the loop.
                            DataGridRow? row = (DataGridRow)DataGrid_Main.ItemContainerGenerator.ContainerFromItem(program);

                            if (row != null)
                            {
                                // Every Component_Table_CheckBox under the row is inspected, and
                                // each one whose Prop_State is true triggers a kill of that row's
                                // process.
                                List<Component_Table_CheckBox> _listCells = FindVisualChildren<Component_Table_CheckBox>(row);

                                foreach (Component_Table_CheckBox _cell in _listCells)
                                {
                                    if (_cell.Prop_State == true)
                                    {
                                        bool _status = H_Processes.KillProcessesByID(program.ID);

                                        if (_status == true)
                                        {
                                            CheckBox_Main.Prop_ChechBoxState = EBoolState.False;

                                            var _data_program = _cell.DataContext;

                                            if (_data_program is Model_Program_Opened programToRemove)
                                            {
                                                // Анимация сжатия
                                                DoubleAnimation animation = new()
                                                {
                                                    From = row.ActualHeight,
                                                    To = 0,
                                                    Duration = TimeSpan.FromSeconds(0.5),
                                                    EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseOut }
                                                };

                                                // После анимации удаляем из коллекции
                                                animation.Completed += (s, a) =>
                                                {
                                                    _list_Data.Remove(programToRemove);

                                                    // Обновляем DataGrid
                                                    DataGrid_Main.ItemsSource = null;
                                                    DataGrid_Main.ItemsSource = _list_Data;
                                                };

                                                // Запуск анимации
                                                row.BeginAnimation(DataGridRow.HeightProperty, animation);
                                            }

                                        }
                                    }
                                }
                            }
                            else if (program.Flag_IsSelected && H_Processes.KillProcessesByID(program.ID))
                            {
                                _list_NoRow.Add(program);
                            }
                        }

                        // Rows that had no container are removed without animation, and the grid
                        // is rebound only when at least one was removed.
                        foreach (Model_Program_Opened program in _list_NoRow) _list_Data.Remove(program);
                        if (_list_NoRow.Count > 0)
                        {
                            DataGrid_Main.ItemsSource = null;
                            DataGrid_Main.ItemsSource = _list_Data;
                        }
                    };
                    _mainWindow.ModalDialog_Open(pages_Modal_Progress_Delete);

                    // The success modal opens 2000 ms after the progress modal was opened,
                    // whatever the kill results were and whether or not Ev_Done has fired by then.
                    await Task.Delay(2000);

                    Pages_Modal_StandartModal pages_Modal_Sucsess_Delete = new()
                    {
                        Prop_Title = "Программы закрыты",
                        Prop_Content = "",
                        Prop_ButtonText = "Закрыть",
                    };
                    pages_Modal_Sucsess_Delete.Ev_Click += (_, _) =>
                    {
                        _mainWindow.Dialog_Close();
                    };
                    _mainWindow.ModalDialog_Open(pages_Modal_Sucsess_Delete);
                };
                _mainWindow.ModalDialog_Open(ExtendedModal);
            }
            else
            {
                Pages_Modal_StandartModal notSelected = new()
                {
                    Prop_Title = "Ничего не выбрано",
                    Prop_Content = "Выберите хотя бы один элемент",
                    Prop_ButtonText = "Закрыть",
                };
                notSelected.Ev_Click += (_, _) =>
                {
                    _mainWindow.Dialog_Close();
                };
                _mainWindow.ModalDialog_Open(notSelected);
            }
        }
        #endregion

        #region Sort
        /// <summary>
        /// Puts all five headers back to Default, so that after a click only the clicked header
        /// shows a sort arrow.
        /// </summary>
        private void SetDefaultSort()
        {
            Table_Header_ProgramName.Prop_Sort = ESort.Default;
            Table_Header_ProgramCPU.Prop_Sort = ESort.Default;
            Table_Header_User.Prop_Sort = ESort.Default;
            Table_Header_ProgramRAM.Prop_Sort = ESort.Default;
            Table_Header_Code.Prop_Sort = ESort.Default;
        }

        /// <summary>
        /// Reads the clicked header's Prop_Sort when the click arrives and maps it to _esort; any
        /// other state clears the sort. All headers are reset first, then the clicked one is given
        /// its state back.
        /// </summary>
        private void Sort_Click(object sender, RoutedEventArgs e)
        {
            var _sender = sender as Component_Table_SortHeader;
            if (_sender != null)
            {
                switch (_sender.Name)
                {
                    case nameof(Table_Header_ProgramName):
                        if (Table_Header_ProgramName.Prop_Sort == ESort.AtoZ)
                        {
                            SetDefaultSort();
                            _esort = ESortColumn.Name;
                            _sender.Prop_Sort = ESort.AtoZ;
                        }
                        else if (Table_Header_ProgramName.Prop_Sort == ESort.ZtoA)
                        {
                            SetDefaultSort();
                            _esort = ESortColumn.Name_Desc;
                            _sender.Prop_Sort = ESort.ZtoA;
                        }
                        else
                        {
                            SetDefaultSort();
                            _esort = ESortColumn._NotSet;
                        }

                        break;

                    // For CPU, and for RAM below, AtoZ maps to the descending key and ZtoA to the
                    // ascending one, while the other columns map AtoZ to ascending.
                    case nameof(Table_Header_ProgramCPU):
                        if (Table_Header_ProgramCPU.Prop_Sort == ESort.AtoZ)
                        {
                            SetDefaultSort();
                            _esort = ESortColumn.CPU_Desc;
                            _sender.Prop_Sort = ESort.AtoZ;
                        }
                        else if (Table_Header_ProgramCPU.Prop_Sort == ESort.ZtoA)
                        {
                            SetDefaultSort();
                            _esort = ESortColumn.CPU;
                            _sender.Prop_Sort = ESort.ZtoA;
                        }
                        else
                        {
                            SetDefaultSort();
                            _esort = ESortColumn._NotSet;
                        }

                        break;

                    case nameof(Table_Header_User):
                        if (Table_Header_User.Prop_Sort == ESort.AtoZ)
                        {
                            SetDefaultSort();
                            _esort = ESortColumn.User;
                            _sender.Prop_Sort = ESort.AtoZ;
                        }
                        else if (Table_Header_User.Prop_Sort == ESort.ZtoA)
                        {
                            SetDefaultSort();
                            _esort = ESortColumn.User_Desc;
                            _sender.Prop_Sort = ESort.ZtoA;
                        }
                        else
                        {
                            SetDefaultSort();
                            _esort = ESortColumn._NotSet;
                        }

                        break;

                    case nameof(Table_Header_ProgramRAM):
                        if (Table_Header_ProgramRAM.Prop_Sort == ESort.AtoZ)
                        {
                            SetDefaultSort();
                            _esort = ESortColumn.Ram_Desc;
                            _sender.Prop_Sort = ESort.AtoZ;
                        }
                        else if (Table_Header_ProgramRAM.Prop_Sort == ESort.ZtoA)
                        {
                            SetDefaultSort();
                            _esort = ESortColumn.RAM;
                            _sender.Prop_Sort = ESort.ZtoA;
                        }
                        else
                        {
                            SetDefaultSort();
                            _esort = ESortColumn._NotSet;
                        }

                        break;

                    case nameof(Table_Header_Code):
                        if (Table_Header_Code.Prop_Sort == ESort.AtoZ)
                        {
                            SetDefaultSort();
                            _esort = ESortColumn.ID;
                            _sender.Prop_Sort = ESort.AtoZ;
                        }
                        else if (Table_Header_Code.Prop_Sort == ESort.ZtoA)
                        {
                            SetDefaultSort();
                            _esort = ESortColumn.ID_Desc;
                            _sender.Prop_Sort = ESort.ZtoA;
                        }
                        else
                        {
                            SetDefaultSort();
                            _esort = ESortColumn._NotSet;
                        }

                        break;

                    // Reached only when a header with an unknown Name is wired to this handler.
                    default:
                        MessageBox.Show("Ошибка");
                        break;
                }

                e.Handled = true;
            }


            // Re-sorts and rebinds even when the sender is not a header, which also replaces any
            // bound search filter with the full list.
            _list_Data = SortList(_list_Data);
            DataGrid_Main.ItemsSource = _list_Data;
        }
        /// <summary>
        /// Returns a new collection ordered by _esort. When no sort is set, it returns the rows of
        /// SourceList in the order of _list_Data_NotSorted, which is null until the first
        /// non-empty refresh; until then SourceList is copied as it is.
        /// </summary>
        private ObservableCollection<Model_Program_Opened> SortList(ObservableCollection<Model_Program_Opened> SourceList)
        {
            // The ordering cases replace this reference with a new sorted list; SourceList itself
            // is never reordered.
            ICollection<Model_Program_Opened> SortedList = SourceList;

            switch (_esort)
            {
                case ESortColumn._NotSet:
                    // Keeps the refresh order but drops rows that have left SourceList. For
                    // example, with refresh order A,B,C and SourceList C,A (B closed), the result
                    // is A,C.
                    return new((_list_Data_NotSorted ?? SourceList).Where(SourceList.Contains));

                case ESortColumn.ID:
                    SortedList = SortedList.OrderBy(x => x.ID).ToList();
                    break;

                case ESortColumn.ID_Desc:
                    SortedList = SortedList.OrderByDescending(x => x.ID).ToList();
                    break;

                case ESortColumn.Name:
                    SortedList = SortedList.OrderBy(x => x.ProgramName).ToList();
                    break;

                case ESortColumn.Name_Desc:
                    SortedList = SortedList.OrderByDescending(x => x.ProgramName).ToList();
                    break;

                case ESortColumn.CPU:
                    SortedList = SortedList.OrderBy(x => x.ProgramCPU_Sort).ToList();
                    break;

                case ESortColumn.CPU_Desc:
                    SortedList = SortedList.OrderByDescending(x => x.ProgramCPU_Sort).ToList();
                    break;

                case ESortColumn.RAM:
                    SortedList = SortedList.OrderBy(x => x.ProgramRAM_Sort).ToList();
                    break;

                case ESortColumn.Ram_Desc:
                    SortedList = SortedList.OrderByDescending(x => x.ProgramRAM_Sort).ToList();
                    break;

                case ESortColumn.User:
                    SortedList = SortedList.OrderBy(x => x.ProgramUser).ToList();
                    break;

                case ESortColumn.User_Desc:
                    SortedList = SortedList.OrderByDescending(x => x.ProgramUser).ToList();
                    break;
            }

            // Every case ends in a new ObservableCollection, so callers must rebind the grid to
            // see the new order.
            ObservableCollection<Model_Program_Opened> SortedListResult = new();

            foreach (Model_Program_Opened item in SortedList) SortedListResult.Add(item);

            return SortedListResult;
        }
        #endregion

        #region Select Row
        /// <summary>
        /// Only one row is highlighted at a time: every row's brush is reset first, then the grid's
        /// CurrentItem gets the green resource brush, which the refresh setter later looks for.
        /// </summary>
        private void DataGrid_Main_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is DataGrid _DataGrid)
            {

                // ToList takes a snapshot before the loop, so the rows are iterated from a
                // separate list.
                foreach (Model_Program_Opened item in _list_Data.ToList())
                {
                    item.RowColor = new SolidColorBrush();
                }

                var _selectedCell = _DataGrid.CurrentItem as Model_Program_Opened;

                if (_selectedCell != null)
                {
                    _selectedCell.RowColor = (SolidColorBrush)FindResource("BrandGreen05_Brush");
                }
            }
        }
        #endregion



        /// <summary>
        /// Builds the fade animations used by the reload overlay: fade-in from 0 to 1 over 0.6 s,
        /// fade-out from 1 to 0 over 0.4 s.
        /// </summary>
        public Component_Programm_TaskManager()
        {
            InitializeComponent();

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
        /// Toggles the refresh timer that MainWindow shares with every user: an enabled pause
        /// button stops it, otherwise it starts again.
        /// </summary>
        private void Button_Pause_Click(object sender, RoutedEventArgs e)
        {
            if (Button_Pause.Prop_Enabled)
            {
                MainWindow.Data_Timer_Programms_Processes.Stop();
            }
            else
            {
                MainWindow.Data_Timer_Programms_Processes.Start();
            }
        }

        /// <summary>
        /// Shows the reload overlay and asks for one refresh. Timeline: fade-in, out 1 s later,
        /// hidden 0.3 s after that, before the 0.4 s fade-out has finished.
        /// </summary>
        private async void Button_Refresh_Click(object sender, RoutedEventArgs e)
        {
            Border_ReloadAnimation.Visibility = Visibility.Visible;
            Border_ReloadAnimation.BeginAnimation(OpacityProperty, Animation_OpacityIn);

            // The refresh result arrives through Prop_List_Programms.
            MainWindow.Data_Timer_Programms_Processes.Start_Once();

            await Task.Delay(1000);

            Border_ReloadAnimation.BeginAnimation(OpacityProperty, Animation_OpacityOut);

            await Task.Delay(300);

            Border_ReloadAnimation.Visibility = Visibility.Hidden;
        }

        private void Button_Up_Click(object sender, RoutedEventArgs e)
        {
            // The Items check skips scrolling on an empty grid. The ScrollViewer is reached
            // through the Decorator that is the grid's first visual child, and UpdateLayout runs
            // first so the offsets are up to date.
            if (DataGrid_Main.Items.Count > 0)
            {
                if (VisualTreeHelper.GetChild(DataGrid_Main, 0) is Decorator _Decorator)
                {
                    if (_Decorator.Child is ScrollViewer _ScrollViewer)
                    {
                        _ScrollViewer.UpdateLayout();
                        // Steps up by 10 in the ScrollViewer's vertical offset units; the step
                        // down below is the same size.
                        _ScrollViewer.ScrollToVerticalOffset(_ScrollViewer.VerticalOffset - 10);
                    }
                }
            }
        }

        private void Button_Down_Click(object sender, RoutedEventArgs e)
        {
            if (DataGrid_Main.Items.Count > 0)
            {
                if (VisualTreeHelper.GetChild(DataGrid_Main, 0) is Decorator _Decorator)
                {
                    if (_Decorator.Child is ScrollViewer _ScrollViewer)
                    {
                        _ScrollViewer.UpdateLayout();
                        _ScrollViewer.ScrollToVerticalOffset(_ScrollViewer.VerticalOffset + 10);
                    }
                }
            }
        }

        private void Button_LiftTop_Click(object sender, RoutedEventArgs e)
        {
            if (DataGrid_Main.Items.Count > 0)
            {
                if (VisualTreeHelper.GetChild(DataGrid_Main, 0) is Decorator _Decorator)
                {
                    if (_Decorator.Child is ScrollViewer _ScrollViewer)
                    {
                        _ScrollViewer.UpdateLayout();
                        // Offset 0 is the top of the content.
                        _ScrollViewer.ScrollToVerticalOffset(0);
                    }
                }
            }
        }

        private void Button_LiftDown_Click(object sender, RoutedEventArgs e)
        {
            if (DataGrid_Main.Items.Count > 0)
            {
                if (VisualTreeHelper.GetChild(DataGrid_Main, 0) is Decorator _Decorator)
                {
                    if (_Decorator.Child is ScrollViewer _ScrollViewer)
                    {
                        _ScrollViewer.UpdateLayout();
                        // Asks for an offset equal to the whole extent height, to reach the bottom
                        // of the content.
                        _ScrollViewer.ScrollToVerticalOffset(_ScrollViewer.ExtentHeight);
                    }
                }
            }
        }

        /// <summary>
        /// A non-blank query other than the placeholder text stops the timer, so refreshes don't
        /// replace the filter, and binds a case-insensitive name filter over _list_Data.
        /// </summary>
        private void Comp_Search_Ev_TextChanged(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(Comp_Search.Prop_text) == false && Comp_Search.Prop_text != "Поиск")
            {
                MainWindow.Data_Timer_Programms_Processes.Stop();
                // The filter is a lazy, non-observable query, so the grid won't see later changes
                // to _list_Data while it is bound.
                DataGrid_Main.ItemsSource = _list_Data.Where(x => x.ProgramName.Contains(Comp_Search.Prop_text, StringComparison.CurrentCultureIgnoreCase));
            }
            else
            {
                // Clearing the search restarts the timer whatever state the pause button is in,
                // and rebinds the full list.
                MainWindow.Data_Timer_Programms_Processes.Start();
                DataGrid_Main.ItemsSource = _list_Data;
            }
        }
    }
}
