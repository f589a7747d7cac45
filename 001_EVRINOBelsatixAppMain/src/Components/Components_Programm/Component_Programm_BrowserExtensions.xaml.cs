#pragma warning disable CS8602

using BrowserExtensions.Models.Enums;
using ExtensionsControl.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using EVRINO.Belsatix.App.Main.Components.Components_Table;
using EVRINO.Belsatix.App.Main.Models;
using EVRINO.Belsatix.App.Main.Models.Models_Enums;
using EVRINO.Belsatix.App.Main.Pages.Modals;

namespace EVRINO.Belsatix.App.Main.Components.Components_Programm;

public partial class Component_Programm_BrowserExtensions : UserControl
{
    #region Свойства

    // Текущий экземпляр главного окна
    private MainWindow _mainWindow
    {
        // Returns the window that hosts this control, and otherwise the first MainWindow among the
        // application's open windows, or null when there is none. Every dialog opened or closed
        // below goes through this getter, so a MainWindow must be open when those handlers run.
        get
        {
            // Пытаемся получить окно напрямую, если дочерний компонент находится внутри него
            if (Window.GetWindow(this) is MainWindow mw)
                return mw;

            // Если не найдено — ищем среди всех открытых окон приложения
            var mainWindow = Application.Current.Windows
                .OfType<MainWindow>()
                .FirstOrDefault();

            return mainWindow;
        }
    }

    // Список предыдущих данных для сравнения и обновления списка расширений
    private ObservableCollection<Model_BrowserExtension> _list_Data_prevous = new();

    // Основной список отображённых расширений в DataGrid
    private ObservableCollection<Model_BrowserExtension> _list_Data = new();

    // Список расширений без сортировки (исходное состояние)
    private ObservableCollection<Model_BrowserExtension> _list_Data_NotSorted = new();

    // Промежуточный список выбранных (чекнутых) расширений
    private List<Model_BrowserExtension> _list_Checked = new();

    // Возвращает список всех выбранных расширений в DataGrid
    public List<Model_BrowserExtension> Prop_GetChecked
    {
        // Reads DataGrid_Main.Items, which holds only the matching rows while a search is active,
        // so checked rows hidden by the search are not returned. The same _list_Checked instance
        // is cleared and refilled on every read, so a list a caller keeps is overwritten by the
        // next read.
        get
        {
            _list_Checked.Clear();

            foreach (Model_BrowserExtension programm in DataGrid_Main.Items)
                if (programm.Flag_IsSelected)
                    _list_Checked.Add(programm);

            return _list_Checked;
        }
    }

    // Поля для работы с расширениями разных браузеров
    private Helper_BrowserChrome_Extentions helper_BrowserChrome_Extentions;
    private Helper_BrowserEdge_Extentions helper_BrowserEdge_Extentions;
    private Helper_BrowserFirefox_Extentions helper_BrowserFirefox_Extentions;
    private Helper_BrowserOpera_Extentions helper_BrowserOpera_Extentions;
    private Helper_BrowserYandex_Extentions helper_BrowserYandex_Extentions;

    // Анимации для плавного появления и исчезания элемента
    public DoubleAnimation Animation_OpacityIn;
    /// <summary>
    /// The fade-out lasts 0.4 s. Button_Refresh_Click sets the overlay to Hidden 0.3 s after
    /// starting it.
    /// </summary>
    public DoubleAnimation Animation_OpacityOut;

    // Идентификатор текущего выделенного расширения
    private int SelectedID { get; set; }

    // Текущее состояние сортировки
    private ESortColumn _esort { get; set; }

