/*
 * Two user controls that show a checkable, collapsible DataGrid under a header check box with a
 * title and an item count. The first control copies an incoming collection into its own rows. It
 * keeps the header's three-state check in step with the rows' Flag_IsSelected values and raises
 * Ev_Click after a header click has been applied. The second control turns duplicate-by-hash
 * records into numbered groups, each carrying a nested list of file names. It hosts one first-kind
 * control per group row and listens to that control's Ev_Click to toggle the group's selection. In
 * both, flag_isOpened records whether the grid was last animated open, and the checked-item lists
 * are reused buffers refilled on each read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using EVRINO.Belsatix.App.Main.Components.Components_Table;
using EVRINO.Belsatix.App.Main.Models;
using EVRINO.Belsatix.App.Main.Models.Models_Enums;

namespace EVRINO.Belsatix.App.Main.Components.Components_Diagnostic {

    /// <summary>
    /// Логика взаимодействия для Component_Diagnostic_DropDatagrid.xaml
    /// </summary>
    public partial class Component_Diagnostic_DropDatagrid : UserControl {
      #region | ==========( Prperty )==========
      #region ::::: prop Title

      public string Prop_Title {
        get { return (string)GetValue(Prop_TitleProperty); }
        set { SetValue(Prop_TitleProperty, value); }
      }

      /// <summary>
      /// Defaults to null. WPF calls the change callback only when the value actually changes, so
      /// the header text follows each new title.
      /// </summary>
      public static readonly DependencyProperty Prop_TitleProperty =
        DependencyProperty.Register(
          "Prop_Title",
          typeof(string),
          typeof(Component_Diagnostic_DropDatagrid),
          new PropertyMetadata(null, OnTitlePropertyChanged));

      private static void OnTitlePropertyChanged(
     DependencyObject d,
     DependencyPropertyChangedEventArgs e) {
        if (d is Component_Diagnostic_DropDatagrid control)
          control.UpdateTitleProperty((string)e.NewValue);
      }

      private void UpdateTitleProperty(string Text) {
        CheckBoxText_DropDown.Prop_Text = Text;
      }
      #endregion

      #region ::::: prop IdName

      /// <summary>
      /// The extended control compares this value with its groups' ID to find which group a click
      /// belongs to. It expects the value to match a group's ID.
      /// </summary>
      public int Prop_IdName {
        get { return (int)GetValue(Prop_IdNameProperty); }
        set { SetValue(Prop_IdNameProperty, value); }
      }

      public static readonly DependencyProperty Prop_IdNameProperty =
        DependencyProperty.Register(
          "Prop_IdName",
          typeof(int),
          typeof(Component_Diagnostic_DropDatagrid),
          new PropertyMetadata(0, OnIdNamePropertyChanged));

      private static void OnIdNamePropertyChanged(
     DependencyObject d,
     DependencyPropertyChangedEventArgs e) {
        if (d is Component_Diagnostic_DropDatagrid control)
          control.UpdateIdNameProperty((int)e.NewValue);
      }

      int _prop_IdName = 0;
      private void UpdateIdNameProperty(int Id) {
        _prop_IdName = Id;
      }
      #endregion

      #region ::::: prop IsChecked

      public bool Prop_IsChecked {
        get { return (bool)GetValue(Prop_IsCheckedProperty); }
        set { SetValue(Prop_IsCheckedProperty, value); }
      }

      public static readonly DependencyProperty Prop_IsCheckedProperty =
        DependencyProperty.Register(
          "Prop_IsChecked",
          typeof(bool),
          typeof(Component_Diagnostic_DropDatagrid),
          new PropertyMetadata(false, OnIsCheckedPropertyChanged));

      private static void OnIsCheckedPropertyChanged(
     DependencyObject d,
     DependencyPropertyChangedEventArgs e) {
        if (d is Component_Diagnostic_DropDatagrid control)
          control.UpdateIsCheckedProperty((bool)e.NewValue);
      }

      /// <summary>
      /// Sets the header state and every row's flag together. The rows are the control's own
      /// copies, so the objects in the caller's collection keep their flags.
      /// </summary>
      private void UpdateIsCheckedProperty(bool Ischecked) {
        if (Ischecked == true) {
          CheckBoxText_DropDown.Prop_CheckBox_State = EBoolState.True;
          foreach (Model_Diagnostic_DropDatagrid item in DataGrid_Main.Items) {
            item.Flag_IsSelected = true;
          }
        } else {
          CheckBoxText_DropDown.Prop_CheckBox_State = EBoolState.False;
          foreach (Model_Diagnostic_DropDatagrid item in DataGrid_Main.Items) {
            item.Flag_IsSelected = false;
          }
        }
      }

      #endregion
      #region ::::: prop List_Items

      public ObservableCollection<Model_Diagnostic_DropDatagrid> Prop_List_Items {
        get { return (ObservableCollection<Model_Diagnostic_DropDatagrid>)GetValue(Prop_List_ItemsProperty); }
        set { SetValue(Prop_List_ItemsProperty, value); }
      }

      public static readonly DependencyProperty Prop_List_ItemsProperty =
        DependencyProperty.Register(
          "Prop_List_Items",
          typeof(ObservableCollection<Model_Diagnostic_DropDatagrid>),
          typeof(Component_Diagnostic_DropDatagrid),
          new PropertyMetadata(null, OnList_ItemsPropertyChanged));

      private static void OnList_ItemsPropertyChanged(
     DependencyObject d,
     DependencyPropertyChangedEventArgs e) {
        if (d is Component_Diagnostic_DropDatagrid control)
          control.UpdateList_ItemsProperty((ObservableCollection<Model_Diagnostic_DropDatagrid>)e.NewValue);
      }

      /// <summary>
      /// Rebuilds the rows from scratch on every assignment. Each source item becomes a new model
      /// with ID, ItemName, Is_Empty and FileLength_FileHash copied; Flag_IsSelected is not copied.
      /// Later edits to the caller's collection don't reach the grid, because it shows _list_Items,
      /// not the source.
      /// </summary>
      private void UpdateList_ItemsProperty(ObservableCollection<Model_Diagnostic_DropDatagrid> ListItems) {
        _list_Items?.Clear();
        // With a null collection the interpolation prints an empty count before the suffix, and
        // the loop below is skipped, leaving an empty grid.
        CheckBoxText_DropDown.Prop_SubText = $"{ListItems?.Count} шт.";
        if (ListItems != null && ListItems.Count > 0) {
          foreach (Model_Diagnostic_DropDatagrid item in ListItems) {
            Model_Diagnostic_DropDatagrid _item = new Model_Diagnostic_DropDatagrid {
              ID = item.ID,
              ItemName = item.ItemName,
              Is_Empty = item.Is_Empty,
              FileLength_FileHash = item.FileLength_FileHash,
            };
            _list_Items.Add(_item);
          }
        }

        // The same collection instance is reassigned each time; its own change notifications let
        // the grid see the Clear and Add calls.
        DataGrid_Main.ItemsSource = _list_Items;
      }

      #endregion

      #endregion
      #region | ==========( Events )==========
      /// <summary>
      /// Raised from the header check box handler only after the rows have been updated, so a
      /// listener already sees the new row flags.
      /// </summary>
      public event RoutedEventHandler? Ev_Click;
      #endregion

      #region | ==========( Variabels )==========
      /// <summary>
      /// True after the open animation starts, false after it closes or Prop_Height is set; it
      /// picks the direction of the next button click.
      /// </summary>
      private bool flag_isOpened = false;

      #endregion
      #region | ==========( lists )==========
      /// <summary>
      /// These lists are returned by the getters below and cleared on each read, so a result held
      /// by a caller changes when the property is read again.
      /// </summary>
      readonly List<Model_Diagnostic_DropDatagrid> _list_Checked = new List<Model_Diagnostic_DropDatagrid>();
      readonly List<string> _list_Checked_Str = new List<string>();
      readonly ObservableCollection<Model_Diagnostic_DropDatagrid> _list_Items = new ObservableCollection<Model_Diagnostic_DropDatagrid>();
      #endregion

      /// <summary>
      /// Write-only. It animates to the given height and marks the grid closed, so the next button
      /// click always animates it open to the computed height.
      /// </summary>
      public double Prop_Height {
        set {
          AnimateHeight(this.DataGrid_Main, value);
          flag_isOpened = false;
          Button_Open_Items.Prop_Text = "Показать";
        }
      }

      /// <summary>
      /// Top rounds the two top corners by 12, Bottom the two bottom corners, and Center squares
      /// them all. Any other value leaves the corner radius as it was.
      /// </summary>
      public EVPosition Prop_Position {
        set {
          switch (value) {
            case EVPosition.Top:
              this.Border_DropDown.CornerRadius = new CornerRadius(12, 12, 0, 0);
              break;
            case EVPosition.Center:
              this.Border_DropDown.CornerRadius = new CornerRadius(0, 0, 0, 0);
              break;
            case EVPosition.Bottom:
              this.Border_DropDown.CornerRadius = new CornerRadius(0, 0, 12, 12);
              break;
          }
        }
      }

      public bool Prop_SeparatorVisibility {
        set {
          if (value) {
            Separator_Main.Visibility = Visibility.Visible;
          } else {
            Separator_Main.Visibility = Visibility.Collapsed;
          }
        }
      }

      /// <summary>
      /// Walks the grid's current items rather than a stored selection, so the result reflects
      /// every flag change made by row clicks or header clicks.
      /// </summary>
      public List<Model_Diagnostic_DropDatagrid> Prop_GetChecked {
        get {

          _list_Checked.Clear();

          foreach (Model_Diagnostic_DropDatagrid item in DataGrid_Main.Items) {
            if (item.Flag_IsSelected) {
              _list_Checked.Add(item);
            }
          }
          return _list_Checked;
        }
      }
      /// <summary>
      /// Selected rows whose ItemName is null are left out, so this list can be shorter than the
      /// Prop_GetChecked list.
      /// </summary>
      public List<string> Prop_GetChecked_Str {
        get {

          _list_Checked_Str.Clear();

          foreach (Model_Diagnostic_DropDatagrid item in DataGrid_Main.Items) {
            if (item.Flag_IsSelected) {
              if (item.ItemName != null) {
                _list_Checked_Str.Add(item.ItemName);
              }
            }
          }
          return _list_Checked_Str;
        }
      }

      public Component_Diagnostic_DropDatagrid() {
        InitializeComponent();
      }

      /// <summary>
      /// From reads the current Height, which includes a running animation's value, so reversing
      /// mid-animation starts from where the grid is. BeginAnimation replaces any animation already
      /// on the property.
      /// </summary>
      private static void AnimateHeight(DataGrid datagrid, double targetHeight) {
        var animation = new DoubleAnimation {
          From = datagrid.Height, // Начальная высота
          To = targetHeight,      // Целевая высота
          Duration = TimeSpan.FromSeconds(0.5), // Длительность анимации
          EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseInOut }
        };
        datagrid.BeginAnimation(DataGrid.HeightProperty, animation);
      }

      private void Button_Open_Items_Click(object sender, RoutedEventArgs e) {
        // Each row is given 64 units, capped at 640. For example, 3 rows give 192, while 12 rows
        // would give 768 and are cut to 640.
        double endval = _list_Items.Count * 64;
        if (endval >= 640) { endval = 640; }
        if (flag_isOpened) {
          AnimateHeight(DataGrid_Main, 0);
          Button_Open_Items.Prop_Text = "Показать";
        } else {
          AnimateHeight(DataGrid_Main, endval);
          Button_Open_Items.Prop_Text = "Скрыть";
        }
        // Flipped after the animation starts, so the check above reads the state before this
        // click.
        flag_isOpened = !flag_isOpened;
      }
      /// <summary>
      /// Hooks the check box of a line made by the list's template. Loaded comes again when a line
      /// is re-attached, so the handler is removed before it is added.
      /// </summary>
      private void Row_CheckBox_Loaded(object sender, RoutedEventArgs e) {
        // Expects the sender to be a StackPanel whose first child is the row check box; any other
        // layout makes this cast throw.
        var checkBox = (Component_Table_CheckBox)((StackPanel)sender).Children[0];
        checkBox.Ev_Click -= DropDown_Item_Click;
        checkBox.Ev_Click += DropDown_Item_Click;
      }
      /// <summary>
      /// Toggles the clicked row's flag through its DataContext, then recounts all rows to set the
      /// header. For example, 2 of 5 selected gives Indeterminate. No Ev_Click is raised from here.
      /// </summary>
      private void DropDown_Item_Click(object sender, RoutedEventArgs e) {
        if (_list_Items != null && sender is Component_Table_CheckBox TableCheckBox) {
          if (TableCheckBox.DataContext is Model_Diagnostic_DropDatagrid clicked) {
            clicked.Flag_IsSelected = !clicked.Flag_IsSelected;
          }

          int count_checked = 0;
          foreach (Model_Diagnostic_DropDatagrid item in DataGrid_Main.Items) {
            if (item.Flag_IsSelected == true) {
              count_checked++;
            }
          }
          // An empty grid has a count of 0 and lands here as False, before the all-selected
          // comparison is tried.
          if (count_checked == 0) {
            CheckBoxText_DropDown.Prop_CheckBox_State = EBoolState.False;
          } else if (count_checked == DataGrid_Main.Items.Count) {
            CheckBoxText_DropDown.Prop_CheckBox_State = EBoolState.True;
          } else {
            CheckBoxText_DropDown.Prop_CheckBox_State = EBoolState.Indeterminate;
          }
        }
      }

      /// <summary>
      /// Reads whatever state the header check box reports when its click arrives: False clears
      /// everything, while True or Indeterminate selects every row.
      /// </summary>
      private void DropDown_Checkbox_Click(object sender, RoutedEventArgs e) {
        if (CheckBoxText_DropDown.Prop_CheckBox_State == EBoolState.False) {
          Prop_IsChecked = false;
        } else {
          Prop_IsChecked = true;
        }
        // Called directly because the property callback does not fire when the value is unchanged,
        // for example when selecting all while Prop_IsChecked is already true after some rows were
        // unticked.
        UpdateIsCheckedProperty(Prop_IsChecked);


        Ev_Click?.Invoke(this, e);
      }


      private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e) {
        // Keeps the template column at 95% of the grid's rendered width; a 400-wide grid gives a
        // 380-wide column.
        DataGridTemplateColumn_Main.Width = DataGrid_Main.ActualWidth * 0.95;
      }

      private void TextBlock_PreviewMouseDown(object sender, MouseButtonEventArgs e) {
      }
    }

    public partial class Component_Diagnostic_DropDatagrid_Extended : UserControl {
      #region ::: variables
      /// <summary>
      /// A reused buffer, refilled by DropDown_GetChecked on every read of Prop_GetChecked.
      /// </summary>
      List<Model_Diagnostic_DropDatagrid_Extended> _list_Checked = new List<Model_Diagnostic_DropDatagrid_Extended>();
      #endregion

      #region ::: prop
      #region ::::: prop Title
      /// <summary>
      /// Write-only and without a dependency property, so it acts immediately on the rows present
      /// in the grid and keeps no value.
      /// </summary>
      public bool Prop_IsChecked {
        set {
          if (value == true) {
            CheckBoxText_DropDown.Prop_CheckBox_State = EBoolState.True;
            foreach (Model_Diagnostic_DropDatagrid_Extended item in DataGrid_Main.Items) {
              item.Flag_IsSelected = true;
            }
          } else {
            CheckBoxText_DropDown.Prop_CheckBox_State = EBoolState.False;
            foreach (Model_Diagnostic_DropDatagrid_Extended item in DataGrid_Main.Items) {
              item.Flag_IsSelected = false;
            }
          }
        }
      }

      #endregion
      #region ::::: prop List_Items

      private List<Model_Diagnostic_DropDatagrid_Extended> _list_Items = new List<Model_Diagnostic_DropDatagrid_Extended>();
      public string Prop_Title {
        set {
          CheckBoxText_DropDown.Prop_Text = value;
        }
      }
      /// <summary>
      /// Each record becomes one group with ID 1, 2, 3 and so on in input order. Its file names
      /// become nested items, and a null or empty input leaves the grid empty.
      /// </summary>
      public System.Collections.ObjectModel.ObservableCollection<EVRINO.BelsaTix.Infos.Diagnostics.Definitions.CDiagnostic_DublicateByHash> Prop_List_Items {
        set {
          _list_Items.Clear();
          CheckBoxText_DropDown.Prop_SubText = $"{value?.Count} шт.";
          int p_mainid = 0;
          int p_itemid = 0;
          if (value != null && value.Count > 0) {
            foreach (EVRINO.BelsaTix.Infos.Diagnostics.Definitions.CDiagnostic_DublicateByHash item in value) {
              p_mainid++;
              ObservableCollection<Models.Model_Diagnostic_DropDatagrid> _list_subitems = new ObservableCollection<Models.Model_Diagnostic_DropDatagrid>();
              foreach (string filename in item.Lins_FileNames) {
                // The nested item counter is not reset per group: a first group with two files
                // gets 1 and 2, and a second group with three files gets 3, 4 and 5.
                p_itemid++;

                Models.Model_Diagnostic_DropDatagrid _item = new Models.Model_Diagnostic_DropDatagrid {
                  ID = p_itemid,
                  ItemName = filename,
                };
                _list_subitems.Add(_item);
              }
              // The group's displayed name combines the record's file length and hash; the nested
              // file list travels in Lins_FileNames.
              Model_Diagnostic_DropDatagrid_Extended _item2 = new Model_Diagnostic_DropDatagrid_Extended {
                ID = p_mainid,
                ItemName = $"Размер: {item.FileLength}, Хеш: {item.FileHash}",
                Lins_FileNames = _list_subitems
              };
              _list_Items.Add(_item2);
            }
          }

          DataGrid_Main.ItemsSource = _list_Items;
          // The grid is given the same List instance each time, which raises no change notice, and
          // List itself does not notify. Refresh makes the grid re-read the rebuilt contents.
          DataGrid_Main.Items.Refresh();
        }
      }

      #endregion

      #region ::::: prop Get List_Items
      /// <summary>
      /// Recomputed on each read from the grid's items, returning the same reused list instance.
      /// </summary>
      public List<Model_Diagnostic_DropDatagrid_Extended> Prop_GetChecked => DropDown_GetChecked();
      #endregion
      #endregion

      #region

      private bool flag_isOpened = false;
      #endregion

      public Component_Diagnostic_DropDatagrid_Extended() {
        InitializeComponent();
        // Bindings in this control's markup that set no source of their own resolve against the
        // control itself.
        DataContext = this;
      }
      private void AnimateHeight(DataGrid datagrid, double targetHeight) {
        var animation = new DoubleAnimation {
          From = datagrid.Height, // Начальная высота
          To = targetHeight,      // Целевая высота
          Duration = TimeSpan.FromSeconds(0.5), // Длительность анимации
          EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseInOut }
        };
        datagrid.BeginAnimation(DataGrid.HeightProperty, animation);
      }
      private void Button_Open_Items_Click(object sender, RoutedEventArgs e) {
        // Counts groups, not nested files, so 4 groups open to 256 whatever their file counts.
        double endval = _list_Items.Count * 64;
        if (endval >= 640) { endval = 640; }
        if (flag_isOpened) {
          AnimateHeight(DataGrid_Main, 0);
          Button_Open_Items.Prop_Text = "Показать";
        } else {
          AnimateHeight(DataGrid_Main, endval);
          Button_Open_Items.Prop_Text = "Скрыть";
        }
        flag_isOpened = !flag_isOpened;
      }
      /// <summary>
      /// Hooks the nested list of a group made by the grid's template. Loaded comes again when a
      /// group is re-attached, so the handler is removed before it is added.
      /// </summary>
      private void Row_DropDatagrid_Loaded(object sender, RoutedEventArgs e) {
        // Expects the sender to be a Grid whose first child is the nested list control; any other
        // layout makes this cast throw.
        var dropDatagrid = (Component_Diagnostic_DropDatagrid)((Grid)sender).Children[0];
        dropDatagrid.Ev_Click -= DropDown_Item_Click;
        dropDatagrid.Ev_Click += DropDown_Item_Click;
      }
      private void DropDown_Item_Click(object sender, RoutedEventArgs e) {
        if (_list_Items != null && sender is Component_Diagnostic_DropDatagrid DropDatagrid) {
          // Matches the nested control's Prop_IdName to a group ID. If none matches, no flag
          // changes, but the header is still recomputed.
          var item = _list_Items.FirstOrDefault(p => DropDatagrid.Prop_IdName == p.ID);
          if (item != null) {
            item.Flag_IsSelected = !item.Flag_IsSelected;
          }
          // Counts unselected groups rather than selected ones, so the branches below are
          // mirrored: none unselected gives True, all unselected gives False.
          int count_checked = 0;
          foreach (Model_Diagnostic_DropDatagrid_Extended _item in DataGrid_Main.Items) {
            if (_item.Flag_IsSelected == false) {
              count_checked++;
            }
          }
          // For an empty grid the count is 0 and the header becomes True.
          if (count_checked == 0) {
            CheckBoxText_DropDown.Prop_CheckBox_State = EBoolState.True;
          } else if (count_checked == DataGrid_Main.Items.Count) {
            CheckBoxText_DropDown.Prop_CheckBox_State = EBoolState.False;
          } else {
            CheckBoxText_DropDown.Prop_CheckBox_State = EBoolState.Indeterminate;
          }
        }
      }
      /// <summary>
      /// Sets only the group flags from the header state; no event is raised and the nested
      /// controls are not called.
      /// </summary>
      private void DropDown_Checkbox_Click(object sender, RoutedEventArgs e) {
        if (CheckBoxText_DropDown.Prop_CheckBox_State == EBoolState.False) {
          foreach (Model_Diagnostic_DropDatagrid_Extended item in DataGrid_Main.Items) {
            item.Flag_IsSelected = false;
          }
        } else {
          foreach (Model_Diagnostic_DropDatagrid_Extended item in DataGrid_Main.Items) {
            item.Flag_IsSelected = true;
          }
        }
      }
      /// <summary>
      /// The null-conditional calls are no-ops here because the field is always assigned at
      /// construction.
      /// </summary>
      private List<Model_Diagnostic_DropDatagrid_Extended> DropDown_GetChecked() {
        _list_Checked?.Clear();
        foreach (Model_Diagnostic_DropDatagrid_Extended item in DataGrid_Main.Items) {
          if (item.Flag_IsSelected) {
            _list_Checked?.Add(item);
          }
        }
        return _list_Checked;
      }

      private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e) {
        // Sizes the element hosting the nested list to 95% of the grid's rendered width on each
        // size change of the control.
        DropDatagrid_Content.Width = DataGrid_Main.ActualWidth * 0.95;
      }
    }
  }
