/*
 * Shows a per-process network traffic table. A caller pushes process snapshots through
 * Prop_Datas_NetProcesses, which rebuilds the row models, keeps each row's check and highlight
 * state by process ID, and reapplies the current column sort. Sort headers set _esort, and
 * SortList returns a reordered copy of _list_Data that is then rebound to the grid. When there is
 * no sort, the order falls back to the _list_Data_NotSorted snapshot. Ending processes goes
 * through modal dialogs on the host MainWindow and kills them through H_Processes. Each row's
 * height is then animated to zero before its model is removed and the grid is rebound.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using EVRINO.Belsatix.App.Main.Components._Components_Common;
using EVRINO.Belsatix.App.Main.Components.Components_Table;
using EVRINO.Belsatix.Common.Helpers;

namespace EVRINO.Belsatix.App.Main.Pages
{
    /// <summary>
    /// Логика взаимодействия для Page_Browsers_NetworkControl.xaml
    /// </summary>
    public partial class Page_Browsers_NetworkControl : UserControl
    {
        // ===== СОРТИРОВКА =====
        public enum ESortColumn
        {
            /// <summary>
            /// This is the enum's default value, so _esort starts here, and SortList then returns
            /// rows in snapshot order.
            /// </summary>
            _NotSet = 0,

            ID = 3,
            ID_Desc = 4,

            Process = 7,
            Process_Desc = 8,

            Traphic = 11,
            Traphic_Desc = 12,

            TraphicDownload = 15,
            TraphicDownload_Desc = 16,

            TraphicUpload = 19,
            TraphicUpload_Desc = 20,
        }
        /// <summary>
        /// These are the bound rows. Each sort replaces this field with a new collection, so a
        /// reference taken earlier stops tracking what the grid shows.
        /// </summary>
        private ObservableCollection<Models.Model_ActiveProcess> _list_Data = new();
        /// <summary>
        /// Holds the rows in the order built by the last data update, highest download speed first.
        /// SortList uses it to undo a sort while keeping only rows that are still present.
        /// </summary>
        private ObservableCollection<Models.Model_ActiveProcess> _list_Data_NotSorted = new();
        /// <summary>
        /// A reused buffer filled by Prop_GetChecked. Each read clears and refills this same list,
        /// so a reference returned earlier changes as well.
        /// </summary>
        private List<Models.Model_ActiveProcess> _list_Checked = new();
        private List<Models.Model_ActiveProcess> list_Program_NetworkControl;

        /// <summary>
        /// The fades for the refresh overlay, created in the constructor: fade-in over 0.6 s,
        /// fade-out over 0.4 s.
        /// </summary>
        public DoubleAnimation Animation_OpacityIn;
        public DoubleAnimation Animation_OpacityOut;

        /// <summary>
        /// Resolved again on every access. If no MainWindow is open, FirstOrDefault gives null.
        /// </summary>
        private MainWindow _mainWindow
        {
            get
            {
                var window = Window.GetWindow(this) as MainWindow;
                if (window != null) return window;

                // fallback, если нет parent (например, вложенное модальное окно)
                return Application.Current.Windows.OfType<MainWindow>().FirstOrDefault();
            }
        }
        /// <summary>
        /// Collects the rows whose Flag_IsSelected is true, walking the grid's Items in their
        /// displayed order.
        /// </summary>
        public List<Models.Model_ActiveProcess> Prop_GetChecked
        {
            get
            {
                _list_Checked.Clear();
                foreach (Models.Model_ActiveProcess element in DataGrid_Main.Items)
                {
                    if (element.Flag_IsSelected == true)
                    {
                        _list_Checked.Add(element);
                    }
                }
                return _list_Checked;
            }
        }

        /// <summary>
        /// The previous update's rows, used as the source for carrying check and highlight state
        /// over to the rebuilt models.
        /// </summary>
        private ObservableCollection<Models.Model_ActiveProcess> _list_Data_prevous = new();

        /// <summary>
        /// The active sort column, written by Sort_Click and read by SortList.
        /// </summary>
        private ESortColumn _esort { get; set; }
        /// <summary>
        /// Receives a new process snapshot. Rows are rebuilt only for processes whose download
        /// speed is above zero. With null or empty input, the replacement banner is shown instead.
        /// </summary>
        public List<EVRINO.BelsaTix.Infos.OsParams.Definitions.CNetInfo_Processes> Prop_Datas_NetProcesses
        {
            set
            {
                int int_processesCount = 0;
                decimal int_traphicTotalCount = 0;

                ObservableCollection<Models.Model_ActiveProcess> list_Prevous = new();

                // Copies the references to the current models before _list_Data is cleared below,
                // so the previous state survives that Clear.
                foreach (var elem in this._list_Data)
                {
                    Models.Model_ActiveProcess model = elem;
                    list_Prevous.Add(model);
                }
                this._list_Data_prevous = list_Prevous;

                if (value != null && value.Count > 0)
                {
                    this._list_Data.Clear();
                    ReplacementBanner.Visibility = Visibility.Collapsed;
                    // Example: entries with download speeds 0, 300 and 50 give two rows, with 300
                    // first. The zero entry gets no row but is still counted in the labels set at
                    // the end.
                    List<EVRINO.BelsaTix.Infos.OsParams.Definitions.CNetInfo_Processes> list_Processes = value.Where(p => p.Speed_Download > 0).OrderByDescending(x => x.Speed_Download).ToList();
                    foreach (var elem in list_Processes) //Filter
                    {
                        if (elem != null)
                        {
                            bool checkBoxFlag = false;
                            var selectedColor = new SolidColorBrush();


                            // State is matched by process ID: if ID 42 was checked in the last
                            // update, the new model for ID 42 starts checked.
                            if (this._list_Data_prevous.Count > 0)
                            {
                                var checkbox_Checked = this._list_Data_prevous.Where(x => x.ID == elem.ID && x.Flag_IsSelected == true).FirstOrDefault();
                                if (checkbox_Checked != null) { checkBoxFlag = true; }
                                // The brush comparison is by reference. It matches rows whose
                                // RowColor holds the object returned by this resource lookup,
                                // which is what DataGrid_Main_SelectionChanged assigns.
                                var selected = this._list_Data_prevous.Where(x => x.ID == elem.ID && x.RowColor == (SolidColorBrush)FindResource("BrandGreen05_Brush")).FirstOrDefault();
                                if (selected != null) { selectedColor = (SolidColorBrush)FindResource("BrandGreen05_Brush"); }
                            }

                            // Each *_Sort field keeps the raw speed so that sorting is numeric,
                            // while the matching text field holds H_Size's formatted size for
                            // display.
                            Models.Model_ActiveProcess model = new Models.Model_ActiveProcess()
                            {
                                ID = elem.ID,
                                ProcessName = elem.Name,
                                ProcessTraphic = H_Size.Get_Size(elem.Speed_Total),
                                ProcessTraphic_Sort = elem.Speed_Total,
                                ProcessDownloadTraphic = H_Size.Get_Size(elem.Speed_Download),
                                ProcessDownloadTraphic_Sort = elem.Speed_Download,
                                ProcessUploadTraphic = H_Size.Get_Size(elem.Speed_Upload),
                                ProcessUploadTraphic_Sort = elem.Speed_Upload,
                                Flag_IsSelected = checkBoxFlag,
                                RowColor = selectedColor
                            };
                            _list_Data.Add(model);

                            int_traphicTotalCount += elem.Speed_Download;
                            int_processesCount++;
                        }
                    }

                    // The snapshot shares model references with _list_Data, so SortList's Contains
                    // check matches them.
                    ObservableCollection<Models.Model_ActiveProcess> list_NotSorted = new();

                    foreach (var elem in this._list_Data)
                    {
                        Models.Model_ActiveProcess model = elem;
                        list_NotSorted.Add(model);
                    }
                    this._list_Data_NotSorted = list_NotSorted;

                    //Sort
                    _list_Data = SortList(_list_Data);

                    // ItemsSource is reassigned because SortList returns a new collection
                    // instance, not the one the grid was bound to.
                    this.DataGrid_Main.ItemsSource = _list_Data;
                    // Both labels are computed from the whole input, including entries filtered
                    // out above. The traffic label sums Speed_Total and adds a per-second suffix.
                    this.ListItem_Processes.Prop_Spec = value.Count.ToString();
                    this.ListItem_Traphic.Prop_Spec = H_Size.Get_Size(value.Select(x => x.Speed_Total).DefaultIfEmpty(0).Sum()) + "/сек";
                }
                else
                {
                    // _list_Data is left untouched in this branch, so the grid keeps its last
                    // rows.
                    ReplacementBanner.Visibility = Visibility.Visible;
                }
            }
        }

        public double Prop_Height
        {
            set { this.DataGrid_Main.Height = value; }
        }

        /// <summary>
        /// Only builds the fade animations. Rows arrive later through Prop_Datas_NetProcesses.
        /// </summary>
        public Page_Browsers_NetworkControl()
        {
            InitializeComponent();

            #region Animation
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

        public event RoutedEventHandler Ev_GoBack_Button_Click;
        private void GoBack_Button_Click(object sender, RoutedEventArgs e)
        {
            // Re-raises the click with this page as sender, rather than the inner button.
            Ev_GoBack_Button_Click?.Invoke(this, e);
        }

        /// <summary>
        /// Hooks the check box of a row made by the grid's template. Loaded comes again when a row
        /// is re-attached, so the handler is removed before it is added.
        /// </summary>
        private void Row_CheckBox_Loaded(object sender, RoutedEventArgs e)
        {
            // The row template must place the check box as the grid's first child; otherwise the
            // direct casts throw InvalidCastException.
            var checkBox = (Component_Table_CheckBox)((Grid)sender).Children[0];
            checkBox.Ev_Click -= CheckBox_Row_Click;
            checkBox.Ev_Click += CheckBox_Row_Click;
        }

        private void CheckBox_Row_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Component_Table_CheckBox checkBox)
            {
                // Finds the model whose ID equals the check box's Prop_IdName and flips its flag.
                // If none matches, only the header state is recomputed.
                Models.Model_ActiveProcess? program = _list_Data.FirstOrDefault(p => checkBox.Prop_IdName == p.ID);
                if (program != null) { program.Flag_IsSelected = !program.Flag_IsSelected; }

                // The header gets a tri-state: for example, with 5 rows, 2 checked gives
                // Indeterminate, 0 gives False and 5 gives True.
                int count = 0;
                foreach (Models.Model_ActiveProcess element in DataGrid_Main.Items)
                {
                    if (element.Flag_IsSelected == true) { count++; }
                }
                if (count == 0) { CheckBox_Main.Prop_ChechBoxState = Models.Models_Enums.EBoolState.False; }
                else if (count == DataGrid_Main.Items.Count) { CheckBox_Main.Prop_ChechBoxState = Models.Models_Enums.EBoolState.True; }
                else { CheckBox_Main.Prop_ChechBoxState = Models.Models_Enums.EBoolState.Indeterminate; }
            }
        }

        private void CheckBox_Main_Click(object sender, RoutedEventArgs e)
        {
            // The header's state is read as it stands when the click arrives. False clears every
            // row, while True or Indeterminate checks every row.
            if (CheckBox_Main.Prop_ChechBoxState == Models.Models_Enums.EBoolState.False)
            {
                foreach (Models.Model_ActiveProcess element in DataGrid_Main.Items)
                {
                    element.Flag_IsSelected = false;
                }
            }
            else
            {
                foreach (Models.Model_ActiveProcess element in DataGrid_Main.Items)
                {
                    element.Flag_IsSelected = true;
                }
            }
        }

        private System.Collections.Generic.List<T> FindVisualChildren<T>(System.Windows.DependencyObject parent)
        where T : System.Windows.DependencyObject
        {
            var children = new System.Collections.Generic.List<T>();

            // Searches depth-first, adding a parent before its children. The starting parent
            // itself is never included, and matches at every depth are returned.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child != null)
                {
                    if (child is T t)
                        children.Add(t);

                    children.AddRange(FindVisualChildren<T>(child));
                }
            }

            return children;
        }

        /// <summary>
        /// Hooks the end-process button of a row made by the grid's template. Loaded comes again
        /// when a row is re-attached, so the handler is removed before it is added.
        /// </summary>
        private void Row_DeleteButton_Loaded(object sender, RoutedEventArgs e)
        {
            // The row template must place the button as the grid's first child; otherwise the
            // direct casts throw InvalidCastException.
            var button = (Component_Common_ButtonM)((Grid)sender).Children[0];
            button.Ev_Button_Click -= Row_Delete_Click;
            button.Ev_Button_Click += Row_Delete_Click;
        }

        private void Row_Delete_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Component_Common_ButtonM button)
            {
                // The row's model comes from the button's DataContext, which the grid row
                // provides.
                var dataContext = button.DataContext;
                if (dataContext is Models.Model_ActiveProcess programToRemove)
                {
                    // Извлекаем данные из свойств DataContext

                    Pages.Modals.Pages_Modal_ExtendedModal pages_Modal_Extended = new()
                    {
                        Prop_TitleText = "Вы уверены, что хотите завершить этот процесс?",
                        Prop_ContentText = programToRemove.ProcessName,
                        Prop_OkText = "Да",
                        Prop_CancelText = "Отменить"
                    };

                    pages_Modal_Extended.Ev_Cancel += (object? d, RoutedEventArgs g) =>
                    {
                        _mainWindow.Dialog_Close();
                    };

                    pages_Modal_Extended.Ev_Ok += (object? o, RoutedEventArgs p) =>
                    {
                        // Runs synchronously on the UI thread when OK is pressed. The confirmation
                        // stays open until the result is known.
                        bool flag_processIsDeleted = H_Processes.KillProcessesByID_CloseFirst(programToRemove.ID);
                        if (flag_processIsDeleted)
                        {
                            _mainWindow.Dialog_Close();

                            // A container exists only for realized rows. If it is null, the model
                            // stays in _list_Data and no success dialog is opened.
                            var row = GetRow(this.DataGrid_Main, programToRemove);
                            if (row != null)
                            {
                                DoubleAnimation heightAnimation = new DoubleAnimation
                                {
                                    From = row.ActualHeight,
                                    To = 0,
                                    Duration = TimeSpan.FromSeconds(0.5),
                                    EasingFunction = new QuadraticEase() { EasingMode = EasingMode.EaseInOut }
                                };

                                // The model is removed only after the collapse finishes. Setting
                                // ItemsSource to null and back makes the grid regenerate its rows
                                // from the collection.
                                heightAnimation.Completed += (object? s, EventArgs a) =>
                                {
                                    _list_Data.Remove(programToRemove);
                                    DataGrid_Main.ItemsSource = null;
                                    DataGrid_Main.ItemsSource = _list_Data;
                                };

                                row.BeginAnimation(FrameworkElement.HeightProperty, heightAnimation);

                                // The success dialog opens while the collapse animation is still
                                // running.
                                Pages.Modals.Pages_Modal_StandartModal pages_Modal_Sucsess_Delete = new()
                                {
                                    Prop_Title = "Процесс завершен",
                                    Prop_Content = programToRemove.ProcessName,
                                    Prop_ButtonText = "Закрыть"
                                };
                                pages_Modal_Sucsess_Delete.Ev_Click += (object? n, RoutedEventArgs x) =>
                                {
                                    _mainWindow.Dialog_Close();
                                };
                                _mainWindow.ModalDialog_Open(pages_Modal_Sucsess_Delete, false);
                            }
                        }
                        else
                        {
                            Pages.Modals.Pages_Modal_StandartModal pages_Modal_Error_Delete = new()
                            {
                                Prop_Title = "Возникла ошибка при завекршении процесса",
                                Prop_Content = "Система блокировала завершение данного процесса.",
                                Prop_ButtonText = "Закрыть"
                            };
                            pages_Modal_Error_Delete.Ev_Click += (object? @as, RoutedEventArgs bl) =>
                            {
                                _mainWindow.Dialog_Close();
                            };
                            _mainWindow.ModalDialog_Open(pages_Modal_Error_Delete, false);
                        }
                    };

                    // Nothing is killed until Ev_Ok fires; this call only shows the confirmation.
                    _mainWindow.ModalDialog_Open(pages_Modal_Extended, false);
                }
            }
        }

        private DataGridRow? GetRow(DataGrid dataGrid, Models.Model_ActiveProcess program)
        {
            // ContainerFromIndex returns null for rows that have no generated container, so only
            // realized rows can match. DataContext is compared by reference.
            for (int i = 0; i < dataGrid.Items.Count; i++)
            {
                DataGridRow? row = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(i);
                if (row != null && row.DataContext == program)
                {
                    return row;
                }
            }
            return null;
        }

        private void Button_Delele_Selected_Click(object sender, RoutedEventArgs e)
        {
            // Prop_GetChecked is read twice here, and it rebuilds its list on each read.
            if (this.Prop_GetChecked.Count > 0)
            {
                List<string> programms = this.Prop_GetChecked.Select(o => o.ProcessName).ToList();
                Pages.Modals.Pages_Modal_ExtendedModal pages_Modal_Extended = new()
                {
                    Prop_TitleText = "Вы уверены, что хотите завершить данные процессы?",
                    Prop_ContentText = string.Join(", ", programms),
                    Prop_OkText = "Да",
                    Prop_CancelText = "Отменить"
                };

                pages_Modal_Extended.Ev_Cancel += (object? p, RoutedEventArgs t) =>
                {
                    _mainWindow.Dialog_Close();
                };

                // This handler is async. After opening the progress dialog it waits two seconds,
                // then builds the summary from whatever the Ev_Done handler has recorded by then.
                pages_Modal_Extended.Ev_Ok += async (object? x, RoutedEventArgs @as) =>
                {
                    List<string> list_deleted = new();
                    List<string> list_non_deleted = new();

                    _mainWindow.Dialog_Close();

                    // Prop_Value starts at the full value. The kills themselves are attached to
                    // this dialog's Ev_Done event below.
                    Pages.Modals.Pages_Modals_ProgressBarModal pages_Modal_Progress_Delete = new()
                    {
                        Prop_Title = "Удаление:",
                        Prop_Content = string.Join(", ", programms),
                        Prop_ButtonText = "Закрыть",
                        Prop_Value = 100
                    };
                    pages_Modal_Progress_Delete.Ev_Cancel += (object? g, RoutedEventArgs i) =>
                    {
                        _mainWindow.Dialog_Close();
                    };

                    // Processes are ended here rather than in the OK handler. Selection is read
                    // from each visible row's checkbox Prop_State; rows without a generated
                    // container are read from Flag_IsSelected.
                    pages_Modal_Progress_Delete.Ev_Done += (object? m, RoutedEventArgs n) =>
                    {
                        // The header check box is reset first. The Flag_IsSelected values of
                        // realized rows are not changed here.
                        CheckBox_Main.Prop_ChechBoxState = Models.Models_Enums.EBoolState.False;
                        // Off-screen rows are gathered and removed after the loop.
                        // DataGrid_Main.Items reflects _list_Data, and changing it during the
                        // foreach would invalidate the enumerator.
                        List<Models.Model_ActiveProcess> list_offscreen = new();

                        foreach (Models.Model_ActiveProcess element in DataGrid_Main.Items)
                        {
                            var row = (DataGridRow)DataGrid_Main.ItemContainerGenerator.ContainerFromItem(element);
                            if (row != null)
                            {
                                // Every checked Component_Table_CheckBox found in the row triggers
                                // a kill of element.ID and starts its own collapse animation.
                                var checkBoxes = FindVisualChildren<Components.Components_Table.Component_Table_CheckBox>(row);
                                foreach (var checkBox in checkBoxes)
                                {
                                    if (checkBox.Prop_State)
                                    {
                                        bool flag_processIsDeleted = H_Processes.KillProcessesByID_CloseFirst(element.ID);
                                        if (flag_processIsDeleted)
                                        {
                                            list_deleted.Add(element.ProcessName);
                                        }
                                        else
                                        {
                                            list_non_deleted.Add(element.ProcessName);
                                        }

                                        var dataContext = checkBox.DataContext;
                                        if (dataContext is Models.Model_ActiveProcess programToRemove)
                                        {

                                            DoubleAnimation heightAnimation = new DoubleAnimation
                                            {
                                                From = row.ActualHeight,
                                                To = 0,
                                                Duration = TimeSpan.FromSeconds(0.5),
                                                EasingFunction = new QuadraticEase() { EasingMode = EasingMode.EaseInOut }
                                            };

                                            // As with the single-row delete, the model is removed
                                            // and the grid rebound only when the collapse
                                            // finishes, which is after this loop has ended.
                                            heightAnimation.Completed += (object? s, EventArgs a) =>
                                            {
                                                _list_Data.Remove(programToRemove);
                                                DataGrid_Main.ItemsSource = null;
                                                DataGrid_Main.ItemsSource = _list_Data;
                                            };

                                            row.BeginAnimation(FrameworkElement.HeightProperty, heightAnimation);
                                        }
                                    }

                                }
                            }
                            else if (element.Flag_IsSelected == true)
                            {
                                bool flag_processIsDeleted = H_Processes.KillProcessesByID_CloseFirst(element.ID);
                                if (flag_processIsDeleted)
                                {
                                    list_deleted.Add(element.ProcessName);
                                }
                                else
                                {
                                    list_non_deleted.Add(element.ProcessName);
                                }
                                list_offscreen.Add(element);
                            }
                        }

                        if (list_offscreen.Count > 0)
                        {
                            // All off-screen rows are removed first, then the grid is rebound
                            // once.
                            foreach (var offscreen in list_offscreen) { _list_Data.Remove(offscreen); }
                            DataGrid_Main.ItemsSource = null;
                            DataGrid_Main.ItemsSource = _list_Data;
                        }
                    };

                    _mainWindow.ModalDialog_Open(pages_Modal_Progress_Delete, false);

                    // A fixed wait; Ev_Done is not awaited. Kills that have not run by now are
                    // missing from the summary, and both lists may still be empty.
                    await Task.Delay(2000);
                    // Example: a and b ended and c failed gives the ended label with a,b, then a
                    // \n\r separator, then the not-ended label with c.
                    string del_str = "";

                    if (list_deleted.Count > 0)
                    {
                        del_str = "Завершенные процессы: ";

                        foreach (string elem in list_deleted)
                        {
                            del_str += elem + ",";
                        }

                        // Drops the trailing comma. Count > 0 guarantees the loop added at least
                        // one comma to drop.
                        del_str = del_str.Remove(del_str.Length - 1);
                    }
                    if (list_non_deleted.Count > 0)
                    {
                        // The separator is added only when the ended part is present.
                        if (!string.IsNullOrEmpty(del_str))
                        {
                            del_str = del_str + "\n\r";
                        }

                        del_str += "Не завершенные процессы: ";

                        foreach (string elem in list_non_deleted)
                        {
                            del_str += elem + ",";
                        }

                        del_str = del_str.Remove(del_str.Length - 1);
                    }

                    Pages.Modals.Pages_Modal_StandartModal pages_Modal_Sucsess_Delete = new()
                    {
                        Prop_Title = "Процессы завершены",
                        Prop_Content = del_str,
                        Prop_ButtonText = "Закрыть"
                    };
                    pages_Modal_Sucsess_Delete.Ev_Click += (object? @if, RoutedEventArgs @in) =>
                    {
                        _mainWindow.Dialog_Close();
                    };
                    _mainWindow.ModalDialog_Open(pages_Modal_Sucsess_Delete, false);
                };

                _mainWindow.ModalDialog_Open(pages_Modal_Extended, false);
            }
            else
            {
                // Shown when no row is checked; no confirmation or kill follows.
                Pages.Modals.Pages_Modal_StandartModal pages_Modal_Standart = new()
                {
                    Prop_Title = "Ничего не выбрано",
                    Prop_Content = "Выберите хотя бы один элемент",
                    Prop_ButtonText = "Закрыть"
                };
                pages_Modal_Standart.Ev_Click += (object? sb, RoutedEventArgs @add) =>
                {
                    _mainWindow.Dialog_Close();
                };
                _mainWindow.ModalDialog_Open(pages_Modal_Standart, false);
            }
        }

        /// <summary>
        /// Puts all four sort headers back to Default, so at most one column shows a direction
        /// afterwards.
        /// </summary>
        private void SetDefaultSort()
        {
            Table_Header_ProcessName.Prop_Sort = Models.Models_Enums.ESort.Default;
            Table_Header_ProcessTraphic.Prop_Sort = Models.Models_Enums.ESort.Default;
            Table_Header_ProcessUploadTraphic.Prop_Sort = Models.Models_Enums.ESort.Default;
            Table_Header_ProcessDownloadTraphic.Prop_Sort = Models.Models_Enums.ESort.Default;
        }
        /// <summary>
        /// The clicked header's current Prop_Sort decides the sort: AtoZ or ZtoA selects the
        /// ascending or _Desc value, and anything else clears the sort. The header's own state is
        /// set again after SetDefaultSort, which would otherwise reset it too.
        /// </summary>
        private void Sort_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Component_Table_SortHeader header)
            {
                string name = header.Name;
                switch (name)
                {
                    // Example: clicking the process-name header while it shows ZtoA sets _esort to
                    // Process_Desc and leaves the other three headers at Default.
                    case nameof(Table_Header_ProcessName):
                        if (Table_Header_ProcessName.Prop_Sort == Models.Models_Enums.ESort.AtoZ)
                        {
                            SetDefaultSort();
                            _esort = ESortColumn.Process;
                            header.Prop_Sort = Models.Models_Enums.ESort.AtoZ;
                        }
                        else if (Table_Header_ProcessName.Prop_Sort == Models.Models_Enums.ESort.ZtoA)
                        {
                            SetDefaultSort();
                            _esort = ESortColumn.Process_Desc;
                            header.Prop_Sort = Models.Models_Enums.ESort.ZtoA;
                        }
                        else
                        {
                            SetDefaultSort();
                            _esort = ESortColumn._NotSet;
                        }
                        break;
                    case nameof(Table_Header_ProcessTraphic):
                        if (Table_Header_ProcessTraphic.Prop_Sort == Models.Models_Enums.ESort.AtoZ)
                        {
                            SetDefaultSort();
                            _esort = ESortColumn.Traphic;
                            header.Prop_Sort = Models.Models_Enums.ESort.AtoZ;
                        }
                        else if (Table_Header_ProcessTraphic.Prop_Sort == Models.Models_Enums.ESort.ZtoA)
                        {
                            SetDefaultSort();
                            _esort = ESortColumn.Traphic_Desc;
                            header.Prop_Sort = Models.Models_Enums.ESort.ZtoA;
                        }
                        else
                        {
                            SetDefaultSort();
                            _esort = ESortColumn._NotSet;
                        }
                        break;
                    case nameof(Table_Header_ProcessUploadTraphic):
                        if (Table_Header_ProcessUploadTraphic.Prop_Sort == Models.Models_Enums.ESort.AtoZ)
                        {
                            SetDefaultSort();
                            _esort = ESortColumn.TraphicUpload;
                            header.Prop_Sort = Models.Models_Enums.ESort.AtoZ;
                        }
                        else if (Table_Header_ProcessUploadTraphic.Prop_Sort == Models.Models_Enums.ESort.ZtoA)
                        {
                            SetDefaultSort();
                            _esort = ESortColumn.TraphicUpload_Desc;
                            header.Prop_Sort = Models.Models_Enums.ESort.ZtoA;
                        }
                        else
                        {
                            SetDefaultSort();
                            _esort = ESortColumn._NotSet;
                        }
                        break;
                    case nameof(Table_Header_ProcessDownloadTraphic):
                        if (Table_Header_ProcessDownloadTraphic.Prop_Sort == Models.Models_Enums.ESort.AtoZ)
                        {
                            SetDefaultSort();
                            _esort = ESortColumn.TraphicDownload;
                            header.Prop_Sort = Models.Models_Enums.ESort.AtoZ;
                        }
                        else if (Table_Header_ProcessDownloadTraphic.Prop_Sort == Models.Models_Enums.ESort.ZtoA)
                        {
                            SetDefaultSort();
                            _esort = ESortColumn.TraphicDownload_Desc;
                            header.Prop_Sort = Models.Models_Enums.ESort.ZtoA;
                        }
                        else
                        {
                            SetDefaultSort();
                            _esort = ESortColumn._NotSet;
                        }
                        break;
                    default:
                        // An unknown header name shows an error box and leaves _esort unchanged.
                        // The list is still re-sorted below.
                        MessageBox.Show("Ошибка"); break;
                }
                // Stops the Click routed event from bubbling further.
                e.Handled = true;
            }

            // This runs even when the sender is not a sort header, and stores the new sorted
            // collection back into _list_Data.
            _list_Data = SortList(_list_Data);
            this.DataGrid_Main.ItemsSource = _list_Data;

        }

        /// <summary>
        /// Always returns a new collection; SourceList itself is not reordered in place.
        /// </summary>
        private ObservableCollection<Models.Model_ActiveProcess> SortList(ObservableCollection<Models.Model_ActiveProcess> SourceList)
        {
            IEnumerable<Models.Model_ActiveProcess> sorted = SourceList;
            switch (this._esort)
            {
                case ESortColumn._NotSet:
                    // With no sort active the rows of SourceList are returned in the order of the
                    // unsorted snapshot.
                    return new ObservableCollection<Models.Model_ActiveProcess>(this._list_Data_NotSorted.Where(SourceList.Contains));

                // OrderBy is stable, so rows with equal keys keep their SourceList order. Names
                // compare with the default string comparer, which is culture-sensitive.
                case ESortColumn.ID: sorted = sorted.OrderBy(x => x.ID); break;
                case ESortColumn.ID_Desc: sorted = sorted.OrderByDescending(x => x.ID); break;
                case ESortColumn.Process: sorted = sorted.OrderBy(x => x.ProcessName); break;
                case ESortColumn.Process_Desc: sorted = sorted.OrderByDescending(x => x.ProcessName); break;
                // Traffic columns sort by the raw numeric speeds, not the formatted text, so rows
                // order by magnitude.
                case ESortColumn.Traphic: sorted = sorted.OrderBy(x => x.ProcessTraphic_Sort); break;
                case ESortColumn.Traphic_Desc: sorted = sorted.OrderByDescending(x => x.ProcessTraphic_Sort); break;
                case ESortColumn.TraphicDownload: sorted = sorted.OrderBy(x => x.ProcessDownloadTraphic_Sort); break;
                case ESortColumn.TraphicDownload_Desc: sorted = sorted.OrderByDescending(x => x.ProcessDownloadTraphic_Sort); break;
                case ESortColumn.TraphicUpload: sorted = sorted.OrderBy(x => x.ProcessUploadTraphic_Sort); break;
                case ESortColumn.TraphicUpload_Desc: sorted = sorted.OrderByDescending(x => x.ProcessUploadTraphic_Sort); break;
            }

            return new ObservableCollection<Models.Model_ActiveProcess>(sorted);
        }

        /// <summary>
        /// Clears every row's highlight to a new default SolidColorBrush, then highlights the
        /// current item. The data setter carries this highlight over by ID.
        /// </summary>
        private void DataGrid_Main_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is DataGrid dataGrid)
            {
                foreach (Models.Model_ActiveProcess library in _list_Data) { library.RowColor = new SolidColorBrush(); }

                // CurrentItem, not SelectedItem, chooses which row is highlighted.
                Models.Model_ActiveProcess? test = dataGrid.CurrentItem as Models.Model_ActiveProcess;
                if (test != null)
                {
                    test.RowColor = (SolidColorBrush)base.FindResource("BrandGreen05_Brush");
                }
            }

        }

        private void Button_Pause_Click(object sender, RoutedEventArgs e)
        {
            // When Prop_Enabled is true the network-process timer is stopped; otherwise it is
            // started. The timer is a static member of MainWindow, not per page.
            if (this.Button_Pause.Prop_Enabled == true)
            {
                MainWindow.Data_Timer_Network_Processes.Stop();
            }
            else
            {
                MainWindow.Data_Timer_Network_Processes.Start();
            }
        }

        private async void Button_Refresh_Click(object sender, RoutedEventArgs e)
        {
            // The overlay becomes visible first so that the fade-in can be seen.
            this.Border_ReloadAnimation.Visibility = Visibility.Visible;
            // Animation_OpacityIn and Animation_OpacityOut are set by the constructor; if they are
            // set to null the overlay still appears without a fade.
            Border_ReloadAnimation.BeginAnimation(UIElement.OpacityProperty, Animation_OpacityIn);
            // Start_Once is called on the shared timer between the two fades.
            MainWindow.Data_Timer_Network_Processes.Start_Once();
            await Task.Delay(1000);
            // The overlay is collapsed 300 ms into the 400 ms fade-out.
            Border_ReloadAnimation.BeginAnimation(UIElement.OpacityProperty, Animation_OpacityOut);
            await Task.Delay(300);
            this.Border_ReloadAnimation.Visibility = Visibility.Collapsed;
        }
    }
}