    public Component_Programm_BrowserExtensions()
    {
        // InitializeComponent must run first because it creates DataGrid_Main, CheckBox_Main, the
        // sort headers and the other named controls that every handler and property here uses.
        InitializeComponent();

        // The five helpers are created once and reused by GetExtensions and by every enable or
        // disable call, so all of them share one instance per browser.
        helper_BrowserChrome_Extentions = new();
        helper_BrowserEdge_Extentions = new();
        helper_BrowserFirefox_Extentions = new();
        helper_BrowserOpera_Extentions = new();
        helper_BrowserYandex_Extentions = new();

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

    // Перечисление возможных колонок для сортировки
    public enum ESortColumn
    {
        /// <summary>
        /// With _NotSet, SortList returns the order in which the last list arrived, taken from
        /// _list_Data_NotSorted. Every other column has an ascending member and a _Desc member.
        /// </summary>
        _NotSet = 0,
        ID = 3,
        ID_Desc = 4,
        Name = 7,
        Name_Desc = 8,
        InstallDate = 11,
        InstallDate_Desc = 12,
        Size = 15,
        Size_Desc = 16
    }

    // Свойство для установки списка программ и отображения их в DataGrid
    public List<BrowserExtensions.Models.Model_BrowserExtension_BE> Prop_List_Programms
    {
        // Each assignment first snapshots the current rows. A non-empty list then replaces the
        // rows, re-sorts them and rebinds the grid, while a null or empty list leaves the table as
        // it was.
        set
        {
            // Copies the row references out of _list_Data before it is cleared, so the loop below
            // can still see which rows were checked or green. Only references are copied, so the
            // snapshot holds the same row objects.
            ObservableCollection<Model_BrowserExtension> p_List_Data_Previous = new();

            // Создаём копию текущего списка для сравнения
            foreach (Model_BrowserExtension pogram in _list_Data)
            {
                Model_BrowserExtension add = pogram;
                p_List_Data_Previous.Add(add);
            }

            _list_Data_prevous = p_List_Data_Previous;

            // For a null or empty value, only _list_Data_prevous has been replaced. _list_Data,
            // _list_Data_NotSorted and the grid are left untouched.
            if (value != null && value.Count > 0)
            {
                // Если значение не равно null и не пусто

                int index = 0;

                _list_Data.Clear();

                // Добавление программ в список
                foreach (BrowserExtensions.Models.Model_BrowserExtension_BE elem in value)
                {
                    // Если объект не равен null
                    if (elem != null)
                    {
                        // Определяем состояние выделения
                        bool p_IsSelected = false;
                        // Используем селектор цвета по умолчанию
                        Brush p_SelectorColor = new SolidColorBrush();

                        // Previous rows are matched by ID. A row that was checked stays checked,
                        // and a row whose RowColor was the green resource stays green. The
                        // previous IDs are row numbers given out by this setter, while elem.ID is
                        // taken from the incoming model.
                        if (_list_Data_prevous.Count > 0)
                        {
                            Model_BrowserExtension? p_Was_Selected = _list_Data_prevous.Where(x => x.ID == elem.ID && x.Flag_IsSelected).FirstOrDefault();

                            if (p_Was_Selected is not null)
                            {
                                p_IsSelected = true;
                            }

                            // Brush has no == overload, so this compares references. It matches
                            // rows whose RowColor was assigned from this same resource lookup, as
                            // DataGrid_Main_SelectionChanged does.
                            Model_BrowserExtension? p_Was_Green = _list_Data_prevous.Where(x => x.ID == elem.ID && x.RowColor == (SolidColorBrush)FindResource("BrandGreen05_Brush")).FirstOrDefault();

                            if (p_Was_Green is not null)
                            {
                                p_SelectorColor = (SolidColorBrush)FindResource("BrandGreen05_Brush");
                            }
                        }

                        // IDs are 1-based positions among the non-null incoming items. For
                        // incoming [A, null, B], A gets ID 1 and B gets ID 2. Row check boxes find
                        // their row through this ID in CheckBox_Row_Click.
                        index++;

                        Model_BrowserExtension item = new()
                        {
                            ID = index,
                            Name = elem.Name,
                            Profile = elem.Profile,
                            Decriptions = elem.Decriptions,
                            Srx = elem.Srx,
                            Version = elem.Version,
                            Browser = elem.Browser,
                            EBrowser = elem.EBrowser,
                            isEnabled = elem.isEnabled,
                            Flag_IsSelected = p_IsSelected,
                            RowColor = p_SelectorColor
                        };

                        _list_Data.Add(item);
                    }
                }

                // Добавляем все программы в коллекцию

                ObservableCollection<Model_BrowserExtension> p_ListData_NotSorted = new();

                // _list_Data_NotSorted keeps the incoming order, which is enabled extensions first
                // and then disabled ones when the list comes from GetExtensions. SortList copies
                // it back whenever no sort is chosen.
                foreach (Model_BrowserExtension add in _list_Data)
                {
                    Model_BrowserExtension item = add;
                    p_ListData_NotSorted.Add(item);
                }

                _list_Data_NotSorted = p_ListData_NotSorted;

                // SortList returns a new collection, so _list_Data is replaced rather than
                // reordered, and it shares its row objects with _list_Data_NotSorted. The search
                // text is not applied again here, so the grid shows every row after this
                // assignment.
                _list_Data = SortList(_list_Data);

                // Привязка коллекции к таблице через ItemsSource
                DataGrid_Main.ItemsSource = _list_Data;
            }
        }
    }

    // Установка высоты таблицы
    public double Prop_Height
    {
        set
        {
            DataGrid_Main.Height = value;
        }
    }

    #endregion

    #region Загрузка расширений из браузеров

    // Метод для получения списка установленных расширений браузеров и маппинга в унифицированный формат
    private List<BrowserExtensions.Models.Model_BrowserExtension_BE> GetExtensions()
    {
        // Создаём список для хранения расширений из всех браузеров
        List<BrowserExtensions.Models.Model_BrowserExtension_BE> p_list = new();

        // ==================== Получение включённых расширений ====================

        List<BrowserExtensions.Models.Model_BrowserExtension_BE> p_e_Chrome = helper_BrowserChrome_Extentions.GetExtensions_Enabled();
        // The result has a fixed order: the enabled extensions of Chrome, Edge, Firefox, Opera and
        // Yandex, then the disabled ones in the same browser order. Row IDs and the unsorted view
        // follow this order. A null list from any helper makes AddRange throw, and
        // Button_Refresh_Click reports that in its catch.
        p_list.AddRange(p_e_Chrome);

        List<BrowserExtensions.Models.Model_BrowserExtension_BE> p_e_Edge = helper_BrowserEdge_Extentions.GetExtensions_Enabled();
        p_list.AddRange(p_e_Edge);

        List<BrowserExtensions.Models.Model_BrowserExtension_BE> p_e_Firefox = helper_BrowserFirefox_Extentions.GetExtensions_Enabled();
        p_list.AddRange(p_e_Firefox);

        List<BrowserExtensions.Models.Model_BrowserExtension_BE> p_e_Opera = helper_BrowserOpera_Extentions.GetExtensions_Enabled();
        p_list.AddRange(p_e_Opera);

        List<BrowserExtensions.Models.Model_BrowserExtension_BE> p_e_Yandex = helper_BrowserYandex_Extentions.GetExtensions_Enabled();
        p_list.AddRange(p_e_Yandex);


        List<BrowserExtensions.Models.Model_BrowserExtension_BE> p_e_Chrome_Disabled = helper_BrowserChrome_Extentions.GetExtensions_Disabled();
        p_list.AddRange(p_e_Chrome_Disabled);

        List<BrowserExtensions.Models.Model_BrowserExtension_BE> p_e_Edge_Disabled = helper_BrowserEdge_Extentions.GetExtensions_Disabled();
        p_list.AddRange(p_e_Edge_Disabled);

        List<BrowserExtensions.Models.Model_BrowserExtension_BE> p_e_Firefox_Disabled = helper_BrowserFirefox_Extentions.GetExtensions_Disabled();
        p_list.AddRange(p_e_Firefox_Disabled);

        List<BrowserExtensions.Models.Model_BrowserExtension_BE> p_e_Opera_Disabled = helper_BrowserOpera_Extentions.GetExtensions_Disabled();
        p_list.AddRange(p_e_Opera_Disabled);

        List<BrowserExtensions.Models.Model_BrowserExtension_BE> p_e_Yandex_Disabled = helper_BrowserYandex_Extentions.GetExtensions_Disabled();
        p_list.AddRange(p_e_Yandex_Disabled);

        return p_list;
    }

    #endregion

    #region Операции с таблицей

    /// <summary>
    /// Hooks the check box of a row made by the grid's template. Loaded comes again when a row is
    /// re-attached, so the handler is removed before it is added.
    /// </summary>
    private void Row_CheckBox_Loaded(object sender, RoutedEventArgs e)
    {
        // The check box must be the first child of the template's Grid. Any other layout makes
        // these casts or the index throw when the row loads.
        var checkBox = (Component_Table_CheckBox)((Grid)sender).Children[0];
        checkBox.Ev_Click -= CheckBox_Row_Click;
        checkBox.Ev_Click += CheckBox_Row_Click;
    }

    // Обработчик нажатия чекбокса в строке таблицы
    private void CheckBox_Row_Click(object sender, RoutedEventArgs e)
    {
        // The row is found by matching the check box's Prop_IdName against the row IDs given out
        // by Prop_List_Programms, and that row's flag is then flipped. If no row matches, no flag
        // changes, but the header state below is still recomputed.
        if (_list_Data != null && sender is Component_Table_CheckBox checkBox)
        {
            // Устанавливаем состояние выделения для соответствующего расширения
            Model_BrowserExtension? p_ext = _list_Data.FirstOrDefault(p => checkBox.Prop_IdName == p.ID);

            if (p_ext != null)
            {
                p_ext.Flag_IsSelected = !p_ext.Flag_IsSelected;
            }

            // Проверяем состояние всех строк и обновляем главный чекбокс
            int p_Count = 0;

            // Counts checked rows in DataGrid_Main.Items, that is, only the rows visible under the
            // current search. With 4 visible rows, 0 checked gives False, 4 gives True and 2 gives
            // Indeterminate. An empty grid also ends in the False branch, because the zero test
            // comes first.
            foreach (Model_BrowserExtension programm in DataGrid_Main.Items)
            {
                if (programm.Flag_IsSelected) p_Count++;
            }

            if (p_Count == 0)
            {
                // Если ни одна строка не выбрана — снимаем главный чекбокс
                CheckBox_Main.Prop_ChechBoxState = EBoolState.False;
            }
            else if (p_Count == DataGrid_Main.Items.Count)
            {
                // Если все строки выбраны — задаём состояние True
                CheckBox_Main.Prop_ChechBoxState = EBoolState.True;
            }
            else
            {
                // Если только часть строк выбрана — частичное выделение
                CheckBox_Main.Prop_ChechBoxState = EBoolState.Indeterminate;
            }
        }
    }

    // Обработчик нажатия главного чекбокса таблицы
    private void CheckBox_Main_Click(object sender, RoutedEventArgs e)
    {
        // Если главный чекбокс выключен
        if (CheckBox_Main.Prop_ChechBoxState == EBoolState.False)
        {
            // Снимаем выделение со всех расширения
            foreach (Model_BrowserExtension programm in DataGrid_Main.Items)
            {
                // Only rows in DataGrid_Main.Items are changed, so rows hidden by the current
                // search keep their flags.
                programm.Flag_IsSelected = false;
            }
        }
        else // В противном случае выделяем все расширения
        {
            // Both True and Indeterminate reach this branch, so any header state other than False
            // checks every visible row.
            foreach (Model_BrowserExtension programm in DataGrid_Main.Items)
            {
                programm.Flag_IsSelected = true;
            }
        }
    }

    // Метод для поиска всех дочерних визуальных элементов заданного типа
    private List<T> FindVisualChildren<T>(DependencyObject parent) where T : DependencyObject
    {
        // Walks the tree depth-first in pre-order: a match is added before its own descendants,
        // and the walk continues inside a match, so nested elements of type T are found as well. A
        // parent with no visual children yields an empty list.
        var list = new List<T>();

        for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
        {
            var child = VisualTreeHelper.GetChild(parent, i);

            if (child != null)
            {
                if (child is T foundChild)
                {
                    list.Add(foundChild);
                }

                list.AddRange(FindVisualChildren<T>(child));
            }
        }

        return list;
    }

    #endregion

    #region Действия в таблице

    /// <summary>
    /// Hooks the on/off switch of a row made by the grid's template. Loaded comes again when a row
    /// is re-attached, so the handler is removed before it is added.
    /// </summary>
    private void Row_SwitchButton_Loaded(object sender, RoutedEventArgs e)
    {
        // The switch must be the first child of the template's Grid, the same layout rule as
        // Row_CheckBox_Loaded.
        var button = (Component_Table_ButtonSwitch)((Grid)sender).Children[0];
        button.Ev_Button_Click -= Row_Delete_Click;
        button.Ev_Button_Click += Row_Delete_Click;
    }

    // Переключение активности расширения в строке
    private void Row_Delete_Click(object sender, RoutedEventArgs e)
    {
        // Сохраняем ссылку на кнопку
        Component_Table_ButtonSwitch? p_ButtonToogle = sender as Component_Table_ButtonSwitch;

        if (p_ButtonToogle != null)
        {
            // The row model comes from the button's DataContext, the row the template bound it to.
            // A DataContext of any other type makes the click do nothing.
            object p_content = p_ButtonToogle.DataContext;

            Model_BrowserExtension? ext = p_content as Model_BrowserExtension;

            if (ext != null)
            {
                // Prop_State_Bool decides the direction: true offers to disable the extension and
                // false offers to enable it. Nothing is changed until Ok is pressed in the modal.
                if (p_ButtonToogle.Prop_State_Bool)
                {
                    Pages_Modal_ExtendedModal pages_Modal_ExtendedModal = new()
                    {
                        Prop_TitleText = "Вы уверены, что хотие отключить это расширение?",
                        Prop_ContentText = ext.Name,
                        Prop_OkText = "Да",
                        Prop_CancelText = "Отменить",
                    };

                    // Cancel only closes the dialog and leaves the row and the browser untouched.
                    pages_Modal_ExtendedModal.Ev_Cancel += (s, e) =>
                    {
                        _mainWindow.Dialog_Close();
                    };

                    pages_Modal_ExtendedModal.Ev_Ok += (s, e) =>
                    {
                        // The helper is chosen by EBrowser, and Firefox also needs the row's
                        // Profile. isEnabled is set only when the helper returns true, so a failed
                        // call leaves the row as it was. A browser value not listed here changes
                        // nothing, but the dialog still closes.
                        switch (ext.EBrowser)
                        {
                            case EBrowsers.Yandex:
                                if (helper_BrowserYandex_Extentions.DisableExtension_One(ext.Srx))
                                {
                                    ext.isEnabled = false;
                                }
                                break;
                            case EBrowsers.Opera:
                                if (helper_BrowserOpera_Extentions.DisableExtension_One(ext.Srx))
                                {
                                    ext.isEnabled = false;
                                }
                                break;
                            case EBrowsers.Edge:
                                if (helper_BrowserEdge_Extentions.DisableExtension_One(ext.Srx))
                                {
                                    ext.isEnabled = false;
                                }
                                break;
                            case EBrowsers.Chrome:
                                if (helper_BrowserChrome_Extentions.DisableExtension_One(ext.Srx))
                                {
                                    ext.isEnabled = false;
                                }
                                break;
                            case EBrowsers.Firefox:
                                if (helper_BrowserFirefox_Extentions.DisableExtension_One(ext.Srx, ext.Profile))
                                {
                                    ext.isEnabled = false;
                                }
                                break;
                        }

                        // Closing comes after the helper call, so the dialog stays open while the
                        // call runs on the UI thread.
                        _mainWindow.Dialog_Close();
                    };

                    // Both lambdas above capture ext and run later, when the user picks a button
                    // in the modal.
                    _mainWindow.ModalDialog_Open(pages_Modal_ExtendedModal, false);

                }
                else
                {
                    Pages_Modal_ExtendedModal pages_Modal_ExtendedModal = new()
                    {
                        Prop_TitleText = "Вы уверены, что хотие включить это расширение?",
                        Prop_ContentText = ext.Name,
                        Prop_OkText = "Да",
                        Prop_CancelText = "Отменить",
                    };

                    pages_Modal_ExtendedModal.Ev_Cancel += (s, e) =>
                    {
                        _mainWindow.Dialog_Close();
                    };

                    pages_Modal_ExtendedModal.Ev_Ok += (s, e) =>
                    {
                        // Mirrors the disable branch using EnableExtension_One, so isEnabled
                        // becomes true only when the helper reports success.
                        switch (ext.EBrowser)
                        {
                            case EBrowsers.Yandex:
                                if (helper_BrowserYandex_Extentions.EnableExtension_One(ext.Srx))
                                {
                                    ext.isEnabled = true;
                                }
                                break;
                            case EBrowsers.Opera:
                                if (helper_BrowserOpera_Extentions.EnableExtension_One(ext.Srx))
                                {
                                    ext.isEnabled = true;
                                }
                                break;
                            case EBrowsers.Edge:
                                if (helper_BrowserEdge_Extentions.EnableExtension_One(ext.Srx))
                                {
                                    ext.isEnabled = true;
                                }
                                break;
                            case EBrowsers.Chrome:
                                if (helper_BrowserChrome_Extentions.EnableExtension_One(ext.Srx))
                                {
                                    ext.isEnabled = true;
                                }
                                break;
                            case EBrowsers.Firefox:
                                if (helper_BrowserFirefox_Extentions.EnableExtension_One(ext.Srx, ext.Profile))
                                {
                                    ext.isEnabled = true;
                                }
                                break;
                        }

                        _mainWindow.Dialog_Close();
                    };

                    _mainWindow.ModalDialog_Open(pages_Modal_ExtendedModal, false);
                }
            }
        }
    }

    // Кнопка для изменения активности выбранных расширений
    private void Button_Delele_Selected_Click(object sender, RoutedEventArgs e)
    {
        // The checked rows are taken once from _list_Data, so the count, the names and the
        // toggled rows all come from the same set, including rows hidden by the search.
        var p_checked = _list_Data.Where(x => x.Flag_IsSelected).ToList();
        // With nothing checked, the else branch shows a notice instead of the confirmation dialog,
        // and no helper is called.
        if (p_checked.Count > 0)
        {
            // The names are joined with ", " for the dialog text, so checked rows named A and B
            // show as "A, B".
            var names = p_checked.Select(a => a.Name).ToList();

            Pages_Modal_ExtendedModal pages_Modal_ExtendedModal = new()
            {
                Prop_TitleText = "Вы уверены, что хотие изменить активность этих расширений?",
                Prop_ContentText = string.Join(", ", names),
                Prop_OkText = "Да",
                Prop_CancelText = "Отменить",
            };

            pages_Modal_ExtendedModal.Ev_Cancel += (s, e) =>
            {
                _mainWindow.Dialog_Close();
            };

            pages_Modal_ExtendedModal.Ev_Ok += (s, e) =>
            {
                // Here the dialog closes before the helpers run, whereas the single-row handler
                // closes after its call.
                _mainWindow.Dialog_Close();

                // Iterates the checked rows listed in the dialog, including those hidden by the
                // current search. Each selected row is flipped on its own: enabled
                // ones are disabled and disabled ones are enabled.
                foreach (var item in p_checked)
                {
                    // The flag is checked again when Ok is pressed, so a row unchecked after
                    // p_checked was taken is skipped.
                    if (item.Flag_IsSelected)
                    {

                        if (item.isEnabled == true)
                        {
                            // The per-row dispatch matches Row_Delete_Click: Firefox also passes
                            // Profile, and isEnabled flips only when the helper returns true. A
                            // failed row is left as it was, and the loop goes on to the next one.
                            switch (item.EBrowser)
                            {
                                case EBrowsers.Yandex:
                                    if (helper_BrowserYandex_Extentions.DisableExtension_One(item.Srx))
                                    {
                                        item.isEnabled = false;
                                    }
                                    break;
                                case EBrowsers.Opera:
                                    if (helper_BrowserOpera_Extentions.DisableExtension_One(item.Srx))
                                    {
                                        item.isEnabled = false;
                                    }
                                    break;
                                case EBrowsers.Edge:
                                    if (helper_BrowserEdge_Extentions.DisableExtension_One(item.Srx))
                                    {
                                        item.isEnabled = false;
                                    }
                                    break;
                                case EBrowsers.Chrome:
                                    if (helper_BrowserChrome_Extentions.DisableExtension_One(item.Srx))
                                    {
                                        item.isEnabled = false;
                                    }
                                    break;
                                case EBrowsers.Firefox:
                                    if (helper_BrowserFirefox_Extentions.DisableExtension_One(item.Srx, item.Profile))
                                    {
                                        item.isEnabled = false;
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            switch (item.EBrowser)
                            {
                                case EBrowsers.Yandex:
                                    if (helper_BrowserYandex_Extentions.EnableExtension_One(item.Srx))
                                    {
                                        item.isEnabled = true;
                                    }
                                    break;
                                case EBrowsers.Opera:
                                    if (helper_BrowserOpera_Extentions.EnableExtension_One(item.Srx))
                                    {
                                        item.isEnabled = true;
                                    }
                                    break;
                                case EBrowsers.Edge:
                                    if (helper_BrowserEdge_Extentions.EnableExtension_One(item.Srx))
                                    {
                                        item.isEnabled = true;
                                    }
                                    break;
                                case EBrowsers.Chrome:
                                    if (helper_BrowserChrome_Extentions.EnableExtension_One(item.Srx))
                                    {
                                        item.isEnabled = true;
                                    }
                                    break;
                                case EBrowsers.Firefox:
                                    if (helper_BrowserFirefox_Extentions.EnableExtension_One(item.Srx, item.Profile))
                                    {
                                        item.isEnabled = true;
                                    }
                                    break;
                            }
                        }
                    }
                }
            };

            _mainWindow.ModalDialog_Open(pages_Modal_ExtendedModal, false);
        }
        else
        {
            // The notice has one button, and its click only closes the dialog.
            Pages_Modal_StandartModal pages_Modal_StandartModal = new()
            {
                Prop_Title = "Ничего не выбрано",
                Prop_Content = "Выберите хотя бы один элемент",
                Prop_ButtonText = "Закрыть"
            };

            pages_Modal_StandartModal.Ev_Click += (s, e) =>
            {
                _mainWindow.Dialog_Close();
            };

            _mainWindow.ModalDialog_Open(pages_Modal_StandartModal, false);
        }
    }

    #endregion

    #region Сортировка

    // Установка всех заголовков в режим "без сортировки"
    private void SetDefaultSort()
    {
        // Resets all three sortable headers, including the one just clicked. Sort_Click therefore
        // sets the clicked header's state again afterwards.
        Table_Header_ProgramName.Prop_Sort = ESort.Default;
        Table_Header_Size.Prop_Sort = ESort.Default;
        Table_Header_InstallDate.Prop_Sort = ESort.Default;
    }

    // Обработчик нажатия на заголовки столбцов для сортировки
    private void Sort_Click(object sender, RoutedEventArgs e)
    {
        // Сохраняем ссылку на заголовок, по которому кликнули
        Component_Table_SortHeader? component = sender as Component_Table_SortHeader;

        if (component != null)
        {
            // Сравниваем имя кликнутого компонента с именами заголовков для выбора нужной сортировки
            switch (component.Name)
            {
                // Reads the clicked header's Prop_Sort. AtoZ picks the ascending order, ZtoA the
                // descending order, and any other value clears the sort and leaves every header at
                // Default.
                case string sortType when sortType == Table_Header_ProgramName.Name:

                    if (Table_Header_ProgramName.Prop_Sort == ESort.AtoZ)
                    {
                        SetDefaultSort();
                        _esort = ESortColumn.Name;
                        component.Prop_Sort = ESort.AtoZ;
                    }
                    else if (Table_Header_ProgramName.Prop_Sort == ESort.ZtoA)
                    {
                        SetDefaultSort();
                        _esort = ESortColumn.Name_Desc;
                        component.Prop_Sort = ESort.ZtoA;
                    }
                    else
                    {
                        SetDefaultSort();
                        _esort = ESortColumn._NotSet;
                    }

                    break;

                // The install-date header sorts by Browser, because SortList maps both InstallDate
                // members to x.Browser.
                case string sortType when sortType == Table_Header_InstallDate.Name:

                    if (Table_Header_InstallDate.Prop_Sort == ESort.AtoZ)
                    {
                        SetDefaultSort();
                        _esort = ESortColumn.InstallDate;
                        component.Prop_Sort = ESort.AtoZ;
                    }
                    else if (Table_Header_InstallDate.Prop_Sort == ESort.ZtoA)
                    {
                        SetDefaultSort();
                        _esort = ESortColumn.InstallDate_Desc;
                        component.Prop_Sort = ESort.ZtoA;
                    }
                    else
                    {
                        SetDefaultSort();
                        _esort = ESortColumn._NotSet;
                    }

                    break;

                // For the size header, AtoZ maps to Size_Desc and ZtoA maps to Size. Both order by
                // Version in SortList, descending and ascending respectively.
                case string sortType when sortType == Table_Header_Size.Name:

                    if (Table_Header_Size.Prop_Sort == ESort.AtoZ)
                    {
                        SetDefaultSort();
                        _esort = ESortColumn.Size_Desc;
                        component.Prop_Sort = ESort.AtoZ;
                    }
                    else if (Table_Header_Size.Prop_Sort == ESort.ZtoA)
                    {
                        SetDefaultSort();
                        _esort = ESortColumn.Size;
                        component.Prop_Sort = ESort.ZtoA;
                    }
                    else
                    {
                        SetDefaultSort();
                        _esort = ESortColumn._NotSet;
                    }

                    break;

                default:

                    // An unknown header name shows a message and leaves _esort as it was. The list
                    // below is still re-sorted with the old order.
                    MessageBox.Show("Ошибка");

                    break;
            }

            // Marks the routed event as handled so it stops bubbling to parent elements.
            e.Handled = true;
        }

        // Обновляем список
        DataGrid_Main.ItemsSource = SortList(_list_Data);
    }

    // Метод для сортировки списка программ согласно выбранному типу сортировки
    private ObservableCollection<Model_BrowserExtension> SortList(ObservableCollection<Model_BrowserExtension> SourceList)
    {
        // The order is chosen by the _esort field, not by a parameter. OrderBy is stable, so rows
        // with equal keys keep their order from SourceList.
        IEnumerable<Model_BrowserExtension> p_list = SourceList;

        switch (_esort)
        {
            case ESortColumn._NotSet:

                // _NotSet ignores SourceList and copies _list_Data_NotSorted, the order of the
                // last list passed to Prop_List_Programms.
                ObservableCollection<Model_BrowserExtension> p_default_list = new();

                foreach (Model_BrowserExtension add in _list_Data_NotSorted)
                {
                    Model_BrowserExtension item = add;
                    p_default_list.Add(item);
                }

                return p_default_list;

            case ESortColumn.ID:

                p_list = p_list.OrderBy(x => x.ID);

                break;

            case ESortColumn.ID_Desc:

                p_list = p_list.OrderByDescending(x => x.ID);

                break;

            case ESortColumn.Name:

                p_list = p_list.OrderBy(x => x.Name);

                break;

            case ESortColumn.Name_Desc:

                p_list = p_list.OrderByDescending(x => x.Name);

                break;

            case ESortColumn.InstallDate:

                // InstallDate orders rows by Browser, using that property's default comparer.
                p_list = p_list.OrderBy(x => x.Browser);

                break;

            case ESortColumn.InstallDate_Desc:

                p_list = p_list.OrderByDescending(x => x.Browser);

                break;

            case ESortColumn.Size:

                // Size orders rows by Version, using that property's default comparer.
                p_list = p_list.OrderBy(x => x.Version);

                break;

            case ESortColumn.Size_Desc:

                p_list = p_list.OrderByDescending(x => x.Version);

                break;
        }

        // Создание нового списка с тем же типом
        ObservableCollection<Model_BrowserExtension> p_list_new = new();

        // Copies the rows into a new ObservableCollection. The row objects are shared with
        // SourceList, so flags and colours set on a row show in every collection that holds it.
        foreach (var item in p_list)
        {
            // Добавляем все в новый список в соответствии с полученной сортировкой
            Model_BrowserExtension add = item;
            p_list_new.Add(add);
        }

        return p_list_new;
    }



    #endregion

    #region Поиск
    // Подсветка выбранной строки таблицы
    private void DataGrid_Main_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        DataGrid? p_DataGrid = sender as DataGrid;

        if (p_DataGrid != null)
        {
            // Устанавливаем исходный цвет для всех строк
            foreach (Model_BrowserExtension program in _list_Data.ToList())
            {
                // Every row in _list_Data gets a new default SolidColorBrush, whose colour is
                // transparent, so at most one row stays green after this handler.
                program.RowColor = new SolidColorBrush();
            }

            // CurrentItem, the item that holds the grid's current cell, decides which row turns
            // green. Prop_List_Programms carries this highlight over to a refresh through its
            // green-brush match.
            Model_BrowserExtension? p_SelectedItem = p_DataGrid.CurrentItem as Model_BrowserExtension;

            if (p_SelectedItem != null)
            {
                p_SelectedItem.RowColor = (SolidColorBrush)FindResource("BrandGreen05_Brush");
            }
        }
    }

    // Обработчик нажатия кнопки паузы
    private void Button_Pause_Click(object sender, RoutedEventArgs e)
    {
        // Prop_Enabled true stops the timer and false starts it again. The timer is static on
        // MainWindow, so this affects it for every instance of this control.
        if (Button_Pause.Prop_Enabled)
        {
            MainWindow.Data_Timer_Programms_Installed_Rarely.Stop();
        }
        else
        {
            MainWindow.Data_Timer_Programms_Installed_Rarely.Start();
        }
    }

    // Обработчик нажатия кнопки обновления списка
    private async void Button_Refresh_Click(object sender, RoutedEventArgs e)
    {
        // The handler is async void, so the catch keeps an exception from the helpers or from the
        // setter from reaching the dispatcher, and it also hides the overlay.
        try
        {
            // Отображаем анимацию загрузки
            Border_ReloadAnimation.Visibility = Visibility.Visible;
            // The overlay fades in over 0.6 s while the scan runs.
            Border_ReloadAnimation.BeginAnimation(OpacityProperty, Animation_OpacityIn);

            // GetExtensions runs on a thread-pool thread, so the UI keeps animating during the
            // scan. The await resumes on the UI thread, where the setter rebuilds the rows and
            // rebinds the grid.
            Prop_List_Programms = await Task.Run(() => GetExtensions());

            // Убеждаемся, что анимация проигралась
            await Task.Delay(1000);

            // The fade-out starts after a 1 s pause. The overlay is set to Hidden 0.3 s later,
            // before the 0.4 s fade reaches 0.
            Border_ReloadAnimation.BeginAnimation(OpacityProperty, Animation_OpacityOut);

            await Task.Delay(300);

            Border_ReloadAnimation.Visibility = Visibility.Hidden;
        }
        catch (Exception ex)
        {
            Border_ReloadAnimation.Visibility = Visibility.Hidden;
            MessageBox.Show("Ошибка при обновлении: " + ex.Message);
        }
    }

    // Обработчик нажатия кнопки поднятия таблицы выше
    private void Button_Up_Click(object sender, RoutedEventArgs e)
    {
        // Если список не пуст
        if (DataGrid_Main.Items.Count > 0)
        {
            // Получаем Decorator, который является шаблонным оберткой вокруг ScrollViewer
            var border = VisualTreeHelper.GetChild(DataGrid_Main, 0) as System.Windows.Controls.Decorator;

            // If the grid's template has no Decorator wrapping a ScrollViewer at this position,
            // the click does nothing.
            if (border != null)
            {
                // Из Decorator получаем дочерний ScrollViewer
                var scrollViewer = border.Child as System.Windows.Controls.ScrollViewer;

                // ScrollToVerticalOffset keeps the offset between 0 and ScrollableHeight, so at
                // the top a step of -10 has no effect. The step is in the ScrollViewer's own
                // units, which are items rather than pixels when the panel scrolls by item.
                if (scrollViewer != null)
                {
                    // Обновить размеры контента на всякий случай
                    scrollViewer.UpdateLayout();

                    // Прокрутить вверх на 10 пикселей

                    scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - 10);
                }
            }
        }
    }

    // Обработчик нажатия кнопки опускания таблицы ниже
    private void Button_Down_Click(object sender, RoutedEventArgs e)
    {
        // Если список не пуст
        if (DataGrid_Main.Items.Count > 0)
        {
            // Получаем Decorator, который является шаблонным оберткой вокруг ScrollViewer
            var border = VisualTreeHelper.GetChild(DataGrid_Main, 0) as System.Windows.Controls.Decorator;

            if (border != null)
            {
                // Из Decorator получаем дочерний ScrollViewer
                var scrollViewer = border.Child as System.Windows.Controls.ScrollViewer;

                // Going down by 10 is limited at ScrollableHeight, so at the bottom a further
                // click has no effect. UpdateLayout first makes the offset and extent current.
                if (scrollViewer != null)
                {
                    // Обновить размеры контента на всякий случай
                    scrollViewer.UpdateLayout();

                    // Прокрутить вниз на 10 пикселей

                    scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset + 10);
                }
            }
        }
    }

