/*
 * Shows the results of the last diagnostic as selectable lists and turns the user's choices into
 * correction parameters. Add_Points reads AppVars.Diagnostic_Result and passes each result list to
 * a write-only property. That property rebuilds a dropdown grid and shows or collapses it;
 * Add_Points also fills the five browser panels with counts. On load the page clears every check
 * and arranges the visible grids inside their groups. The optimization button collects the checked
 * rows and browser boxes into a CCorrection_Params, stores it in AppVars.Correction_Params, and
 * opens either a notice that nothing is selected or a confirmation modal that leads to the
 * cleaning page.
 */
using System.Collections.Generic;

using EVRINO.Belsatix.App.Main.Common;
using EVRINO.Belsatix.App.Main.Models;
using EVRINO.Belsatix.App.Main.Models.Models_Enums;
using EVRINO.Belsatix.App.Main.Pages.Modals;
using EVRINO.Belsatix.App.Main.Components.Components_Diagnostic;
using EVRINO.Belsatix.App.Main.Components.Components_SettingFixes;
using EVRINO.Belsatix.Busines.Definitions.Corrections;
using EVRINO.Belsatix.Common.Helpers;
using EVRINO.BelsaTix.Infos.Diagnostics.Definitions;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace EVRINO.Belsatix.App.Main.Pages {

    /// <summary>
    /// Взаимодействия с интерфейсом:
    /// - Входящие данные ViewModel
    /// - Исходящие данные ViewModel
    /// </summary>
    public partial class Page_Correction_Params: UserControl {
        /// <summary>
        /// Resolves the host window on every access. It first takes the window that contains this
        /// control; if the control is not inside a window yet, it takes the first MainWindow among
        /// the application's open windows. The null-forgiving operator hides a possible null, so
        /// every navigation handler below assumes a MainWindow exists when it runs.
        /// </summary>
        private MainWindow _mainWindow => (Window.GetWindow(this) as MainWindow) ?? System.Windows.Application.Current.Windows.OfType<MainWindow>().FirstOrDefault()!;
        #region Входящие данные DataContext
        /// <summary>
        /// `Prop_FlagNewLoad` - флаг новой загрузки страницы и данных в элементы формы.
        /// - Флаг нужен для последующих отработок логики.
        /// </summary>
        public bool Prop_FlagNewLoad {
            // UserControl_Loaded sets this back to false after the page is laid out; within this
            // class nothing reads it.
            get; set;
        } = false;

        /// <summary>
        /// `Prop_listFilesDublicates` - список дубликатов файлов 
        /// </summary>
        public List<CDiagnostic_DublicateByHash>? Prop_listFilesDublicates {
            // Write-only: each assignment rebuilds the duplicates grid from scratch, so rows from
            // an earlier assignment never survive. Visibility follows the same test as the item
            // list: shown only for a non-empty list.
            set {
                // A null or empty list replaces the items with an empty collection. Without this, the rows
                // from a previous diagnostic would stay in the dropdown.
                if (value == null || value.Count == 0)
                {
                    this.DropDatagrid_FilesDublicate.Prop_List_Items = new System.Collections.ObjectModel.ObservableCollection<Model_Diagnostic_DropDatagrid>();
                }

                // Flattens all groups into one row list; each group is a set of file names that
                // share one length and hash.
                if (value!=null && value.Count > 0) {

                    // Row IDs run across all groups, not per group, and start at 1 because the
                    // counter is incremented before the row is built.
                    int int_i = 0;

                    // Заполняем список
                    List<Model_Diagnostic_DropDatagrid> listData = new();
                    // A group with no file names adds no rows and uses up no IDs.
                    foreach (var item in value) {
                        // Only the first file of each group carries the group label. Example:
                        // groups of 3 and 2 files give IDs 1 to 5. Rows 1 and 4 get Is_Empty =
                        // true and the size-and-hash text, while rows 2, 3 and 5 get an empty
                        // label.
                        bool bool_first = true;
                        foreach (var filename in item.Lins_FileNames) {
                            int_i++;
                            var checkbox = new Model_Diagnostic_DropDatagrid {
                                ID = int_i,
                                ItemName = filename,
                                Is_Empty = bool_first,
                                FileLength_FileHash = bool_first? "Размер: " + item.FileLength + ", хеш: "+item.FileHash : "",
                            };
                            listData.Add(checkbox);
                            bool_first = false;
                        }
                    }

                    // Заполняем выпадающий список
                    DropDatagrid_FilesDublicate.Prop_List_Items = new System.Collections.ObjectModel.ObservableCollection<Model_Diagnostic_DropDatagrid>(listData);

                    // В самом конце - отобразите список
                    DropDatagrid_FilesDublicate.Visibility = Visibility.Visible;

                } else {

                    // Или скрывайте его
                    DropDatagrid_FilesDublicate.Visibility = Visibility.Collapsed;
                }

            }
        }

        /// <summary>
        /// `Prop_listFilesGarbage` - список "мусорных" файлов
        /// </summary>
        public List<string>? Prop_listFilesGarbage {
            // Write-only: every assignment replaces the grid items, even when the list is null or
            // empty, in which case the grid is left empty and collapsed. IDs start at 1 and follow
            // the input order.
            set {
                List<Model_Diagnostic_DropDatagrid> listData = new();

                if (value != null && value.Count > 0) {

                    // Заполняем список

                    int int_i = 1;

                    foreach (var item in value) {

                        // Добавляем директорию в список колекций [Выпадающего списка]
                        var checkbox = new Model_Diagnostic_DropDatagrid {
                            ID = int_i++,
                            ItemName = item
                        };

                        listData.Add(checkbox);
                    }
                    // Visibility set here is read later by CorrectionDesign_AfterInit when it
                    // counts visible children to lay out the groups, so it must be set before that
                    // method runs.
                    DropDatagrid_FilesGarbage.Visibility = Visibility.Visible;

                } else {
                    DropDatagrid_FilesGarbage.Visibility = Visibility.Collapsed;
                }

                // Заполняем выпадающий список
                DropDatagrid_FilesGarbage.Prop_List_Items = new System.Collections.ObjectModel.ObservableCollection<Model_Diagnostic_DropDatagrid>(listData);
            }
        }
        
        /// <summary>
        /// `Prop_listRegistryErrors` - список ошибок в реестре
        /// </summary>
        public List<string>? Prop_listRegistryErrors {
            // Same pattern as the garbage list: each registry entry string becomes one row
            // numbered from 1. A null or empty list collapses the grid and still replaces its
            // items with an empty collection.
            set {
                List<Model_Diagnostic_DropDatagrid> listData = new();

                if (value != null && value.Count > 0) {

                    // Заполняем список

                    int int_i = 1;

                    foreach (var item in value) {

                        // Добавляем директорию в список колекций [Выпадающего списка]
                        var checkbox = new Model_Diagnostic_DropDatagrid {
                            ID = int_i++,
                            ItemName = item
                        };

                        listData.Add(checkbox);
                    }
                    DropDatagrid_RegistryErrors.Visibility = Visibility.Visible;

                } else {
                    DropDatagrid_RegistryErrors.Visibility = Visibility.Collapsed;
                }

                // Заполняем выпадающий список
                DropDatagrid_RegistryErrors.Prop_List_Items = new System.Collections.ObjectModel.ObservableCollection<Model_Diagnostic_DropDatagrid>(listData);
            }
        }
        
        // Строка большого файла показывает размер после пути; на удаление уходит только путь
        private const string _filesLarge_SizeSeparator = "  # Размер: ";

        /// <summary>
        /// `Prop_listFilesLarge` - список больших файлов
        /// </summary>
        public List<CDiagnostic_File>? Prop_listFilesLarge {
            // Rows are ordered by Size, largest first, so ID 1 is always the biggest file; ToList
            // makes a separate list before sorting, leaving the caller's list order unchanged.
            set {
                List<Model_Diagnostic_DropDatagrid> listData = new();

                if (value != null && value.Count > 0) {

                    // Заполняем список

                    int int_i = 1;

                    // The row text joins the path, the separator constant and the size text from
                    // H_Size.Get_Size. Button_Optimization_Click splits a checked row on that same
                    // separator and keeps part 0. Example: "D:\video.mkv" followed by the
                    // separator and any size text comes back as "D:\video.mkv".
                    foreach (var item in value.ToList().OrderByDescending(x => x.Size)) {

                        // Добавляем директорию в список колекций [Выпадающего списка]
                        var checkbox = new Model_Diagnostic_DropDatagrid {
                            ID = int_i++,
                            ItemName = item.FilePath + _filesLarge_SizeSeparator + H_Size.Get_Size(item.Size),
                        };

                        listData.Add(checkbox);
                    }
                    DropDatagrid_FilesLarge.Visibility = Visibility.Visible;

                } else {
                    DropDatagrid_FilesLarge.Visibility = Visibility.Collapsed;
                }

                // Заполняем выпадающий список
                DropDatagrid_FilesLarge.Prop_List_Items = new System.Collections.ObjectModel.ObservableCollection<Model_Diagnostic_DropDatagrid>(listData);
            }
        }
        
        /// <summary>
        /// `Prop_listSoftAutorun` - список ПО в автозапуске
        /// </summary>
        public List<string>? Prop_listSoftAutorun {
            // Autorun entries are taken as plain strings, one row each, numbered from 1 in input
            // order. A null or empty list collapses the grid and empties it.
            set {
                List<Model_Diagnostic_DropDatagrid> listData = new();

                if (value != null && value.Count > 0) {

                    // Заполняем список
                    int int_i = 1;
                    foreach (var item in value) {

                        // Добавляем директорию в список колекций [Выпадающего списка]
                        var checkbox = new Model_Diagnostic_DropDatagrid {
                            ID = int_i++,
                            ItemName = item
                        };

                        listData.Add(checkbox);
                    }
                    DropDatagrid_SoftAutorun.Visibility = Visibility.Visible;

                } else {
                    DropDatagrid_SoftAutorun.Visibility = Visibility.Collapsed;
                }

                // Заполняем выпадающий список
                DropDatagrid_SoftAutorun.Prop_List_Items = new System.Collections.ObjectModel.ObservableCollection<Model_Diagnostic_DropDatagrid>(listData);
            }
        }

        /// <summary>
        /// `Prop_listSoftServices` - список ПО в службах
        /// </summary>
        public List<CDiagnostic_Service>? Prop_listSoftServices {
            // Rows come from AppVars.Diagnostic_Result.Soft_Services, one per service, labelled
            // with ServiceName. Add_Points passes that same list as the value, so both refer to
            // the same services in that call.
            set {
                List<Model_Diagnostic_DropDatagrid> listData = new();

                if (AppVars.Diagnostic_Result.Soft_Services != null && AppVars.Diagnostic_Result.Soft_Services.Count > 0) {

                    // Заполняем список
                    int int_i = 1;
                    foreach (var item in AppVars.Diagnostic_Result.Soft_Services) {

                        // Добавляем директорию в список колекций [Выпадающего списка]
                        var checkbox = new Model_Diagnostic_DropDatagrid {
                            ID = int_i++,
                            ItemName = item.ServiceName
                        };

                        listData.Add(checkbox);
                    }
                    DropDatagrid_SoftServices.Visibility = Visibility.Visible;

                } else {
                    DropDatagrid_SoftServices.Visibility = Visibility.Collapsed;
                }

                // Заполняем выпадающий список
                DropDatagrid_SoftServices.Prop_List_Items = new System.Collections.ObjectModel.ObservableCollection<Model_Diagnostic_DropDatagrid>(listData);
            }
        }

        /// <summary>
        /// `этот список браузеров`
        /// </summary>
        #region Списки браузеров

        public bool Prop_Browser_Firefox_Show {
            // The browser setters are write-only and only switch the panel between Visible and
            // Collapsed. Button_Optimization_Click and CorrectionDesign_AfterInit later test that
            // visibility.
            set {
                if (value) {
                    BrowserList_Firefox.Visibility = Visibility.Visible;

                } else {

                    BrowserList_Firefox.Visibility = Visibility.Collapsed;
                }
            }
        }

        public bool Prop_Browser_Yandex_Show {
            set {
                if (value) {
                    BrowserList_Yandex.Visibility = Visibility.Visible;

                } else {

                    BrowserList_Yandex.Visibility = Visibility.Collapsed;
                }
            }
        }

        public bool Prop_Browser_Chrome_Show {
            set {
                if (value) {
                    BrowserList_Chrome.Visibility = Visibility.Visible;

                } else {

                    BrowserList_Chrome.Visibility = Visibility.Collapsed;
                }
            }
        }

        public bool Prop_Browser_Opera_Show {
            set {
                if (value) {
                    BrowserList_Opera.Visibility = Visibility.Visible;

                } else {

                    BrowserList_Opera.Visibility = Visibility.Collapsed;
                }
            }
        }

        public bool Prop_Browser_Edge_Show {
            set {
                if (value) {
                    BrowserList_Edge.Visibility = Visibility.Visible;

                } else {

                    BrowserList_Edge.Visibility = Visibility.Collapsed;
                }
            }
        }


        
        #endregion Списки браузеров

        #endregion Входящие данные DataContext

        /// <summary>
        /// InitializeComponent creates the named grids and browser panels from the markup. The
        /// setters, Add_Points and every handler touch those elements, so they work only after this
        /// constructor has run.
        /// </summary>
        public Page_Correction_Params() {
            InitializeComponent();
        }

        /// <summary>
        /// Обновить данные в выпадающих списках. Обновляются при обновлении диагностики. Одни час и те же
        /// </summary>
        public void Add_Points() {
            // Every assignment goes through the setters above, which rebuild grid items and set
            // visibility; a null result list gives an empty, collapsed grid.
            Prop_listFilesDublicates = AppVars.Diagnostic_Result.Files_Dublicates;
            Prop_listFilesGarbage = AppVars.Diagnostic_Result.Files_Garbage;
            Prop_listRegistryErrors = AppVars.Diagnostic_Result.Registry_Errors;

            Prop_listFilesLarge = AppVars.Diagnostic_Result.Files_Large;
            Prop_listSoftAutorun = AppVars.Diagnostic_Result.Soft_Autorun;
            Prop_listSoftServices = AppVars.Diagnostic_Result.Soft_Services;
            
            // A browser panel is shown only when its result exists and at least one of its
            // history, cookie or cache counts is above zero. Otherwise it is collapsed and its
            // texts are reset to zero, so no count from an earlier diagnostic stays on screen.
            if (
                AppVars.Diagnostic_Result.Browser_Chrome != null && ((AppVars.Diagnostic_Result.Browser_Chrome.History_Count > 0 || AppVars.Diagnostic_Result.Browser_Chrome.Cookie_Count > 0)
                || AppVars.Diagnostic_Result.Browser_Chrome.Cache_Count > 0)
            ) {

                var value = AppVars.Diagnostic_Result.Browser_Chrome;
                // The headline count is the sum of the three counts. Example: 10 cache, 5 cookie
                // and 2 history entries give "17 шт." on top and "10 шт.", "5 шт." and "2 шт." in
                // the detail lines.
                BrowserList_Chrome.Prop_SubText = $"{value.Cache_Count+value.Cookie_Count+value.History_Count} шт.";
                BrowserList_Chrome.Prop_SubText_Cache= $"{value.Cache_Count} шт.";
                BrowserList_Chrome.Prop_SubText_Cookie= $"{value.Cookie_Count} шт.";
                BrowserList_Chrome.Prop_SubText_History= $"{value.History_Count} шт.";
                
                Prop_Browser_Chrome_Show = true;

            } else {

                Prop_Browser_Chrome_Show = false;
                BrowserList_Chrome.Prop_SubText = $"0 шт.";
                BrowserList_Chrome.Prop_SubText_Cache = $"0 шт.";
                BrowserList_Chrome.Prop_SubText_Cookie = $"0 шт.";
                BrowserList_Chrome.Prop_SubText_History = $"0 шт.";

            }
            // Edge, Firefox, Opera and Yandex below use the same test and texts as Chrome, each
            // reading its own result entry and writing its own panel.
            if (
                AppVars.Diagnostic_Result.Browser_Edge != null && ((AppVars.Diagnostic_Result.Browser_Edge.History_Count > 0 || AppVars.Diagnostic_Result.Browser_Edge.Cookie_Count > 0)
                || AppVars.Diagnostic_Result.Browser_Edge.Cache_Count > 0)
            ) {

                var value = AppVars.Diagnostic_Result.Browser_Edge;
                BrowserList_Edge.Prop_SubText = $"{value.Cache_Count + value.Cookie_Count + value.History_Count} шт.";
                BrowserList_Edge.Prop_SubText_Cache = $"{value.Cache_Count} шт.";
                BrowserList_Edge.Prop_SubText_Cookie = $"{value.Cookie_Count} шт.";
                BrowserList_Edge.Prop_SubText_History = $"{value.History_Count} шт.";

                Prop_Browser_Edge_Show = true;

            } else {

                Prop_Browser_Edge_Show = false;
                BrowserList_Edge.Prop_SubText = $"0 шт.";
                BrowserList_Edge.Prop_SubText_Cache = $"0 шт.";
                BrowserList_Edge.Prop_SubText_Cookie = $"0 шт.";
                BrowserList_Edge.Prop_SubText_History = $"0 шт.";

            }
            if (
                AppVars.Diagnostic_Result.Browser_Firefox != null && ((AppVars.Diagnostic_Result.Browser_Firefox.History_Count > 0 || AppVars.Diagnostic_Result.Browser_Firefox.Cookie_Count > 0)
                || AppVars.Diagnostic_Result.Browser_Firefox.Cache_Count > 0)
            ) {

                var value = AppVars.Diagnostic_Result.Browser_Firefox;
                BrowserList_Firefox.Prop_SubText = $"{value.Cache_Count + value.Cookie_Count + value.History_Count} шт.";
                BrowserList_Firefox.Prop_SubText_Cache = $"{value.Cache_Count} шт.";
                BrowserList_Firefox.Prop_SubText_Cookie = $"{value.Cookie_Count} шт.";
                BrowserList_Firefox.Prop_SubText_History = $"{value.History_Count} шт.";

                Prop_Browser_Firefox_Show = true;

            } else {

                Prop_Browser_Firefox_Show = false;
                BrowserList_Firefox.Prop_SubText = $"0 шт.";
                BrowserList_Firefox.Prop_SubText_Cache = $"0 шт.";
                BrowserList_Firefox.Prop_SubText_Cookie = $"0 шт.";
                BrowserList_Firefox.Prop_SubText_History = $"0 шт.";

            }
            if (
                AppVars.Diagnostic_Result.Browser_Opera != null && ((AppVars.Diagnostic_Result.Browser_Opera.History_Count > 0 || AppVars.Diagnostic_Result.Browser_Opera.Cookie_Count > 0)
                || AppVars.Diagnostic_Result.Browser_Opera.Cache_Count > 0)
            ) {

                var value = AppVars.Diagnostic_Result.Browser_Opera; 
                BrowserList_Opera.Prop_SubText = $"{value.Cache_Count + value.Cookie_Count + value.History_Count} шт.";
                BrowserList_Opera.Prop_SubText_Cache = $"{value.Cache_Count} шт.";
                BrowserList_Opera.Prop_SubText_Cookie = $"{value.Cookie_Count} шт.";
                BrowserList_Opera.Prop_SubText_History = $"{value.History_Count} шт.";

                Prop_Browser_Opera_Show = true;

            } else {

                Prop_Browser_Opera_Show = false;
                BrowserList_Opera.Prop_SubText = $"0 шт.";
                BrowserList_Opera.Prop_SubText_Cache = $"0 шт.";
                BrowserList_Opera.Prop_SubText_Cookie = $"0 шт.";
                BrowserList_Opera.Prop_SubText_History = $"0 шт.";

            }

            if (
                AppVars.Diagnostic_Result.Browser_Yandex != null && ((AppVars.Diagnostic_Result.Browser_Yandex.History_Count > 0 || AppVars.Diagnostic_Result.Browser_Yandex.Cookie_Count > 0)
                || AppVars.Diagnostic_Result.Browser_Yandex.Cache_Count > 0)
            ) {

                var value = AppVars.Diagnostic_Result.Browser_Yandex;
                BrowserList_Yandex.Prop_SubText = $"{value.Cache_Count + value.Cookie_Count + value.History_Count} шт.";
                BrowserList_Yandex.Prop_SubText_Cache = $"{value.Cache_Count} шт.";
                BrowserList_Yandex.Prop_SubText_Cookie = $"{value.Cookie_Count} шт.";
                BrowserList_Yandex.Prop_SubText_History = $"{value.History_Count} шт.";

                Prop_Browser_Yandex_Show = true;

            } else {

                Prop_Browser_Yandex_Show = false;
                BrowserList_Yandex.Prop_SubText = $"0 шт.";
                BrowserList_Yandex.Prop_SubText_Cache = $"0 шт.";
                BrowserList_Yandex.Prop_SubText_Cookie = $"0 шт.";
                BrowserList_Yandex.Prop_SubText_History = $"0 шт.";

            }
        }

        #region Кнопки над списками - проверить всё, сбросить всё

        /// <summary>
        /// Checks every grid and browser panel, including collapsed ones, because no visibility is
        /// tested here.
        /// </summary>
        private void CheckAll_Button_Click(object sender, RoutedEventArgs e) {
            BrowserList_Chrome?.Act_CheckBoxes(true);
            BrowserList_Edge?.Act_CheckBoxes(true);
            BrowserList_Firefox?.Act_CheckBoxes(true);
            BrowserList_Opera?.Act_CheckBoxes(true);
            BrowserList_Yandex?.Act_CheckBoxes(true);

            // Grids take a single Prop_IsChecked flag, while browser panels go through
            // Act_CheckBoxes, which receives the target state.
            DropDatagrid_FilesDublicate.Prop_IsChecked = true;
            DropDatagrid_FilesGarbage.Prop_IsChecked=true;
            DropDatagrid_RegistryErrors.Prop_IsChecked=true;
            DropDatagrid_FilesLarge.Prop_IsChecked=true;
            DropDatagrid_SoftAutorun.Prop_IsChecked=true;
            DropDatagrid_SoftServices.Prop_IsChecked=true;
        }

        /// <summary>
        /// Mirror of the check-all handler: clears the same five browser panels and six grids,
        /// again regardless of visibility.
        /// </summary>
        private void UncheckAll_Button_Click(object sender, RoutedEventArgs e) {
            BrowserList_Chrome?.Act_CheckBoxes(false);
            BrowserList_Edge?.Act_CheckBoxes(false);
            BrowserList_Firefox?.Act_CheckBoxes(false);
            BrowserList_Opera?.Act_CheckBoxes(false);
            BrowserList_Yandex?.Act_CheckBoxes(false);
            
            DropDatagrid_FilesDublicate.Prop_IsChecked=false;
            DropDatagrid_FilesGarbage.Prop_IsChecked = false;
            DropDatagrid_RegistryErrors.Prop_IsChecked = false;
            DropDatagrid_FilesLarge.Prop_IsChecked = false;
            DropDatagrid_SoftAutorun.Prop_IsChecked = false;
            DropDatagrid_SoftServices.Prop_IsChecked = false;
        }
        #endregion Кнопки над списками - проверить всё, сбросить всё

        /// <summary>
        /// `Элементы управления формата 4:3`
        /// </summary>
        #region Элементы управления формата 4:3

        private void ScrollViewer_Browsers_PreviewMouseWheel(object sender, MouseWheelEventArgs e) {

            // По сути хватит просто сказать, что обработало
            e.Handled = true;

        }

        #endregion Элементы управления формата 4:3

        #region Кнопки навигации

        #region На страницу диагностики

        /// <summary>
        /// Returns to the diagnostic page without storing anything; AppVars.Correction_Params keeps
        /// whatever the last optimization click stored there.
        /// </summary>
        private void GoBack_Button_Click(object sender, RoutedEventArgs e) {
            _mainWindow.Page_Diagnostic_Open();
        }
        #endregion На страницу диагностики

        #region Непосредственно проведение оптимизации
        /// <summary>
        /// Builds the correction parameters from the current selections and stores them in the
        /// shared AppVars.Correction_Params. It then picks the modal to open from that stored
        /// object.
        /// </summary>
        private void Button_Optimization_Click(object sender, RoutedEventArgs e) {

            // Получние выбранных вариантов из выпадающих списков
            CCorrection_Params par = new() {
                List_FilesDublicates_ToDel = this.DropDatagrid_FilesDublicate.Prop_GetChecked_Str,
                List_FilesGarbage_ToDel = DropDatagrid_FilesGarbage.Prop_GetChecked_Str,
                List_FilesLarge_ToDel = DropDatagrid_FilesLarge.Prop_GetChecked_Str.Select(x => x.Split(_filesLarge_SizeSeparator)[0]).ToList(),
                List_Registry_ToDel = DropDatagrid_RegistryErrors.Prop_GetChecked_Str,
                List_ProgrammsAutoruns_ToStop = DropDatagrid_SoftAutorun.Prop_GetChecked_Str,
                List_ProgrammsServices_ToStop = DropDatagrid_SoftServices.Prop_GetChecked_Str,
            };

            #region Выбор вариантов в чекбоксах браузеров
            // The condition reduces to (panel visible and title box Indeterminate) or title box
            // True. A partly checked title counts only on a visible panel; a fully checked title
            // counts even on a collapsed panel; a False title leaves Browser_Chrome null. Each of
            // the three flags is true only when its own box is exactly True.
            if (!(BrowserList_Chrome.Visibility != Visibility.Visible || BrowserList_Chrome.Prop_CheckboxTitle_State != EBoolState.Indeterminate)
                || BrowserList_Chrome.Prop_CheckboxTitle_State == EBoolState.True) {
                par.Browser_Chrome = new CCorrection_Params_Browser() {
                    Browser_Cache = BrowserList_Chrome.Prop_CheckboxCache_State == EBoolState.True,
                    Browser_Cookies = BrowserList_Chrome.Prop_CheckboxCookie_State == EBoolState.True,
                    Browser_History = BrowserList_Chrome.Prop_CheckboxHistory_State == EBoolState.True
                };
            }
            // Edge, Firefox, Opera and Yandex apply the same rule to their own panels and
            // parameter fields.
            if (!(BrowserList_Edge.Visibility != Visibility.Visible || BrowserList_Edge.Prop_CheckboxTitle_State != EBoolState.Indeterminate)
                || BrowserList_Edge.Prop_CheckboxTitle_State == EBoolState.True) {
                par.Browser_Edge = new CCorrection_Params_Browser() {
                    Browser_Cache = BrowserList_Edge.Prop_CheckboxCache_State == EBoolState.True,
                    Browser_Cookies = BrowserList_Edge.Prop_CheckboxCookie_State == EBoolState.True,
                    Browser_History = BrowserList_Edge.Prop_CheckboxHistory_State == EBoolState.True,
                };
            }
            if (!(BrowserList_Firefox.Visibility != Visibility.Visible || BrowserList_Firefox.Prop_CheckboxTitle_State != EBoolState.Indeterminate)
                || BrowserList_Firefox.Prop_CheckboxTitle_State == EBoolState.True) {
                par.Browser_Firefox = new CCorrection_Params_Browser() {
                    Browser_Cache = BrowserList_Firefox.Prop_CheckboxCache_State == EBoolState.True,
                    Browser_Cookies = BrowserList_Firefox.Prop_CheckboxCookie_State == EBoolState.True,
                    Browser_History = BrowserList_Firefox.Prop_CheckboxHistory_State == EBoolState.True,
                };
            }
            if (!(BrowserList_Opera.Visibility != Visibility.Visible || BrowserList_Opera.Prop_CheckboxTitle_State != EBoolState.Indeterminate)
                || BrowserList_Opera.Prop_CheckboxTitle_State == EBoolState.True) {
                par.Browser_Opera = new CCorrection_Params_Browser() {
                    Browser_Cache = BrowserList_Opera.Prop_CheckboxCache_State == EBoolState.True,
                    Browser_Cookies = BrowserList_Opera.Prop_CheckboxCookie_State == EBoolState.True,
                    Browser_History = BrowserList_Opera.Prop_CheckboxHistory_State == EBoolState.True,
                };
            }
            if (!(BrowserList_Yandex.Visibility != Visibility.Visible || BrowserList_Yandex.Prop_CheckboxTitle_State != EBoolState.Indeterminate)
                || BrowserList_Yandex.Prop_CheckboxTitle_State == EBoolState.True) {
                par.Browser_Yandex = new CCorrection_Params_Browser() {
                    Browser_Cache = BrowserList_Yandex.Prop_CheckboxCache_State == EBoolState.True,
                    Browser_Cookies = BrowserList_Yandex.Prop_CheckboxCookie_State == EBoolState.True,
                    Browser_History = BrowserList_Yandex.Prop_CheckboxHistory_State == EBoolState.True,
                };
            }
            #endregion Выбор вариантов в чекбоксах браузеров

            // Параметры для передачи в окно расширенной оптимизации
            AppVars.Correction_Params = par;

            #region Открываем расширенное модальное окно с галкой и переходом в очистку
            // OneOfParamsTrue chooses between the two modals. When it returns false the user gets
            // a notice with one close button and stays on this page.
            if (!AppVars.Correction_Params.OneOfParamsTrue()) {
                
                Pages_Modal_StandartModal pages_Modal_StandartModal = new() {
                    Prop_ButtonText = "Закрыть",
                    Prop_Title = "Нет выбранных вариантов корректровки.",
                    Prop_Content = "Выберите хотябы один вариант корректироки.",
                };

                // The button only closes the dialog; the stored parameters remain in
                // AppVars.Correction_Params until the next click replaces them.
                pages_Modal_StandartModal.Ev_Click += delegate (object sender, RoutedEventArgs e) {
                    _mainWindow.Dialog_Close();
                };

                _mainWindow.ModalDialog_Open(pages_Modal_StandartModal, false);

            } else {

                // Each section of the confirmation modal shows only when its list has at least one
                // entry. The browser section shows when any of the five browser parameter objects
                // was created, even if all of its flags are false.
                var page_Pages_Modal_ExtendedCleaningModal = new Pages_Modal_ExtendedCleaningModal() {
                    Prop_FilesDublicate_Visibility = par.List_FilesDublicates_ToDel != null && par.List_FilesDublicates_ToDel.Count > 0,
                    Prop_FilesGarbage_Visibility = par.List_FilesGarbage_ToDel != null && par.List_FilesGarbage_ToDel.Count > 0,
                    Prop_RegistryErrors_Visibility = par.List_Registry_ToDel != null && par.List_Registry_ToDel.Count > 0,
                    Prop_SoftAutorun_Visibility = par.List_ProgrammsAutoruns_ToStop != null && par.List_ProgrammsAutoruns_ToStop.Count > 0,
                    Prop_SoftServices_Visibility = par.List_ProgrammsServices_ToStop != null && par.List_ProgrammsServices_ToStop.Count > 0,
                    Prop_FilesLarge_Visibility = par.List_FilesLarge_ToDel != null && par.List_FilesLarge_ToDel.Count > 0,
                    Prop_Browsers_Visibility = (par.Browser_Firefox != null || par.Browser_Chrome != null
                        || par.Browser_Yandex != null || par.Browser_Edge != null || par.Browser_Opera != null)
                };

                // Cancel only closes the dialog, leaving this page and its selections as they
                // were.
                page_Pages_Modal_ExtendedCleaningModal.Ev_Cancel += delegate (object sender, RoutedEventArgs e) {
                    _mainWindow.Dialog_Close();
                };

                page_Pages_Modal_ExtendedCleaningModal.Ev_Ok += delegate (object sender, RoutedEventArgs e) {
                    // The dialog is closed before the cleaning page opens, so the page switch
                    // happens with no modal on top. In this page, confirming is the only path to
                    // Page_Cleaning_Open.
                    _mainWindow.Dialog_Close();
                    _mainWindow.Page_Cleaning_Open();
                };

                _mainWindow.ModalDialog_Open(page_Pages_Modal_ExtendedCleaningModal, false);
            }

            #endregion Открываем расширенное модальное окно с галкой и переходом в очистку
        }
        #endregion Непосредственно проведение оптимизации

        #endregion Кнопки навигации

        #region КОМПОНЕНТ - ИНИЦИАЛИЗАЦИЯ И ЗАПОЛНЕНИЕ

        /// <summary>
        /// Runs each time WPF raises Loaded for the control. Loaded can fire again whenever the
        /// control re-enters a visual tree, so the reset below repeats on every display of the
        /// page, not only the first.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e) {

            // All six grids get Prop_Height 0 before the selections are reset and the groups are
            // laid out.
            DropDatagrid_FilesDublicate.Prop_Height = 0;
            DropDatagrid_FilesGarbage.Prop_Height = 0;
            DropDatagrid_FilesLarge.Prop_Height = 0;
            DropDatagrid_RegistryErrors.Prop_Height = 0;
            DropDatagrid_SoftAutorun.Prop_Height = 0;
            DropDatagrid_SoftServices.Prop_Height = 0;

            // Layout depends on the Visibility left by the setters and Add_Points. Data assigned
            // after this call does not regroup headings or separators until the next load.
            CorrectionDesign_AfterInit();

            // Флаг - данные в компонент отправлены, дальнейшие изменения не будет вносить
            this.Prop_FlagNewLoad = false;
        }

        /// <summary>
        /// Установить дизайн списка корректировки после загрузки страницы
        /// </summary>
        private void CorrectionDesign_AfterInit() {

            #region Сброс состояния всех элементов формы
            // Сброс состояния всех "чекбосов" - "Очистить всё"
            DropDatagrid_FilesDublicate.Prop_IsChecked = false;
            DropDatagrid_FilesGarbage.Prop_IsChecked=false;
            DropDatagrid_RegistryErrors.Prop_IsChecked = false;
            DropDatagrid_FilesLarge.Prop_IsChecked = false;
            DropDatagrid_SoftAutorun.Prop_IsChecked = false;
            DropDatagrid_SoftServices.Prop_IsChecked = false;

            // In a chained assignment the right-most value, EBoolState.False, is written through
            // every property in the chain, so all five title boxes end False. The next lines do
            // the same for the cache, cookie and history boxes. The ! operators only silence
            // nullable warnings.
            BrowserList_Firefox!.Prop_CheckboxTitle_State = BrowserList_Yandex!.Prop_CheckboxTitle_State = BrowserList_Chrome!.Prop_CheckboxTitle_State
                = BrowserList_Opera!.Prop_CheckboxTitle_State = BrowserList_Edge!.Prop_CheckboxTitle_State = EBoolState.False;

            BrowserList_Firefox.Prop_CheckboxCache_State = BrowserList_Yandex.Prop_CheckboxCache_State = BrowserList_Chrome.Prop_CheckboxCache_State
                = BrowserList_Opera.Prop_CheckboxCache_State = BrowserList_Edge.Prop_CheckboxCache_State = EBoolState.False;

            BrowserList_Firefox.Prop_CheckboxCookie_State = BrowserList_Yandex.Prop_CheckboxCookie_State = BrowserList_Chrome.Prop_CheckboxCookie_State
                = BrowserList_Opera.Prop_CheckboxCookie_State = BrowserList_Edge.Prop_CheckboxCookie_State = EBoolState.False;

            BrowserList_Firefox.Prop_CheckboxHistory_State = BrowserList_Yandex.Prop_CheckboxHistory_State = BrowserList_Chrome.Prop_CheckboxHistory_State
                = BrowserList_Opera.Prop_CheckboxHistory_State = BrowserList_Edge.Prop_CheckboxHistory_State = EBoolState.False;
            #endregion Сброс состояния всех элементов формы

            #region НАСТРОЙКА ВИЗУАЛЬНОГО СПИСКА КОРРЕКТИРОВОК
            // Counts every visible child of the System group, whatever its type, to learn whether
            // the group has content and which visible item is last.
            int int_count = 0;

            #region ПОДСЕРТВО СИСТЕМА
            // Ищем количество элементов с видимостью в блоке "Подсетво СИСТЕМА"
            foreach (UIElement item in this.StackPanel_System.Children) {
                if (item.Visibility == Visibility.Visible) {
                    int_count = int_count + 1;
                }
            }

            // Если все элементы с веменностью - скрыты, то скрываем теккст
            // в противном случае раскрываем
            if (int_count == 0) {
                // With no visible entries the group heading is collapsed, so an empty heading
                // never shows.
                TextBlock_System.Visibility = Visibility.Collapsed;
            } else {
                TextBlock_System.Visibility = Visibility.Visible;
            }

            // Теперь проставляем позиции для элементов с видивостью
            int int_countNow = 0;
            foreach (UIElement item in this.StackPanel_System.Children) {
                // Only Component_Diagnostic_DropDatagrid children get a position and separator.
                // Example: three visible grids get Center with separator, Center with separator,
                // then Bottom without separator, so the last row draws no divider under it.
                if (item is Component_Diagnostic_DropDatagrid component) {
                    if (item.Visibility == Visibility.Visible) {
                        int_countNow = int_countNow + 1;

                        // Если не последний в списке
                        if (int_countNow != int_count) {
                            component.Prop_SeparatorVisibility = true;
                            component.Prop_Position = EVPosition.Center;
                        } else {
                            // Если вдруг - последний
                            component.Prop_SeparatorVisibility = false;
                            component.Prop_Position = EVPosition.Bottom;
                        }
                    }
                }
            }
            #endregion ПОДСЕРТВО СИСТЕМА

            #region ПОДСЕРТВО ПРОГРАМЫ
            // Ищем количество элементов с видимостью в блоке "Подсетво ПРОГРАМЫ"

            int_count = 0;

            // The Programs group repeats the same counting, heading and position steps over
            // StackPanel_Programms, with the counter reset first.
            foreach (UIElement item in this.StackPanel_Programms.Children) {
                if (item.Visibility == Visibility.Visible) {
                    int_count = int_count + 1;
                }
            }

            // Если все элементы с веменностью - скрыты, то скрываем теккст
            // в противном случае раскрываем
            if (int_count == 0) {
                TextBlock_Programms.Visibility = Visibility.Collapsed;
            } else {
                TextBlock_Programms.Visibility = Visibility.Visible;
            }

            // Теперь проставляем позиции для элементов с видивостью
            int_countNow = 0;
            foreach (UIElement item in this.StackPanel_Programms.Children) {
                if (item is Component_Diagnostic_DropDatagrid component) {
                    if (item.Visibility == Visibility.Visible) {
                        int_countNow = int_countNow + 1;

                        // Если не последний в списке
                        if (int_countNow != int_count) {
                            component.Prop_SeparatorVisibility = true;
                            component.Prop_Position = EVPosition.Center;
                        } else {
                            // Если вдруг - последний
                            component.Prop_SeparatorVisibility = false;
                            component.Prop_Position = EVPosition.Bottom;
                        }
                    }
                }
            }
            #endregion ПОДСЕРТВО ПРОГРАМЫ

            #region ПОДСЕРТВО БРАУЗЕРЫ
            // Ищем количество элементов с видимостью в блоке "Подсетво БРАУЗЕРЫ"

            int_count = 0;
            // The browser group only toggles its heading; browser panels get no position or
            // separator settings here.
            foreach (UIElement item in this.WrapPanel_Browsers.Children) {
                if (item.Visibility == Visibility.Visible) {
                    int_count = int_count + 1;
                }
            }

            // Если все элементы с веменностью - скрыты, то скрываем теккст
            // в противном случае раскрываем
            if (int_count == 0) {
                TextBlock_Browsers.Visibility = Visibility.Collapsed;
            } else {
                TextBlock_Browsers.Visibility = Visibility.Visible;
            }
            #endregion ПОДСЕРТВО БРАУЗЕРЫ

            #endregion НАСТРОЙКА ВИЗУАЛЬНОГО СПИСКА КОРРЕКТИРОВОК
        }
        #endregion КОМПОНЕНТ - ИНИЦИАЛИЗАЦИЯ И ЗАПОЛНЕНИЕ
    }
}
