/*
 * Shows installed programs in a WPF DataGrid with row and header check boxes, column sorting,
 * search, scroll buttons and uninstalling of one or several programs. Prop_List_Programms turns
 * incoming CProgramm entries into Model_Program_Installed rows in _list_Data, keeps an unsorted
 * copy in _list_Data_NotSorted, and carries over each row's check state and highlight by ID from
 * the rows it replaces. SortList rebuilds _list_Data in the order chosen by the _esort field that
 * Sort_Click sets, and the result is bound to DataGrid_Main. Deletion goes through modal dialogs
 * opened on the hosting MainWindow: Corr_Programms uninstalls, the row's height collapses in an
 * animation, and then the row leaves _list_Data and the grid is rebound. The pause, search and
 * refresh handlers stop, start or fire once the shared MainWindow.Data_Timer_Programms_Installed.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using EVRINO.Belsatix.App.Main.Components.Components_Table;
using EVRINO.Belsatix.App.Main.Components._Components_Common;
using EVRINO.Belsatix.App.Main.Helpers;
using EVRINO.Belsatix.App.Main.Models.Models_Enums;
using EVRINO.Belsatix.App.Main.Models.Program_Installed;
using EVRINO.Belsatix.App.Main.Pages.Modals;
using EVRINO.BelsaTix.Infos.Corrections;
using EVRINO.BelsaTix.Infos.OsParams.Definitions;

namespace EVRINO.Belsatix.App.Main.Components.Components_Programm;
public partial class Component_Programm_InstalledProgramm : UserControl
{
    /// <summary>
    /// Snapshot of the rows shown before the latest Prop_List_Programms set. The setter reads it to
    /// restore each row's check state and highlight by ID.
    /// </summary>
    private ObservableCollection<Model_Program_Installed> _list_Data_prevous;
    /// <summary>
    /// Rows bound to DataGrid_Main in the active sort order. Every sort replaces it with a new
    /// collection, so code that holds an older instance does not see later changes.
    /// </summary>
    private ObservableCollection<Model_Program_Installed> _list_Data = [];
    /// <summary>
    /// Rows in the order they came from Prop_List_Programms. SortList uses it to restore that order
    /// when no column sort is set.
    /// </summary>
    private ObservableCollection<Model_Program_Installed> _list_Data_NotSorted = [];
    /// <summary>
    /// Buffer reused by Prop_GetChecked. It is cleared and refilled on each read.
    /// </summary>
    private List<Model_Program_Installed> _list_Checked = [];
    /// <summary>
    /// Host window: the window that contains this control, or else the first MainWindow open in the
    /// application. It is null when neither exists.
    /// </summary>
    private MainWindow _mainWindow => System.Windows.Window.GetWindow(this) as MainWindow ?? System.Windows.Application.Current.Windows.OfType<MainWindow>().FirstOrDefault();

    /// <summary>
    /// Fade-in (0.6 s) and fade-out (0.4 s) that the refresh button plays on
    /// Border_ReloadAnimation. Both are built once and reused on every click.
    /// </summary>
    public DoubleAnimation Animation_OpacityIn, Animation_OpacityOut;

    public Component_Programm_InstalledProgramm()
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

    #region Property
    public List<Model_Program_Installed> Prop_GetChecked
    {
        get
        {
            // Each get rebuilds the same list instance, so a list obtained earlier changes under
            // its holder on the next read.
            _list_Checked.Clear();
            // Walks DataGrid_Main.Items rather than _list_Data, so while a search filter is bound
            // only the visible rows count as checked.
            foreach (Model_Program_Installed item in DataGrid_Main.Items)
            {
                if (item.Flag_IsSelected)
                {
                    _list_Checked.Add(item);
                }
            }
            return _list_Checked;
        }

    }
    /// <summary>
    /// Active sort column and direction, set by Sort_Click and read by SortList. It starts as
    /// _NotSet, which gives the arrival order.
    /// </summary>
    private ESortColumn _esort { get; set; }
    /// <summary>
    /// Ascending and descending pairs for each sortable column. _NotSet means the arrival order
    /// kept in _list_Data_NotSorted.
    /// </summary>
    public enum ESortColumn
    {
        _NotSet = 00,
        ID = 03, ID_Desc = 04,
        Name = 07, Name_Desc = 08,
        InstallDate = 11, InstallDate_Desc = 12,
        Size = 15, Size_Desc = 16,
    }
    /// <summary>
    /// Write-only. Rebuilds the rows from value, restores the previous check marks and highlight,
    /// stores the arrival order, sorts, and binds the result to the grid.
    /// </summary>
    public List<CProgramm> Prop_List_Programms
    {
        set
        {
            //Сохранить предыдущие выделения
            ObservableCollection<Model_Program_Installed> prevous_data = new();
            // Copies the current rows into a separate collection because _list_Data is cleared
            // below. The copy holds the same row objects, so their Flag_IsSelected and RowColor
            // can still be read after the clear.
            foreach (Model_Program_Installed elem in _list_Data)
            {
                Model_Program_Installed temp_elem = elem;
                prevous_data.Add(temp_elem);
            }
            _list_Data_prevous = prevous_data;

            // A null or empty list leaves _list_Data and the grid untouched. Only the snapshot
            // above has been refreshed.
            if (value != null)
            {
                if (value.Count > 0)
                {
                    _list_Data.Clear();
                    foreach (CProgramm? elem in value)
                    {
                        if (elem != null)
                        {
                            bool isChecked = false;
                            // Empty brush by default, so a row that was not highlighted before
                            // gets no row color.
                            Brush isChecked_Color = new SolidColorBrush();

                            if (_list_Data_prevous.Count > 0)
                            {
                                // A row starts checked only if a previous row with the same ID was
                                // checked. A program that was not in the previous list starts
                                // unchecked.
                                var item = _list_Data_prevous.Where(x => x.ID == elem.ID && x.Flag_IsSelected).FirstOrDefault();
                                if (item != null)
                                {
                                    isChecked = true;
                                }

                                // The highlight carries over only when the previous row's RowColor
                                // is the BrandGreen05_Brush resource, which is the brush
                                // DataGrid_Main_SelectionChanged assigns.
                                var item2 = _list_Data_prevous.Where(x => x.ID == elem.ID && x.RowColor == (SolidColorBrush)FindResource("BrandGreen05_Brush")).FirstOrDefault();
                                if (item2 != null)
                                {
                                    isChecked_Color = (SolidColorBrush)FindResource("BrandGreen05_Brush");
                                }
                            }

                            Model_Program_Installed temp = new()
                            {
                                ID = elem.ID
                            };
                            string InstallLocation = elem.InstallLocation;

                            // Icons are looked up again for every program on every set. The file
                            // or folder lookup happens in H_ImageWorks.
                            temp.ProgrammIcon = GetImage(elem.DisplayIcon, InstallLocation);
                            temp.ProgramName = elem.Name;
                            temp.ProgramInstallDate = elem.Date_Install_str;
                            temp.ProgramInstallDate_Sort = elem.Date_Install;
                            temp.ProgramSize = elem.DiskSize_str;
                            temp.ProgramSize_Sort = elem.DiskSize;
                            temp.UninstallString = elem.UninstallString;
                            temp.Flag_IsSelected = isChecked;
                            temp.RowColor = isChecked_Color;

                            Model_Program_Installed _temp = temp;

                            _list_Data.Add(_temp);
                        }
                    }

                    // The unsorted copy is taken before SortList runs so that _NotSet can later
                    // return to this arrival order.
                    ObservableCollection<Model_Program_Installed> temp_data = new ObservableCollection<Model_Program_Installed>();
                    foreach (Model_Program_Installed elem in _list_Data)
                    {
                        Model_Program_Installed temp_elem = elem;
                        temp_data.Add(temp_elem);
                    }

                    _list_Data_NotSorted = temp_data;

                    // Applies the current _esort, so a reload keeps the user's column sort.
                    // Binding the full list here also drops any search filter the grid was
                    // showing.
                    _list_Data = SortList(_list_Data);

                    DataGrid_Main.ItemsSource = _list_Data;
                }
            }

        }
    }
    /// <summary>
    /// Write-only. Passes the height straight to DataGrid_Main.
    /// </summary>
    public double Prop_Height
    {
        set
        {
            DataGrid_Main.Height = value;
        }
    }
    #endregion
    #region Load Image
    /// <summary>
    /// Falls back to the standard executable icon resource only when both strings equal "". A null
    /// string is not equal to "" and goes to the converter. Example: DisplayIcon "" with
    /// InstallLocation "" gives the resource icon, while DisplayIcon null with InstallLocation ""
    /// goes to the converter.
    /// </summary>
    private static ImageSource GetImage(string DisplayIcon, string InstallLocation)
    {
        ImageSource imageSource;

        if (InstallLocation != "" || DisplayIcon != "")
        {
            imageSource = IconToImageSourceConverter(DisplayIcon, InstallLocation);
        }
        else
        {
            imageSource = (ImageSource)System.Windows.Application.Current.Resources["SVGs_Icons_Standart_Windows_11_executable"];
        }

        return imageSource;
    }
    /// <summary>
    /// Tries DisplayIcon as an image file path first, then InstallLocation as a folder, and finally
    /// the standard executable icon resource.
    /// </summary>
    private static ImageSource? IconToImageSourceConverter(string DisplayIcon, string InstallLocation)
    {
        ImageSource imageSource = null;
        if (DisplayIcon != null)
        {
            // A DisplayIcon that contains ",0" is not loaded as a path and falls through to the
            // folder lookup.
            if (!DisplayIcon.Contains(",0"))
            {
                if (!string.IsNullOrWhiteSpace(DisplayIcon))
                {
                    imageSource = H_ImageWorks.Get_ImageSource_From_FilePath(DisplayIcon);
                }
            }
        }

        // The folder is tried only when the DisplayIcon step produced nothing and InstallLocation
        // is not blank.
        if (InstallLocation != "" && imageSource == null)
        {
            //Получить из папки
            if (imageSource == null && !string.IsNullOrWhiteSpace(InstallLocation))
            {
                imageSource = H_ImageWorks.Get_ImageSource_From_FolderPath(InstallLocation);
            }
        }

        if (imageSource == null)
        {
            imageSource = (ImageSource)System.Windows.Application.Current.Resources["SVGs_Icons_Standart_Windows_11_executable"];
            return imageSource;
        }
        else
        {
            // Loaded images are frozen, which in WPF makes them read-only and usable from other
            // threads. The shared resource icon is returned without freezing.
            imageSource?.Freeze();
            return imageSource;
        }
    }
    #endregion
    #region Обработка клика на кастомные чекбоксы программ
    /// <summary>
    /// Hooks the check box of a row made by the grid's template. Loaded comes again when a row is
    /// re-attached, so the handler is removed before it is added.
    /// </summary>
    private void Row_CheckBox_Loaded(object sender, RoutedEventArgs e)
    {
        // The cast assumes the template's Grid has the Component_Table_CheckBox as its first
        // child. Any other layout throws InvalidCastException here.
        var checkBox = (Component_Table_CheckBox)((Grid)sender).Children[0];
        checkBox.Ev_Click -= CheckBox_Row_Click;
        checkBox.Ev_Click += CheckBox_Row_Click;
    }
    private void CheckBox_Row_Click(object sender, RoutedEventArgs e)
    {
        if (sender is Component_Table_CheckBox component_Programm_CheckBox)
        {
            // Rows are matched by ID against Prop_IdName. If IDs repeat, only the first matching
            // row is toggled.
            var item = _list_Data.Where(p => component_Programm_CheckBox.Prop_IdName == p.ID).FirstOrDefault();
            if (item != null)
            {
                item.Flag_IsSelected = !item.Flag_IsSelected;
            }

            // The header state comes from the rows now in the grid. Example: 3 of 5 visible rows
            // checked gives Indeterminate, and 5 of 5 gives True. With an empty grid the zero test
            // comes first, so the result is False.
            int IsSelectedCount = 0;
            foreach (Model_Program_Installed item2 in DataGrid_Main.Items)
            {
                if (item2.Flag_IsSelected)
                {
                    IsSelectedCount++;
                }
            }

            if (IsSelectedCount == 0)
            {
                CheckBox_Main.Prop_ChechBoxState = EBoolState.False;
            }
            else if (IsSelectedCount == DataGrid_Main.Items.Count)
            {
                CheckBox_Main.Prop_ChechBoxState = EBoolState.True;
            }
            else
            {
                CheckBox_Main.Prop_ChechBoxState = EBoolState.Indeterminate;
            }
        }
    }
    private void CheckBox_Main_Click(object sender, RoutedEventArgs e)
    {
        // Only False clears the rows; True and Indeterminate both check every row. Only rows in
        // DataGrid_Main.Items change, so rows hidden by a search filter keep their state.
        if (CheckBox_Main.Prop_ChechBoxState == EBoolState.False)
        {
            foreach (Model_Program_Installed elem in DataGrid_Main.Items)
            {
                elem.Flag_IsSelected = false;
            }
        }
        else
        {
            foreach (Model_Program_Installed elem in DataGrid_Main.Items)
            {
                elem.Flag_IsSelected = true;
            }
        }
    }
    #endregion
    #region Корзина у программ, не выбранных чекбоксами
    /// <summary>
    /// Linear search over the generated row containers, comparing each row's DataContext by
    /// reference. A row that has been virtualized away has no container, so an off-screen row gives
    /// null.
    /// </summary>
    private static DataGridRow GetRow(DataGrid dataGrid, Model_Program_Installed program)
    {
        for (int i = 0; i < dataGrid.Items.Count; i++)
        {
            DataGridRow row = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(i);
            if (row != null && row.DataContext == program)
            {
                return row;
            }
        }
        return null;
    }
    /// <summary>
    /// Hooks the delete button of a row made by the grid's template. Loaded comes again when a row
    /// is re-attached, so the handler is removed before it is added.
    /// </summary>
    private void Row_DeleteButton_Loaded(object sender, RoutedEventArgs e)
    {
        // Same layout rule as the check box hook: the Component_Common_ButtonM must be the Grid's
        // first child.
        var button = (Component_Common_ButtonM)((Grid)sender).Children[0];
        button.Ev_Button_Click -= Row_Delete_Click;
        button.Ev_Button_Click += Row_Delete_Click;
    }
    private void Row_Delete_Click(object sender, RoutedEventArgs e)
    {
        if (sender is Component_Common_ButtonM component_Common_ButtonM)
        {
            // The button's DataContext is the row's model, so the program comes from the clicked
            // row and not from the grid's selection.
            object selectedItem = component_Common_ButtonM.DataContext;

            if (selectedItem is Model_Program_Installed programToRemove)
            {
                //Первый модал
                Pages_Modal_ExtendedModal pages_Modal_Standart_Remove = new()
                {
                    Prop_TitleText = "Вы уверены, что хотие удалить эту программу?",
                    Prop_ContentText = programToRemove.ProgramName,
                    Prop_OkText = "Да",
                    Prop_CancelText = "Отменить"

                };

                // Cancel only closes the dialog; nothing is uninstalled.
                pages_Modal_Standart_Remove.Ev_Cancel += (d, o) =>
                {
                    _mainWindow.Dialog_Close();
                };

                pages_Modal_Standart_Remove.Ev_Ok += (o, e) =>
                {
                    // The uninstall runs synchronously inside the Ok handler, and its bool result
                    // chooses between the success path and the error path.
                    bool free = Corr_Programms.UnustallProgramm(programToRemove.ProgramName, programToRemove.UninstallString);
                    if (free)
                    {
                        //Закрываем первый модал
                        _mainWindow.Dialog_Close();

                        //Закрытие строки в в таблице
                        DataGridRow programRow = GetRow(DataGrid_Main, programToRemove);
                        // The collapse and removal need a realized row container, which GetRow
                        // returns only for generated rows.
                        if (programRow != null)
                        {
                            // Shrinks the row from its current rendered height to 0 over 0.5 s
                            // before it is removed.
                            DoubleAnimation animation = new DoubleAnimation
                            {
                                From = programRow.ActualHeight,
                                To = 0,
                                Duration = TimeSpan.FromSeconds(0.5),
                                EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseInOut }
                            };


                            // Removal waits for the animation to finish so the row stays visible
                            // while it shrinks. Setting ItemsSource to null and back makes the
                            // grid regenerate its rows, which discards the container whose Height
                            // the animation holds at 0.
                            animation.Completed += (s, a) =>
                            {
                                _list_Data.Remove(programToRemove);

                                DataGrid_Main.ItemsSource = null;
                                DataGrid_Main.ItemsSource = _list_Data;

                            };

                            programRow.BeginAnimation(FrameworkElement.HeightProperty, animation);

                            // The header check box is set to False as soon as the collapse starts.
                            CheckBox_Main.Prop_ChechBoxState = EBoolState.False;

                            Pages_Modal_StandartModal pages_Modal_Sucsess_Delete = new()
                            {

                                Prop_Title = "Удалена программа",
                                Prop_Content = programToRemove.ProgramName,
                                Prop_ButtonText = "Закрыть"
                            };

                            pages_Modal_Sucsess_Delete.Ev_Click += (n, x) =>
                            {
                                _mainWindow.Dialog_Close();
                            };


                            _mainWindow.ModalDialog_Open(pages_Modal_Sucsess_Delete);


                        }
                    }
                    else
                    {
                        Pages_Modal_StandartModal pages_Modal_Sucsess_Error = new()
                        {

                            Prop_Title = "Возникла ошибка при удалении",
                            Prop_Content = "Система блокировала удаление данной программы, удаление невозможно.",
                            Prop_ButtonText = "Закрыть"
                        };

                        pages_Modal_Sucsess_Error.Ev_Click += (m, x) =>
                        {
                            _mainWindow.Dialog_Close();
                        };

                        _mainWindow.ModalDialog_Open(pages_Modal_Sucsess_Error);
                    }
                };
                _mainWindow.ModalDialog_Open(pages_Modal_Standart_Remove);
            }
        }
    }
    #endregion
    #region Кнопка удаления выбранных программ
    /// <summary>
    /// Depth-first walk of the visual tree under parent that collects every descendant of type T,
    /// including matches nested inside other matches. The parent itself is not tested.
    /// </summary>
    private List<T> FindVisualChildren<T>(DependencyObject parent) where T : DependencyObject
    {
        var children = new List<T>();
        int childCount = VisualTreeHelper.GetChildrenCount(parent);

        for (int i = 0; i < childCount; i++)
        {
            DependencyObject child = VisualTreeHelper.GetChild(parent, i);
            if (child != null)
            {
                T typedChild = child as T;
                if (typedChild != null)
                {
                    children.Add(typedChild);
                }

                children.AddRange(FindVisualChildren<T>(child));
            }
        }

        return children;
    }
    private void Button_Delele_Selected_Click(object sender, RoutedEventArgs e)
    {
        // Prop_GetChecked rebuilds its list on every read, so it is built twice here from the same
        // rows.
        if (Prop_GetChecked.Count > 0)
        {
            //Первый модал
            List<string> programms = Prop_GetChecked.Select(b => b.ProgramName).ToList();

            Pages_Modal_ExtendedModal pages_Modal_Multi_Remove = new()
            {
                Prop_TitleText = "Вы уверены, что хотие удалить эти программы?",
                Prop_ContentText = string.Join(", ", programms),
                Prop_OkText = "Да",
                Prop_CancelText = "Отменить"

            };

            //Ev_Cancel
            pages_Modal_Multi_Remove.Ev_Cancel += (p, t) =>
            {
                _mainWindow.Dialog_Close();
            };
            //Ev_Ok
            pages_Modal_Multi_Remove.Ev_Ok += async (x, u) =>
            {
                // Both lists are filled by the Ev_Done handler and read by the summary built after
                // the delay below.
                List<string> list_deleted = [];
                List<string> list_non_deleted = [];

                _mainWindow.Dialog_Close();

                // The progress dialog opens with Prop_Value already at 100.
                Pages_Modals_ProgressBarModal pages_Modal_Progress_Delete = new()
                {
                    Prop_Title = "Удаление:",

                    Prop_Content = string.Join(", ", programms),
                    Prop_ButtonText = "Закрыть",
                    Prop_Value = 100
                };

                pages_Modal_Progress_Delete.Ev_Cancel += (i, m) =>
                {
                    _mainWindow.Dialog_Close();
                };

                // The uninstalling happens here, when the progress dialog reports done, not when
                // Ok is pressed.
                pages_Modal_Progress_Delete.Ev_Done += (n, o) =>
                {

                    CheckBox_Main.Prop_ChechBoxState = EBoolState.False;

                    foreach (Model_Program_Installed row in DataGrid_Main.Items)
                    {
                        // ContainerFromItem returns null for rows that are not realized, and those
                        // rows are skipped.
                        DataGridRow programRow = (DataGridRow)DataGrid_Main.ItemContainerGenerator.ContainerFromItem(row);

                        if (programRow != null)
                        {
                            //Поиск всех кнопок в строке
                            var allButtonsInRow = FindVisualChildren<Component_Table_CheckBox>(programRow);

                            foreach (Component_Table_CheckBox button in allButtonsInRow)
                            {
                                // Which programs are uninstalled depends on each row check box's
                                // Prop_State in the visual tree, not on the model's
                                // Flag_IsSelected.
                                if (button.Prop_State == true)
                                {

                                    //тут работа по закрытию программы
                                    bool flag_isDeleted = Corr_Programms.UnustallProgramm(row.ProgramName, row.UninstallString);
                                    if (flag_isDeleted)
                                    {
                                        list_deleted.Add(row.ProgramName);
                                        CheckBox_Main.Prop_ChechBoxState = EBoolState.False;
                                    }
                                    else
                                    {
                                        list_non_deleted.Add(row.ProgramName);
                                    }

                                    object selectedItem = button.DataContext;

                                    if (selectedItem is Model_Program_Installed programToRemove)
                                    {
                                        //закрытие программы

                                        DoubleAnimation animation = new DoubleAnimation
                                        {
                                            From = programRow.ActualHeight,
                                            To = 0,
                                            Duration = TimeSpan.FromSeconds(0.5),
                                            EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseInOut }
                                        };

                                        // Same order as the single delete: the row is removed and
                                        // the grid rebound only after the collapse finishes.
                                        animation.Completed += (s, a) =>
                                        {
                                            _list_Data.Remove(programToRemove);

                                            DataGrid_Main.ItemsSource = null;
                                            DataGrid_Main.ItemsSource = _list_Data;

                                        };

                                        programRow.BeginAnimation(FrameworkElement.HeightProperty, animation);
                                    }

                                }
                            }
                        }

                    }
                };
                _mainWindow.ModalDialog_Open(pages_Modal_Progress_Delete);//Второй модал


                //Первый не завершенный долгой задачей процесс
                await Task.Delay(2000);
                // Example: A and B deleted and C failed gives "Удаленные программы: A,B", then
                // "\n\r", then "Не удаленные программы: C". With both lists empty the text stays
                // "".
                string del_str = "";
                if (list_deleted.Count > 0)
                {
                    del_str = "Удаленные программы: ";
                    foreach (string elem in list_deleted)
                    {
                        del_str += elem + ",";
                    }
                    // [..^1] removes the trailing comma added by the loop. The Count check above
                    // ensures the string is not empty at this point.
                    del_str = del_str[..^1];//Удаление последней запятой
                }

                if (list_non_deleted.Count > 0)
                {
                    if (del_str != "" || del_str != string.Empty)
                    {
                        del_str += "\n\r";
                    }
                    del_str += "Не удаленные программы: ";
                    foreach (string elem in list_non_deleted)
                    {
                        del_str += elem + ",";
                    }
                    del_str = del_str[..^1];//Удаление последней запятой
                }

                Pages_Modal_StandartModal pages_Modal_Sucsess_Delete = new()
                {
                    Prop_Title = "Программы удалены",
                    Prop_Content = del_str,
                    Prop_ButtonText = "Закрыть"

                };

                pages_Modal_Sucsess_Delete.Ev_Click += (o, p) =>
                {
                    _mainWindow.Dialog_Close();
                };

                _mainWindow.ModalDialog_Open(pages_Modal_Sucsess_Delete);//Третий модал  
            };
            _mainWindow.ModalDialog_Open(pages_Modal_Multi_Remove);
        }
        else
        {
            Pages_Modal_StandartModal pages_Modal_Sucsess_Nothing_Selected = new()
            {
                Prop_Title = "Ничего не выбрано",
                Prop_Content = "Выберите хотя бы один элемент",
                Prop_ButtonText = "Закрыть"

            };

            pages_Modal_Sucsess_Nothing_Selected.Ev_Click += (n, m) =>
            {
                _mainWindow.Dialog_Close();
            };

            _mainWindow.ModalDialog_Open(pages_Modal_Sucsess_Nothing_Selected);
        }
    }
    #endregion
    #region Сортировка
    /// <summary>
    /// Puts every header back to Default so that afterwards only the clicked header shows a
    /// direction.
    /// </summary>
    private void SetDefaultSort()
    {
        Table_Header_ProgramName.Prop_Sort = ESort.Default;
        Table_Header_InstallDate.Prop_Sort = ESort.Default;
        Table_Header_Size.Prop_Sort = ESort.Default;
    }
    /// <summary>
    /// Matches the clicked header by its Name against the three known headers and maps its
    /// Prop_Sort to _esort. AtoZ and ZtoA select a direction, and any other state clears the sort
    /// to _NotSet.
    /// </summary>
    private void Sort_Click(object sender, RoutedEventArgs e)
    {
        if (sender is Component_Table_SortHeader componentSwitcher)
        {
            switch (componentSwitcher.Name)
            {
                case string smName when smName == Table_Header_ProgramName.Name:
                    if (Table_Header_ProgramName.Prop_Sort == ESort.AtoZ)//2
                    {
                        // SetDefaultSort also resets the clicked header, so its state is written
                        // back right after.
                        SetDefaultSort();
                        _esort = ESortColumn.Name;
                        componentSwitcher.Prop_Sort = ESort.AtoZ;
                    }
                    else if (Table_Header_ProgramName.Prop_Sort == ESort.ZtoA)//1
                    {
                        SetDefaultSort();
                        _esort = ESortColumn.Name_Desc;
                        componentSwitcher.Prop_Sort = ESort.ZtoA;
                    }
                    else
                    {
                        SetDefaultSort();
                        _esort = ESortColumn._NotSet;
                    }
                    break;
                case string smName when smName == Table_Header_InstallDate.Name:
                    //Обработка текущего компонента
                    if (Table_Header_InstallDate.Prop_Sort == ESort.AtoZ)//2
                    {
                        SetDefaultSort();
                        _esort = ESortColumn.InstallDate;
                        componentSwitcher.Prop_Sort = ESort.AtoZ;
                    }
                    else if (Table_Header_InstallDate.Prop_Sort == ESort.ZtoA)//1
                    {
                        SetDefaultSort();
                        _esort = ESortColumn.InstallDate_Desc;
                        componentSwitcher.Prop_Sort = ESort.ZtoA;
                    }
                    else
                    {
                        SetDefaultSort();
                        _esort = ESortColumn._NotSet;
                    }

                    break;
                case string smName when smName == Table_Header_Size.Name:
                    //Обработка текущего компонента
                    if (Table_Header_Size.Prop_Sort == ESort.AtoZ)//2
                    {
                        SetDefaultSort();
                        // For this header, AtoZ selects Size_Desc and ZtoA selects Size.
                        _esort = ESortColumn.Size_Desc;
                        componentSwitcher.Prop_Sort = ESort.AtoZ;
                    }
                    else if (Table_Header_Size.Prop_Sort == ESort.ZtoA)//1
                    {
                        SetDefaultSort();
                        _esort = ESortColumn.Size;
                        componentSwitcher.Prop_Sort = ESort.ZtoA;
                    }
                    else
                    {
                        SetDefaultSort();
                        _esort = ESortColumn._NotSet;
                    }

                    break;
                default:
                    // Any other sender name shows an error box and leaves _esort unchanged.
                    MessageBox.Show("Ошибка");
                    break;
            }
            e.Handled = true;
        }
        // Runs even when sender is not a Component_Table_SortHeader. Binding the full list again
        // drops any search filter.
        _list_Data = SortList(_list_Data);
        DataGrid_Main.ItemsSource = _list_Data;
    }

    /// <summary>
    /// The result is always a new collection and SourceList is never reordered in place. With
    /// _NotSet, the rows of SourceList are returned in the original order.
    /// </summary>
    private ObservableCollection<Model_Program_Installed> SortList(ObservableCollection<Model_Program_Installed> SourceList)
    {
        // Every branch except _NotSet wraps SourceList in a LINQ ordering. OrderBy is stable, so
        // rows with equal keys keep their relative order from SourceList.
        IEnumerable<Model_Program_Installed> temp_list = SourceList;
        switch (_esort)
        {
            // This branch takes the order from _list_Data_NotSorted and the rows from SourceList, so
            // rows removed from _list_Data after an uninstall stay out.
            case ESortColumn._NotSet:
                ObservableCollection<Model_Program_Installed> list = new();
                foreach (Model_Program_Installed item in _list_Data_NotSorted)
                {
                    Model_Program_Installed _item = item;
                    // Checks each arrival-order row against SourceList with Contains, which takes
                    // time that grows with n times n for n rows.
                    if (SourceList.Contains(_item))
                        list.Add(_item);
                }
                return list;
            case ESortColumn.ID:
                temp_list = temp_list.OrderBy(x => x.ID);
                break;
            case ESortColumn.ID_Desc:
                temp_list = temp_list.OrderByDescending(x => x.ID);
                break;
            case ESortColumn.Name:
                temp_list = temp_list.OrderBy(x => x.ProgramName);
                break;
            case ESortColumn.Name_Desc:
                temp_list = temp_list.OrderByDescending(x => x.ProgramName);
                break;
            case ESortColumn.InstallDate:
                temp_list = temp_list.OrderBy(x => x.ProgramInstallDate_Sort);
                break;
            case ESortColumn.InstallDate_Desc:
                temp_list = temp_list.OrderByDescending(x => x.ProgramInstallDate_Sort);
                break;
            case ESortColumn.Size:
                temp_list = temp_list.OrderBy(x => x.ProgramSize_Sort);
                break;
            case ESortColumn.Size_Desc:
                temp_list = temp_list.OrderByDescending(x => x.ProgramSize_Sort);
                break;
        }

        // Copies the ordering into a new collection so the grid binds to a concrete list and not
        // to a deferred query.
        var collection = new ObservableCollection<Model_Program_Installed>();
        foreach (var item in temp_list)
        {
            Model_Program_Installed _item = item;
            collection.Add(_item);
        }
        return collection;
    }
    #endregion
    #region Таблица. Изменение строки под выделенной программой и сохранение предыдущего состояния строк при перезагрузки таблицы
    private void DataGrid_Main_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Clears every row's RowColor, then colors only the grid's CurrentItem with
        // BrandGreen05_Brush. Prop_List_Programms looks for that brush to keep the highlight after
        // a reload.
        if (sender is DataGrid dataGrid)
        {
            foreach (Model_Program_Installed item in _list_Data)
            {
                item.RowColor = new SolidColorBrush();
            }

            Model_Program_Installed? selectedItem = dataGrid.CurrentItem as Model_Program_Installed;
            if (selectedItem != null)
            {
                selectedItem.RowColor = (SolidColorBrush)FindResource("BrandGreen05_Brush");
            }
        }
    }
    #endregion
    #region Кнопки поиска, вставки и удаления
    #region Пауза
    private void Button_Pause_Click(object sender, RoutedEventArgs e)
    {
        if (Button_Pause.Prop_Enabled)
        {//Пауза

            // Prop_Enabled true stops the shared refresh timer, and false starts it again.
            MainWindow.Data_Timer_Programms_Installed.Stop();
        }
        else
        {//Не нажата

            MainWindow.Data_Timer_Programms_Installed.Start();
        }
    }
    #endregion
    #region Обновить
    /// <summary>
    /// The overlay is shown and faded in, the timer is asked for one run, and after about 1 s the
    /// overlay fades out and is hidden 300 ms later. These waits are fixed and do not depend on
    /// when the refresh finishes.
    /// </summary>
    private async void Button_Refresh_Click(object sender, RoutedEventArgs e)
    {
        Border_ReloadAnimation.Visibility = Visibility.Visible;
        Border_ReloadAnimation.BeginAnimation(OpacityProperty, Animation_OpacityIn);

        MainWindow.Data_Timer_Programms_Installed.Start_Once();

        await Task.Delay(1000);
        Border_ReloadAnimation.BeginAnimation(OpacityProperty, Animation_OpacityOut);

        await Task.Delay(300);
        Border_ReloadAnimation.Visibility = Visibility.Hidden;
    }
    #endregion
    #region Скролл
    private void Button_Up_Click(object sender, RoutedEventArgs e)
    {
        if (DataGrid_Main.Items.Count > 0)
        {
            // Takes the DataGrid's first visual child as a Decorator whose Child is the
            // ScrollViewer. With a different template the checks fail and the button does nothing.
            var scrollViewer = VisualTreeHelper.GetChild(DataGrid_Main, 0) as Decorator;
            if (scrollViewer != null)
            {
                if (scrollViewer.Child is ScrollViewer sv)
                {
                    // UpdateLayout brings VerticalOffset up to date before the relative step is
                    // applied.
                    sv.UpdateLayout();
                    // Moves up by 10 in the ScrollViewer's units: items when content scrolling is
                    // on, device-independent pixels otherwise. ScrollViewer keeps the offset
                    // within its scrollable range.
                    sv.ScrollToVerticalOffset(sv.VerticalOffset - 10);
                }
            }
        }
    }
    private void Button_Down_Click(object sender, RoutedEventArgs e)
    {
        if (DataGrid_Main.Items.Count > 0)
        {
            var scrollViewer = VisualTreeHelper.GetChild(DataGrid_Main, 0) as Decorator;
            if (scrollViewer != null)
            {
                if (scrollViewer.Child is ScrollViewer sv)
                {
                    sv.UpdateLayout();
                    // Moves down by 10 in the same units as the up button.
                    sv.ScrollToVerticalOffset(sv.VerticalOffset + 10);
                }
            }
        }
    }
    private void Button_LiftTop_Click(object sender, RoutedEventArgs e)
    {
        if (DataGrid_Main.Items.Count > 0)
        {
            var scrollViewer = VisualTreeHelper.GetChild(DataGrid_Main, 0) as Decorator;
            if (scrollViewer != null)
            {
                if (scrollViewer.Child is ScrollViewer sv)
                {
                    sv.UpdateLayout();
                    sv.ScrollToVerticalOffset(0);
                }
            }
        }
    }
    private void Button_LiftDown_Click(object sender, RoutedEventArgs e)
    {
        if (DataGrid_Main.Items.Count > 0)
        {
            var scrollViewer = VisualTreeHelper.GetChild(DataGrid_Main, 0) as Decorator;
            if (scrollViewer != null)
            {
                if (scrollViewer.Child is ScrollViewer sv)
                {
                    sv.UpdateLayout();
                    sv.ScrollToVerticalOffset(sv.ActualHeight);
                }
            }
        }
    }
    #endregion
    #region Поиск по таблице
    private void Comp_Search_Ev_TextChanged(object sender, RoutedEventArgs e)
    {
        // A search runs only for text that is not blank and is not the literal "Поиск". While a
        // search is active the refresh timer is stopped, so a timed reload does not rebind the
        // full list over the filtered view.
        if (!string.IsNullOrWhiteSpace(Comp_Search.Prop_text) && Comp_Search.Prop_text != "Поиск")
        {
            MainWindow.Data_Timer_Programms_Installed.Stop();


            // Binds a lazy LINQ query that matches anywhere in ProgramName, ignoring case under
            // the current culture. The grid is then bound to a plain sequence rather than
            // _list_Data, so row removals from _list_Data appear only after the grid is rebound.
            DataGrid_Main.ItemsSource = _list_Data
                .Where(x => x.ProgramName.Contains(Comp_Search.Prop_text, StringComparison.CurrentCultureIgnoreCase));
        }
        else
        {
            // Blank text, or the literal "Поиск", restarts the timer and rebinds the full sorted
            // list.
            MainWindow.Data_Timer_Programms_Installed.Start();
            DataGrid_Main.ItemsSource = _list_Data;
        }
    }
    #endregion
    #endregion
}