    // Обработчик нажатия кнопки поднятия таблицы к верху
    private void Button_LiftTop_Click(object sender, RoutedEventArgs e)
    {
        // Если список не пуст
        if (DataGrid_Main.Items.Count > 0)
        {
            // Получаем Decorator, который является шаблонным оберткой вокруг ScrollViewer
            var border = VisualTreeHelper.GetChild(DataGrid_Main, 0) as System.Windows.Controls.Decorator;

            if (border != null)
            {
                // Из Decorator получаем дочерний ScrollViewer
                var scrollViewer = border.Child as System.Windows.Controls.ScrollViewer;

                // An offset of 0 shows the first row whatever the scroll unit is.
                if (scrollViewer != null)
                {
                    // Обновить размеры контента на всякий случай
                    scrollViewer.UpdateLayout();

                    // Прокрутка в самый верх
                    scrollViewer.ScrollToVerticalOffset(0);
                }
            }
        }
    }

    // Обработчик нажатия кнопки опускания таблицы к низу
    private void Button_LiftDown_Click(object sender, RoutedEventArgs e)
    {
        // Если список не пуст
        if (DataGrid_Main.Items.Count > 0)
        {
            // Получаем Decorator, который является шаблонным оберткой вокруг ScrollViewer
            var border = VisualTreeHelper.GetChild(DataGrid_Main, 0) as System.Windows.Controls.Decorator;

            if (border != null)
            {
                // Из Decorator получаем дочерний ScrollViewer
                var scrollViewer = border.Child as System.Windows.Controls.ScrollViewer;

                // ExtentHeight is larger than ScrollableHeight by the viewport height, so the
                // value is clamped and the view lands exactly at the bottom.
                if (scrollViewer != null)
                {
                    // Обновить размеры контента на всякий случай
                    scrollViewer.UpdateLayout();

                    // Прокрутка в самый низ
                    scrollViewer.ScrollToVerticalOffset(scrollViewer.ExtentHeight);
                }
            }
        }
    }

    // Обработчик изменения текста в поле поиска
    private void Comp_Search_Ev_TextChanged(object sender, RoutedEventArgs e)
    {
        // Если строка поиска не пуста
        if (!string.IsNullOrWhiteSpace(Comp_Search.Prop_text) && Comp_Search.Prop_text != "Поиск")
        {
            // Non-blank text other than the literal "Поиск" filters _list_Data by Name using
            // Contains, case-insensitive in the current culture. For example, "ad" keeps "Quick
            // Reader" and "Ad Filter". DataGrid_Main.Items then holds only the matching rows, and
            // Prop_GetChecked, the header check box and the row check-box counts all use that
            // subset.
            DataGrid_Main.ItemsSource = _list_Data.Where(x => x.Name.Contains(Comp_Search.Prop_text, StringComparison.CurrentCultureIgnoreCase));
        }
        else
        {
            // Blank text or the literal "Поиск" shows all of _list_Data. Its order comes from the
            // last Prop_List_Programms call, not from a later header click, because Sort_Click
            // never replaces _list_Data.
            DataGrid_Main.ItemsSource = _list_Data;
        }
    }
    #endregion

    private void Component_Common_TransparentButton_Ev_Button_Click(object sender, RoutedEventArgs e)
    {

    }
}
