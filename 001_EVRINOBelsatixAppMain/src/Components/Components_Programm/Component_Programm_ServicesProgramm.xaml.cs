/*
 * Shows a table of services built from the list given to Prop_List_Programms, and lets the user
 * check rows, sort by a column, filter by name, and start, stop, restart or change the start type
 * of services through Corr_Programms_Services after a confirmation dialog opened on MainWindow.
 * Each data refresh rebuilds the row models in _list_Data, carrying over the checked flag and the
 * highlighted row by ID from the snapshot in _list_Data_prevous, then re-applies the current
 * _esort order. Bulk actions, the pause button and the search box stop and restart the static
 * polling timer MainWindow.Data_Timer_Programms_Services, so polls do not rebuild the rows while
 * the user is working with them. The shared _flag_started lets the progress dialog's cancel end a
 * bulk loop between two services.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using EVRINO.Belsatix.App.Main.Components._Components_Common;
using EVRINO.Belsatix.App.Main.Components.Components_Table;
using EVRINO.Belsatix.App.Main.Models;
using EVRINO.Belsatix.App.Main.Pages.Modals;
using EVRINO.BelsaTix.Infos.Corrections;
using EVRINO.BelsaTix.Infos.OsParams.Definitions;

namespace EVRINO.Belsatix.App.Main.Components.Components_Programm
{
	/// <summary>
	/// Логика взаимодействия для Component_Programm_ServicesProgramm.xaml
	/// </summary>
	public partial class Component_Programm_ServicesProgramm : UserControl
	{
		/// <summary>
		/// Current row models; the setter replaces it and then sorts it. The check, switch, delete
		/// and search handlers look rows up here by ID or by reference.
		/// </summary>
		private ObservableCollection<Model_Program_Services> _list_Data;
		/// <summary>
		/// Rows from before the latest refresh, kept only so the setter can restore each row's
		/// checked flag and highlight by matching IDs.
		/// </summary>
		private ObservableCollection<Model_Program_Services> _list_Data_prevous;
		/// <summary>
		/// The same model objects as _list_Data, in the order they arrived from the setter;
		/// SortList copies this list when no column sort is active.
		/// </summary>
		private ObservableCollection<Model_Program_Services> _list_Data_NotSorted;
		private int SelectedID { get; set; } = 0;

		/// <summary>
		/// Buffer that every Prop_GetChecked read clears and refills, so a list a caller got from
		/// that property changes on the next read.
		/// </summary>
		private List<Model_Program_Services> _list_Checked = new List<Model_Program_Services>();

		/// <summary>
		/// Fades the reload overlay in over 0.6 s; Animation_OpacityOut fades it out over 0.4 s.
		/// Both are used by Button_Refresh_Click.
		/// </summary>
		public System.Windows.Media.Animation.DoubleAnimation Animation_OpacityIn;
		public System.Windows.Media.Animation.DoubleAnimation Animation_OpacityOut;

		public Component_Programm_ServicesProgramm()
		{
			InitializeComponent();

			// Starts empty so the first setter call can snapshot it without a null check.
			this._list_Data = new ObservableCollection<Model_Program_Services>();

			#region Animation
			this.Animation_OpacityIn = new System.Windows.Media.Animation.DoubleAnimation
			{
				From = 0,
				To = 1,
				Duration = TimeSpan.FromSeconds(0.6),
				EasingFunction = new System.Windows.Media.Animation.QuadraticEase { EasingMode = System.Windows.Media.Animation.EasingMode.EaseInOut }
			};
			this.Animation_OpacityOut = new System.Windows.Media.Animation.DoubleAnimation
			{
				From = 1,
				To = 0,
				Duration = TimeSpan.FromSeconds(0.4),
				EasingFunction = new System.Windows.Media.Animation.QuadraticEase { EasingMode = System.Windows.Media.Animation.EasingMode.EaseInOut }
			};
			#endregion
		}

		/// <summary>
		/// Prefers the window that hosts this control; when the control is not in a window, falls
		/// back to the first open MainWindow, and is null if none is open.
		/// </summary>
		private MainWindow _mainWindow
		{
			get
			{
				if (Window.GetWindow(this) is MainWindow window)
				{
					return window;
				}

				return Application.Current.Windows.OfType<MainWindow>().FirstOrDefault();
			}
		}

		/// <summary>
		/// Rebuilds the rows from a fresh service list. Example: if the old row with ID 5 was
		/// checked and highlighted green, the new row with ID 5 starts checked and green, and rows
		/// with new IDs start unchecked and unhighlighted. A null or empty list leaves the grid as
		/// it is.
		/// </summary>
		public List<CProgramm_Service> Prop_List_Programms
		{
			set
			{
				// The snapshot must be taken before _list_Data.Clear below; otherwise the ID
				// lookups would find no previous rows. Only references are copied, so the snapshot
				// holds the old model objects.
				ObservableCollection<Model_Program_Services> prevous = new ObservableCollection<Model_Program_Services>();
				foreach (Model_Program_Services elem in this._list_Data)
				{
					var newElem = elem;
					prevous.Add(item: newElem);
				}

				this._list_Data_prevous = prevous;

				if (value != null && value.Count > 0)
				{
					this._list_Data.Clear();

					foreach (var elem in value)
					{
						if (elem != null)
						{
							bool wasSelected = false;
							// Default brush, used when the row was not highlighted before.
							Brush RowColor = new SolidColorBrush();
							if (this._list_Data_prevous.Count > 0)
							{
								var find_data = this._list_Data_prevous.Where(x => x.ID == elem.ID && x.Flag_IsSelected == true).FirstOrDefault();
								if (find_data != null)
								{
									wasSelected = true;
								}

								// Brushes are compared by reference, so this matches only when the
								// old row holds the same resource instance that
								// DataGrid_Main_SelectionChanged assigns.
								var find_data1 = this._list_Data_prevous.Where(x => x.ID == elem.ID && x.RowColor == (SolidColorBrush)FindResource("BrandGreen05_Brush")).FirstOrDefault();
								if (find_data1 != null)
								{
									RowColor = (SolidColorBrush)FindResource("BrandGreen05_Brush");
								}
							}

							var model = new Model_Program_Services
							{
								ID = elem.ID,
								ServicesName = elem.ServiceName,
								ServicesDescription = elem.Description,
								TypeStarting = elem.RunType_Str,
								ProgramState = elem.Flag_IsRunning,
								Flag_IsSelected = wasSelected,
								RowColor = RowColor
							};
							this._list_Data.Add(item: model);
						}
					}


					// Keeps the arrival order before sorting; SortList's _NotSet case reads
					// _list_Data_NotSorted, so this must be set before SortList is called.
					ObservableCollection<Model_Program_Services> unsorted = new ObservableCollection<Model_Program_Services>();
					foreach (Model_Program_Services elem in this._list_Data)
					{
						unsorted.Add(item: elem);
					}

					this._list_Data_NotSorted = unsorted;

					// SortList returns a new collection that holds the same model objects, so
					// _list_Data now holds the sorted order.
					this._list_Data = this.SortList(this._list_Data);
					this.DataGrid_Main.ItemsSource = this._list_Data;
				}
			}
		}

		/// <summary>
		/// Reads the rows the grid currently shows, not _list_Data, so while a search filter is
		/// active, checked rows that are hidden are left out of every bulk action.
		/// </summary>
		public List<Model_Program_Services> Prop_GetChecked
		{
			get
			{
				this._list_Checked.Clear();
				foreach (Model_Program_Services elem in this.DataGrid_Main.Items)
				{
					if (elem.Flag_IsSelected)
					{
						this._list_Checked.Add(elem);
					}
				}

				return this._list_Checked;
			}
		}

		public double Prop_Height
		{
			set => this.DataGrid_Main.Height = value;
		}

		/// <summary>
		/// Hooks the check box of a row made by the grid's template. Loaded comes again when a row
		/// is re-attached, so the handler is removed before it is added.
		/// </summary>
		private void Row_CheckBox_Loaded(object sender, RoutedEventArgs e)
		{
			// Expects the row template's Grid to hold the check box as its first child; the cast
			// throws otherwise.
			var checkBox = (Component_Table_CheckBox)((Grid)sender).Children[0];
			checkBox.Ev_Click -= CheckBox_Row_Click;
			checkBox.Ev_Click += CheckBox_Row_Click;
		}

		/// <summary>
		/// Нажатие чекбокса в строке
		/// </summary>
		private void CheckBox_Row_Click(object sender, RoutedEventArgs e)
		{
			// Toggles the model of the clicked row, then counts checked rows among those shown to
			// set the header check box. Example with 5 rows shown: 0 checked gives False, 5 gives
			// True, and 3 gives Indeterminate.
			if (this._list_Data != null && sender is Component_Table_CheckBox clickItem)
			{
				// Matches the check box's Prop_IdName to the model ID; if no model matches,
				// nothing is toggled, but the header state is still recounted.
				var selected = this._list_Data.Where(p => clickItem.Prop_IdName == p.ID).FirstOrDefault();
				if (selected != null)
				{
					selected.Flag_IsSelected = !selected.Flag_IsSelected;
				}

				int checkCount = 0;
				foreach (Model_Program_Services elem in this.DataGrid_Main.Items)
				{
					if (elem.Flag_IsSelected)
					{
						checkCount++;
					}
				}

				// Zero is tested first, so an empty grid gives False rather than True.
				if (checkCount == 0)
				{
					this.CheckBox_Main.Prop_ChechBoxState = Models_Enums.EBoolState.False;
				}
				else if (checkCount == this.DataGrid_Main.Items.Count)
				{
					this.CheckBox_Main.Prop_ChechBoxState = Models_Enums.EBoolState.True;
				}
				else
				{
					this.CheckBox_Main.Prop_ChechBoxState = Models_Enums.EBoolState.Indeterminate;
				}
			}
		}

		/// <summary>
		/// Нажатие чекбокса главного
		/// </summary>
		private void CheckBox_Main_Click(object sender, RoutedEventArgs e)
		{
			// False clears every shown row, and True or Indeterminate checks every shown row; rows
			// hidden by the search filter keep their flag.
			if (this.CheckBox_Main.Prop_ChechBoxState == Models_Enums.EBoolState.False)
			{
				foreach (Model_Program_Services elem in this.DataGrid_Main.Items)
				{
					elem.Flag_IsSelected = false;
				}
			}
			else
			{
				foreach (Model_Program_Services elem in this.DataGrid_Main.Items)
				{
					elem.Flag_IsSelected = true;
				}
			}
		}

		/// <summary>
		/// Depth-first walk of the visual tree below parent, excluding parent itself. It returns
		/// every descendant of type T, including ones nested inside other matches.
		/// </summary>
		private List<T> FindVisualChildren<T>(DependencyObject parent) where T : DependencyObject
		{
			var foundChildren = new List<T>();
			int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
			for (int i = 0; i < childrenCount; i++)
			{
				var child = VisualTreeHelper.GetChild(parent, i);
				if (child == null)
					continue;

				if (child is T correctlyTyped)
				{
					foundChildren.Add(correctlyTyped);
				}

				foundChildren.AddRange(FindVisualChildren<T>(child));
			}
			return foundChildren;
		}

		/// <summary>
		/// Удаление строк
		/// </summary>
		public void Button_Delele_Selected_Click()
		{
			// Resets the header check box, then animates each generated row that holds a checked
			// Component_Common_Checkbox down to zero height. The model is removed only when that
			// row's animation completes.
			this.CheckBox_Main.Prop_ChechBoxState = Models_Enums.EBoolState.False;

			foreach (Model_Program_Services row in this.DataGrid_Main.Items)
			{
				// ContainerFromItem returns null for rows the grid has not generated, such as
				// virtualized off-screen rows, and those rows are skipped.
				DataGridRow dataGridRow = (DataGridRow)this.DataGrid_Main.ItemContainerGenerator.ContainerFromItem(row);

				if (dataGridRow != null)
				{
					var checkBoxes = this.FindVisualChildren<Component_Common_Checkbox>(dataGridRow);

					foreach (var checkBox in checkBoxes)
					{
						if (checkBox.Prop_ChechBoxState == Models_Enums.EBoolState.True)
						{
							var programToRemove = checkBox.DataContext as Model_Program_Services;
							if (programToRemove != null)
							{
								var fadeOutAnimation = new System.Windows.Media.Animation.DoubleAnimation
								{
									From = dataGridRow.ActualHeight,
									To = 0,
									Duration = System.TimeSpan.FromSeconds(0.5),
									EasingFunction = new System.Windows.Media.Animation.QuadraticEase { EasingMode = System.Windows.Media.Animation.EasingMode.EaseInOut }
								};

								// Removing the row in Completed, and not inside the loop, keeps
								// DataGrid_Main.Items unchanged while the foreach walks it.
								fadeOutAnimation.Completed += (s, a) =>
								{
									this._list_Data.Remove(programToRemove);
									// Setting ItemsSource to null and back makes the grid rebuild
									// its rows from the shortened list.
									this.DataGrid_Main.ItemsSource = null;
									this.DataGrid_Main.ItemsSource = this._list_Data;
								};

								dataGridRow.BeginAnimation(HeightProperty, fadeOutAnimation);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Clears the sort arrow on all three headers, so only the header the click handler sets
		/// afterwards shows a direction.
		/// </summary>
		private void SetDefaultSort()
		{
			this.Table_Header_State.Prop_Sort = Models_Enums.ESort.Default;
			this.Table_Header_TypeStarting.Prop_Sort = Models_Enums.ESort.Default;
			this.Table_Header_Process.Prop_Sort = Models_Enums.ESort.Default;
		}

		/// <summary>
		/// Each sortable column has an ascending member and a _Desc member; SortList switches on
		/// them, and _NotSet restores arrival order.
		/// </summary>
		public enum ESortColumn
		{
			_NotSet = 0,

			ID = 3,
			ID_Desc = 4,

			State = 7,
			State_Desc = 8,

			TypeStart = 11,
			TypeStart_Desc = 12,

			Process = 15,
			Process_Desc = 16
		}

		/// <summary>
		/// Active ordering. It starts as _NotSet and survives data refreshes, because the setter
		/// sorts by it each time.
		/// </summary>
		private ESortColumn _esort { get; set; }

		/// <summary>
		/// Reads the clicked header's Prop_Sort and turns it into a new _esort. For TypeStarting,
		/// AtoZ gives TypeStart, ZtoA gives TypeStart_Desc, and any other state gives _NotSet. The
		/// other headers are reset first, so only one column shows a direction.
		/// </summary>
		private void Sort_Click(object sender, RoutedEventArgs e)
		{
			if (sender is Component_Table_SortHeader button)
			{
				// Each case compares the sender's Name with the Name of a header field. A header
				// that matches none of them falls to default.
				switch (button.Name)
				{
					case var name when name == this.Table_Header_State.Name:
						{
							if (this.Table_Header_State.Prop_Sort == Models_Enums.ESort.AtoZ)
							{
								this.SetDefaultSort();
								this._esort = ESortColumn.State_Desc;
								button.Prop_Sort = Models_Enums.ESort.AtoZ;
							}
							else if (this.Table_Header_State.Prop_Sort == Models_Enums.ESort.ZtoA)
							{
								this.SetDefaultSort();
								this._esort = ESortColumn.State;
								button.Prop_Sort = Models_Enums.ESort.ZtoA;
							}
							else
							{
								this.SetDefaultSort();
								this._esort = ESortColumn._NotSet;
							}
						}
						break;

					case var name when name == this.Table_Header_TypeStarting.Name:
						{
							if (this.Table_Header_TypeStarting.Prop_Sort == Models_Enums.ESort.AtoZ)
							{
								this.SetDefaultSort();
								this._esort = ESortColumn.TypeStart;
								button.Prop_Sort = Models_Enums.ESort.AtoZ;
							}
							else if (this.Table_Header_TypeStarting.Prop_Sort == Models_Enums.ESort.ZtoA)
							{
								this.SetDefaultSort();
								this._esort = ESortColumn.TypeStart_Desc;
								button.Prop_Sort = Models_Enums.ESort.ZtoA;
							}
							else
							{
								this.SetDefaultSort();
								this._esort = ESortColumn._NotSet;
							}
						}
						break;

					case var name when name == this.Table_Header_Process.Name:
						{
							if (this.Table_Header_Process.Prop_Sort == Models_Enums.ESort.AtoZ)
							{
								this.SetDefaultSort();
								this._esort = ESortColumn.Process;
								button.Prop_Sort = Models_Enums.ESort.AtoZ;
							}
							else if (this.Table_Header_Process.Prop_Sort == Models_Enums.ESort.ZtoA)
							{
								this.SetDefaultSort();
								this._esort = ESortColumn.Process_Desc;
								button.Prop_Sort = Models_Enums.ESort.ZtoA;
							}
							else
							{
								this.SetDefaultSort();
								this._esort = ESortColumn._NotSet;
							}
						}
						break;

					default:

						// Reached only for a sort header this handler does not know.
						MessageBox.Show("Ошибка");
						break;
				}

				e.Handled = true;
			}

			// Binds a freshly sorted copy but leaves _list_Data in its previous order; both hold
			// the same models, so flag changes made through either one show in the other.
			this.DataGrid_Main.ItemsSource = this.SortList(this._list_Data);
		}

		/// <summary>
		/// Returns a new collection of the same model objects in the order _esort selects. Example
		/// with Process and names c, a, b: the result is a, b, c. For State, ascending places
		/// stopped services (false) before running ones (true).
		/// </summary>
		private ObservableCollection<Model_Program_Services> SortList(ObservableCollection<Model_Program_Services> SourceList)
		{
			// LINQ ordering is deferred; it runs when the loop below enumerates list.
			IEnumerable<Model_Program_Services> list = SourceList;

			switch (this._esort)
			{
				// Ignores SourceList and copies _list_Data_NotSorted, which restores the order the
				// setter received.
				case ESortColumn._NotSet:
					ObservableCollection<Model_Program_Services> collection_copy = new ObservableCollection<Model_Program_Services>();
					foreach (Model_Program_Services elem in this._list_Data_NotSorted)
					{
						var copyElem = elem;
						collection_copy.Add(copyElem);
					}
					return collection_copy;

				case ESortColumn.ID:
					list = list.OrderBy(x => x.ID);
					break;

				case ESortColumn.ID_Desc:
					list = list.OrderByDescending(x => x.ID);
					break;

				case ESortColumn.State:
					list = list.OrderBy(x => x.ProgramState);
					break;

				case ESortColumn.State_Desc:
					list = list.OrderByDescending(x => x.ProgramState);
					break;

				case ESortColumn.TypeStart:
					list = list.OrderBy(x => x.TypeStarting);
					break;

				case ESortColumn.TypeStart_Desc:
					list = list.OrderByDescending(x => x.TypeStarting);
					break;

				case ESortColumn.Process:
					list = list.OrderBy(x => x.ServicesName);
					break;

				case ESortColumn.Process_Desc:
					list = list.OrderByDescending(x => x.ServicesName);
					break;
			}

			// OrderBy is stable, so rows with equal keys keep their source order in the new
			// collection.
			ObservableCollection<Model_Program_Services> collection = new ObservableCollection<Model_Program_Services>();
			foreach (Model_Program_Services elem in list)
			{
				var copyElem = elem;
				collection.Add(copyElem);
			}

			return collection;
		}

		/// <summary>
		/// Clears the highlight on every row, then highlights the grid's current item with the
		/// shared resource brush. The setter looks for that same brush to keep the highlight across
		/// refreshes.
		/// </summary>
		private void DataGrid_Main_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (sender is DataGrid table)
			{
				// ToList takes a snapshot, so the loop walks a separate list while it assigns
				// brushes.
				foreach (var item in this._list_Data.ToList())
				{
					item.RowColor = new SolidColorBrush();
				}

				if (table.CurrentItem is Model_Program_Services selected)
				{
					selected.RowColor = (SolidColorBrush)FindResource("BrandGreen05_Brush");
				}
			}
		}

		/// <summary>
		/// Hooks the start/stop switch of a row made by the grid's template. Loaded comes again
		/// when a row is re-attached, so the handler is removed before it is added.
		/// </summary>
		private void Row_SwitchButton_Loaded(object sender, RoutedEventArgs e)
		{
			var button = (Component_Table_ButtonSwitch)((Grid)sender).Children[0];
			button.Ev_Button_Click -= ButtonSwitch_Click;
			button.Ev_Button_Click += ButtonSwitch_Click;
		}

		/// <summary>
		/// Closes any open dialog, then asks for confirmation with wording based on the row's
		/// current ProgramState. On OK the service is stopped if it is running and started
		/// otherwise, and a success or error dialog follows.
		/// </summary>
		private void ButtonSwitch_Click(object sender, RoutedEventArgs e)
		{
			if (sender is Component_Table_ButtonSwitch button)
			{
				this._mainWindow.Dialog_Close();
				var element = button.DataContext;
				var programToSwith = element as Model_Program_Services;
                if (programToSwith != null)
                {
					var modal = new Pages_Modal_ExtendedModal
					{
						Prop_TitleText = programToSwith.ProgramState ? "Вы уверены, что хотите отключить службу?" : "Вы уверены, что хотите включить службу?",
						Prop_ContentText = programToSwith.ServicesName,
						Prop_OkText = "Да",
						Prop_CancelText = "Отменить"
					};

					modal.Ev_Cancel += (s, e) =>
					{
						this._mainWindow.Dialog_Close();
					};

					// The service call runs on a worker thread through Task.Run. The await resumes
					// on the UI thread, so the models and dialogs below can be touched directly.
					modal.Ev_Ok += async (s, e) =>
					{
						bool res;
						if (programToSwith.ProgramState)
						{
							res = await Task.Run(() => EVRINO.BelsaTix.Infos.Corrections.Corr_Programms_Services.Stop(programToSwith.ServicesName));
						}

						else
						{
							res = await Task.Run(() => EVRINO.BelsaTix.Infos.Corrections.Corr_Programms_Services.Start(programToSwith.ServicesName));
						}

						if (res)
						{
							this._mainWindow.Dialog_Close();

							// Finds the row by the button's Prop_IdName and flips its
							// ProgramState, so the switch shows the new state without waiting for
							// the next poll.
							var searchItemByID = this._list_Data.Where(p => p.ID == button.Prop_IdName).FirstOrDefault();
							if (searchItemByID != null)
							{
								searchItemByID.ProgramState = !searchItemByID.ProgramState;
							}

							Pages_Modal_StandartModal pages_Modal_Sucsess_Enabled = new Pages_Modal_StandartModal
							{
								Prop_Title = "Параметр службы изменен",
								Prop_Content = programToSwith.ServicesName,
								Prop_ButtonText = "Закрыть"
							};

							pages_Modal_Sucsess_Enabled.Ev_Click += (s, e) => { this._mainWindow.Dialog_Close(); };
							this._mainWindow.ModalDialog_Open(pages_Modal_Sucsess_Enabled, false);


							searchItemByID = null;
							pages_Modal_Sucsess_Enabled = null;
						}
						else
						{
							Pages_Modal_StandartModal pages_Modal_Warn_Enabled = new Pages_Modal_StandartModal
							{
								Prop_Title = "Возникла ошибка при изменении параметра",
								Prop_Content = "Система блокировала изменение параметра данной службы.",
								Prop_ButtonText = "Закрыть"
							};

							pages_Modal_Warn_Enabled.Ev_Click += (s, e) => { this._mainWindow.Dialog_Close(); };
							this._mainWindow.ModalDialog_Open(pages_Modal_Warn_Enabled, false);

							pages_Modal_Warn_Enabled = null;
						}
					};

					this._mainWindow.ModalDialog_Open(modal, false);
				}
			}
		}

		/// <summary>
		/// The polling timer is static on MainWindow, so pausing here pauses refreshes for every
		/// user of that timer.
		/// </summary>
		private void Button_Pause_Click(object sender, RoutedEventArgs e)
		{
			if (this.Button_Pause.Prop_Enabled)
			{
				MainWindow.Data_Timer_Programms_Services.Stop();

			}
			else
			{
				MainWindow.Data_Timer_Programms_Services.Start();
			}
		}

		/// <summary>
		/// Shows the overlay, asks the timer for one immediate poll, and hides the overlay after
		/// fixed delays of 1 s and then 300 ms, whether or not the poll has finished.
		/// </summary>
		private async void Button_Refresh_Click(object sender, RoutedEventArgs e)
		{
			this.Border_ReloadAnimation.Visibility = Visibility.Visible;
			this.Border_ReloadAnimation.BeginAnimation(OpacityProperty, this.Animation_OpacityIn);

			MainWindow.Data_Timer_Programms_Services.Start_Once();
			await Task.Delay(1000);

			this.Border_ReloadAnimation.BeginAnimation(OpacityProperty, this.Animation_OpacityOut);

			await Task.Delay(300);
			this.Border_ReloadAnimation.Visibility = Visibility.Collapsed;
		}

		/// <summary>
		/// Shared by all four bulk actions. Each action sets it to true, and the progress dialog's
		/// cancel sets it to false. Loops check it only before each service, so a cancel takes
		/// effect after the current call returns.
		/// </summary>
		private bool _flag_started = false;

		/// <summary>
		/// Asks for confirmation, then stops each checked, shown service in display order, updates
		/// the progress dialog after each one, and ends with a summary dialog. Play, Reload and
		/// ChangeTypeRun follow the same pattern.
		/// </summary>
		private void Header_Services_Stop_Button_Click(object sender, RoutedEventArgs e)
		{
			// Prop_GetChecked rebuilds its list on every read; it is read twice here, and both
			// reads see the same rows.
			if (this.Prop_GetChecked.Count > 0)
			{
				var list_names = this.Prop_GetChecked.Select(n => n.ServicesName).ToList();

				var modal = new Pages_Modal_ExtendedModal
				{
					Prop_TitleText = $"Вы уверены, что хотие остановить работу этих служб?",
					Prop_ContentText = string.Join(", ", list_names),
					Prop_OkText = "Да",
					Prop_CancelText = "Отменить"
				};

				modal.Ev_Cancel += (s, e) =>
				{
					this._mainWindow.Dialog_Close();
				};

				// Opens the progress dialog, whose cancel clears _flag_started, closes the dialog
				// and restarts polling.
				modal.Ev_Ok += async (s, e) =>
				{
					this._flag_started = true;

					Pages_Modal_ServicesAction pages_Modal_Stopping_Services = new Pages_Modal_ServicesAction
					{
						Prop_Title = "Идет остановка служб",
					};

					pages_Modal_Stopping_Services.Ev_Cancel += (s, e) =>
					{
						this._flag_started = false;
						this._mainWindow.Dialog_Close();
						MainWindow.Data_Timer_Programms_Services.Start();
					};

					this._mainWindow.ModalDialog_Open(pages_Modal_Stopping_Services, false);

					// The timer is stopped so a poll cannot replace ItemsSource while the loop
					// below walks DataGrid_Main.Items.
					MainWindow.Data_Timer_Programms_Services.Stop();

					List<string> list_success = new List<string>();
					List<string> list_err = new List<string>();

					// Each Stop is awaited on a worker thread, which leaves the UI thread free
					// between services; that is when the cancel button can be handled.
					foreach (Model_Program_Services elem in this.DataGrid_Main.Items)
					{
						if (!this._flag_started)
						{
							break;
						}

						if (elem.Flag_IsSelected)
						{
							bool res = await Task.Run(() => Corr_Programms_Services.Stop(elem.ServicesName));
							if (res)
							{
								// Only the header check box is reset; the row models stay checked.
								this.CheckBox_Main.Prop_ChechBoxState = Models_Enums.EBoolState.False;
								list_success.Add(elem.ServicesName);

								pages_Modal_Stopping_Services.Prop_Text = $"{elem.ServicesName} - Остановлена";
							}
							else
							{
								list_err.Add(elem.ServicesName);

								pages_Modal_Stopping_Services.Prop_Text = $"{elem.ServicesName} - не остановлена, системная или незапущенная";
							}

							// Adds a 50 ms pause after every service, so stopping 20 checked
							// services adds at least one second.
							await Task.Delay(50);
							elem.ProgramState = false;
						}
					}

					this._mainWindow.Dialog_Close();
					MainWindow.Data_Timer_Programms_Services.Start();

					var switched = true;

					if (switched)
					{

						// Builds the summary. Example: successes A and B and failure C give the
						// success heading plus "A,B", a line break, then the failure heading plus
						// "C". Substring removes the trailing comma, and it runs only after at
						// least one name has been appended.
						string service_str = "";

						if (list_success.Count > 0)
						{
							service_str = $"Остановленные службы: ";

							foreach (var elem in list_success)
							{
								service_str += $"{elem},";
							}

							service_str = service_str.Substring(0, service_str.Length - 1);
						}

						if (list_err.Count > 0)
						{
							if (!string.IsNullOrEmpty(service_str))
							{
								service_str += "\n\r";
							}

							service_str += $"Не остановленные службы: ";

							foreach (var elem in list_err)
							{
								service_str += $"{elem},";
							}

							service_str = service_str.Substring(0, service_str.Length - 1);
						}

						Pages_Modal_StandartModal pages_Modal_Sucsess_Enabled = new Pages_Modal_StandartModal
						{
							Prop_Title = list_success.Count > 0 ? "Службы остановлены" : "Система заблокировала остановку служб",
							Prop_Content = service_str,
							Prop_ButtonText = "Закрыть"
						};

						pages_Modal_Sucsess_Enabled.Ev_Click += (s, e) => { this._mainWindow.Dialog_Close(); };
						this._mainWindow.ModalDialog_Open(pages_Modal_Sucsess_Enabled, false);
					}
					else
					{
						Pages_Modal_StandartModal pages_Modal_Warn_Enabled = new Pages_Modal_StandartModal
						{
							Prop_Title = "Возникла ошибка при остановке",
							Prop_Content = "Система блокировала остановку служб.",
							Prop_ButtonText = "Закрыть"
						};

						pages_Modal_Warn_Enabled.Ev_Click += (s, e) => { this._mainWindow.Dialog_Close(); };
						this._mainWindow.ModalDialog_Open(pages_Modal_Warn_Enabled, false);
					}

				};

				this._mainWindow.ModalDialog_Open(modal, false);
			}
			else
			{
				Pages_Modal_StandartModal pages_Modal_Warn_Enabled = new Pages_Modal_StandartModal
				{
					Prop_Title = "Ничего не выбрано",
					Prop_Content = "Выберите хотя бы один элемент",
					Prop_ButtonText = "Закрыть"
				};

				pages_Modal_Warn_Enabled.Ev_Click += (s, e) => { this._mainWindow.Dialog_Close(); };
				this._mainWindow.ModalDialog_Open(pages_Modal_Warn_Enabled, false);
			}
		}

		/// <summary>
		/// Same flow as the stop action, but it calls Start on each checked, shown service and
		/// marks each processed row's ProgramState as running.
		/// </summary>
		private void Header_Services_Play_Button_Click(object sender, RoutedEventArgs e)
		{
			if (this.Prop_GetChecked.Count > 0)
			{
				var list_names = this.Prop_GetChecked.Select(n => n.ServicesName).ToList();

				var modal = new Pages_Modal_ExtendedModal
				{
					Prop_TitleText = "Вы уверены, что хотие запустить работу этих служб?",
					Prop_ContentText = string.Join(", ", list_names),
					Prop_OkText = "Да",
					Prop_CancelText = "Отменить"
				};

				modal.Ev_Cancel += (s, e) =>
				{
					this._mainWindow.Dialog_Close();
				};

				// Sets the flag and opens the progress dialog before stopping the timer; polling
				// stays off until the loop ends or the user cancels.
				modal.Ev_Ok += async (s, e) =>
				{
					this._flag_started = true;

					Pages_Modal_ServicesAction pages_Modal_Starting_Services = new Pages_Modal_ServicesAction
					{
						Prop_Title = "Идет запуск служб",
					};

					pages_Modal_Starting_Services.Ev_Cancel += (s, e) =>
					{
						this._flag_started = false;
						this._mainWindow.Dialog_Close();
						MainWindow.Data_Timer_Programms_Services.Start();
					};

					this._mainWindow.ModalDialog_Open(pages_Modal_Starting_Services, false);

					List<string> list_success = new List<string>();
					List<string> list_err = new List<string>();

					MainWindow.Data_Timer_Programms_Services.Stop();
					foreach (Model_Program_Services elem in this.DataGrid_Main.Items)
					{
						if (!this._flag_started)
						{
							break;
						}

						if (elem.Flag_IsSelected)
						{
							bool res = await Task.Run(() => Corr_Programms_Services.Start(elem.ServicesName));
							if (res)
							{
								this.CheckBox_Main.Prop_ChechBoxState = Models_Enums.EBoolState.False;
								list_success.Add(elem.ServicesName);

								pages_Modal_Starting_Services.Prop_Text = $"{elem.ServicesName} - Запущена";
							}
							else
							{
								list_err.Add(elem.ServicesName);
								pages_Modal_Starting_Services.Prop_Text = $"{elem.ServicesName} - не запущена, системная";
							}

							await Task.Delay(50);
							elem.ProgramState = true;
						}
					}

					this._mainWindow.Dialog_Close();
					MainWindow.Data_Timer_Programms_Services.Start();

					var switched = true;

					if (switched)
					{
						// Same summary format as the stop action, with the start headings.
						string service_str = "";

						if (list_success.Count > 0)
						{
							service_str = $"Запущенные службы: ";

							foreach (var elem in list_success)
							{
								service_str += $"{elem},";
							}

							service_str = service_str.Substring(0, service_str.Length - 1);
						}


						if (list_err.Count > 0)
						{
							if (!string.IsNullOrEmpty(service_str))
							{
								service_str += "\n\r";
							}

							service_str += $"Не запущенные службы: ";

							foreach (var elem in list_err)
							{
								service_str += $"{elem},";
							}

							service_str = service_str.Substring(0, service_str.Length - 1);
						}

						Pages_Modal_StandartModal pages_Modal_Sucsess_Enabled = new Pages_Modal_StandartModal
						{
							Prop_Title = list_success.Count > 0 ? "Службы запущены" : "Система заблокировала запуск служб",
							Prop_Content = service_str,
							Prop_ButtonText = "Закрыть"
						};

						pages_Modal_Sucsess_Enabled.Ev_Click += (s, e) => { this._mainWindow.Dialog_Close(); };
						this._mainWindow.ModalDialog_Open(pages_Modal_Sucsess_Enabled, false);
					}
					else
					{
						Pages_Modal_StandartModal pages_Modal_Warn_Enabled = new Pages_Modal_StandartModal
						{
							Prop_Title = "Возникла ошибка при запуске",
							Prop_Content = "Система блокировала запуск",
							Prop_ButtonText = "Закрыть"
						};

						pages_Modal_Warn_Enabled.Ev_Click += (s, e) => { this._mainWindow.Dialog_Close(); };
						this._mainWindow.ModalDialog_Open(pages_Modal_Warn_Enabled, false);
					}

				};

				this._mainWindow.ModalDialog_Open(modal, false);
			}
			else
			{
				Pages_Modal_StandartModal pages_Modal_Warn_Enabled = new Pages_Modal_StandartModal
				{
					Prop_Title = "Ничего не выбрано",
					Prop_Content = "Выберите хотя бы один элемент",
					Prop_ButtonText = "Закрыть"
				};

				pages_Modal_Warn_Enabled.Ev_Click += (s, e) => { this._mainWindow.Dialog_Close(); };
				this._mainWindow.ModalDialog_Open(pages_Modal_Warn_Enabled, false);
			}
		}

		/// <summary>
		/// Restarts each checked, shown service by awaiting Stop and then Start. Start is attempted
		/// even if Stop failed, and a service counts as a success only when both calls return true.
		/// ProgramState is not changed here.
		/// </summary>
		private void Header_Services_Reload_Button_Click(object sender, RoutedEventArgs e)
		{
			if (this.Prop_GetChecked.Count > 0)
			{
				var list_names = this.Prop_GetChecked.Select(n => n.ServicesName).ToList();

				var modal = new Pages_Modal_ExtendedModal
				{
					Prop_TitleText = "Вы уверены, что хотие перезапустить эти службы?",
					Prop_ContentText = string.Join(", ", list_names),
					Prop_OkText = "Да",
					Prop_CancelText = "Отменить"
				};

				modal.Ev_Cancel += (s, e) =>
				{
					this._mainWindow.Dialog_Close();
				};

				modal.Ev_Ok += async (s, e) =>
				{
					this._flag_started = true;

					Pages_Modal_ServicesAction pages_Modal_Starting_Services = new Pages_Modal_ServicesAction
					{
						Prop_Title = "Идет перезапуск служб",
					};

					pages_Modal_Starting_Services.Ev_Cancel += (s, e) =>
					{
						this._flag_started = false;
						this._mainWindow.Dialog_Close();
						MainWindow.Data_Timer_Programms_Services.Start();
					};

					this._mainWindow.ModalDialog_Open(pages_Modal_Starting_Services, false);

					List<string> list_success = new List<string>();
					List<string> list_err = new List<string>();

					MainWindow.Data_Timer_Programms_Services.Stop();
					foreach (Model_Program_Services elem in this.DataGrid_Main.Items)
					{
						if (!this._flag_started)
						{
							break;
						}

						if (elem.Flag_IsSelected)
						{
							// The two calls run one after the other, so Start begins only after
							// Stop has returned.
							bool stopped = await Task.Run(() => Corr_Programms_Services.Stop(elem.ServicesName));
							bool started = await Task.Run(() => Corr_Programms_Services.Start(elem.ServicesName));
							if (stopped && started)
							{
								this.CheckBox_Main.Prop_ChechBoxState = Models_Enums.EBoolState.False;
								list_success.Add(elem.ServicesName);

								pages_Modal_Starting_Services.Prop_Text = $"{elem.ServicesName} - Перезапущена";
							}
							else
							{
								list_err.Add(elem.ServicesName);

								pages_Modal_Starting_Services.Prop_Text = $"{elem.ServicesName} - не перезапущена, системная";
							}

							await Task.Delay(50);
						}
					}

					this._mainWindow.Dialog_Close();
					MainWindow.Data_Timer_Programms_Services.Start();

					var switched = true;

					if (switched)
					{
						// Same summary format as the stop action, with the restart headings.
						string service_str = "";

						if (list_success.Count > 0)
						{
							service_str = $"Перезапущенные службы: ";

							foreach (var elem in list_success)
							{
								service_str += $"{elem},";
							}

							service_str = service_str.Substring(0, service_str.Length - 1);
						}


						if (list_err.Count > 0)
						{
							if (!string.IsNullOrEmpty(service_str))
							{
								service_str += "\n\r";
							}

							service_str += $"Не перезапущенные службы: ";

							foreach (var elem in list_err)
							{
								service_str += $"{elem},";
							}

							service_str = service_str.Substring(0, service_str.Length - 1);
						}

						Pages_Modal_StandartModal pages_Modal_Sucsess_Enabled = new Pages_Modal_StandartModal
						{
							Prop_Title = list_success.Count > 0 ? "Службы перезапущенны" : "Система заблокировала перезапуск служб",
							Prop_Content = service_str,
							Prop_ButtonText = "Закрыть"
						};

						pages_Modal_Sucsess_Enabled.Ev_Click += (s, e) => { this._mainWindow.Dialog_Close(); };
						this._mainWindow.ModalDialog_Open(pages_Modal_Sucsess_Enabled, false);
					}
					else
					{
						Pages_Modal_StandartModal pages_Modal_Warn_Enabled = new Pages_Modal_StandartModal
						{
							Prop_Title = "Возникла ошибка при перезапуске",
							Prop_Content = "Система блокировала перезапуск",
							Prop_ButtonText = "Закрыть"
						};

						pages_Modal_Warn_Enabled.Ev_Click += (s, e) => { this._mainWindow.Dialog_Close(); };
						this._mainWindow.ModalDialog_Open(pages_Modal_Warn_Enabled, false);
					}

				};

				this._mainWindow.ModalDialog_Open(modal, false);
			}
			else
			{
				Pages_Modal_StandartModal pages_Modal_Warn_Enabled = new Pages_Modal_StandartModal
				{
					Prop_Title = "Ничего не выбрано",
					Prop_Content = "Выберите хотя бы один элемент",
					Prop_ButtonText = "Закрыть"
				};

				pages_Modal_Warn_Enabled.Ev_Click += (s, e) => { this._mainWindow.Dialog_Close(); };
				this._mainWindow.ModalDialog_Open(pages_Modal_Warn_Enabled, false);
			}
		}

		/// <summary>
		/// Requires at least one checked row and a dropdown title different from its placeholder
		/// text. The dropdown's Prop_StartMode is then applied to each checked, shown service.
		/// </summary>
		private void Header_Services_ChangeTypeRun_Button_Click(object sender, RoutedEventArgs e)
		{
			if (this.Prop_GetChecked.Count > 0)
			{
				// The dropdown title equal to this placeholder is taken to mean no start type has
				// been picked, and a warning dialog is shown.
				if (this.Dropdown_Services.Prop_Title != "Тип запуска")
				{
					var list_names = this.Prop_GetChecked.Select(n => n.ServicesName).ToList();

					var modal = new Pages_Modal_ExtendedModal
					{
						Prop_TitleText = "Вы уверены, что хотие сменить тип запуска у этих служб?",
						Prop_ContentText = string.Join(", ", list_names),
						Prop_OkText = "Да",
						Prop_CancelText = "Отменить"
					};

					modal.Ev_Cancel += (s, e) =>
					{
						this._mainWindow.Dialog_Close();
					};

					modal.Ev_Ok += async (s, e) =>
					{
						this._flag_started = true;

						Pages_Modal_ServicesAction pages_Modal_Starting_Services = new Pages_Modal_ServicesAction
						{
							Prop_Title = "Идет смена типа запуска служб",
						};

						pages_Modal_Starting_Services.Ev_Cancel += (s, e) =>
						{
							this._flag_started = false;
							this._mainWindow.Dialog_Close();
							MainWindow.Data_Timer_Programms_Services.Start();
						};

						this._mainWindow.ModalDialog_Open(pages_Modal_Starting_Services, false);

						List<string> list_success = new List<string>();
						List<string> list_err = new List<string>();

						MainWindow.Data_Timer_Programms_Services.Stop();
						foreach (Model_Program_Services elem in this.DataGrid_Main.Items)
						{
							if (!this._flag_started)
							{
								break;
							}

							if (elem.Flag_IsSelected)
							{
								// ChangeStartMode is called directly on the UI thread; the 50 ms
								// await after each service still yields, so the cancel button can
								// be handled between services.
								var res = Corr_Programms_Services.ChangeStartMode(elem.ServicesName, this.Dropdown_Services.Prop_StartMode);
								if (res)
								{
									list_success.Add(elem.ServicesName);

									pages_Modal_Starting_Services.Prop_Text = $"{elem.ServicesName} - Изменена";
									// Copies the dropdown's title into the row, so the column
									// shows the new start type until the next poll refreshes it.
									elem.TypeStarting = this.Dropdown_Services.Prop_Title;
								}
								else
								{
									list_err.Add(elem.ServicesName);

									pages_Modal_Starting_Services.Prop_Text = $"{elem.ServicesName} - не изменена, системная";
								}

								await Task.Delay(50);
							}
						}

						this._mainWindow.Dialog_Close();
						MainWindow.Data_Timer_Programms_Services.Start();

						var switched = true;

						if (switched)
						{
							// Same summary format as the stop action; the success title includes
							// the chosen start type.
							string service_str = "";

							if (list_success.Count > 0)
							{
								service_str = $"Измененные службы: ";

								foreach (var elem in list_success)
								{
									service_str += $"{elem},";
								}

								service_str = service_str.Substring(0, service_str.Length - 1);
							}

							if (list_err.Count > 0)
							{
								if (!string.IsNullOrEmpty(service_str))
								{
									service_str += "\n\r";
								}

								service_str += $"Не измененные службы: ";

								foreach (var elem in list_err)
								{
									service_str += $"{elem},";
								}

								service_str = service_str.Substring(0, service_str.Length - 1);
							}

							Pages_Modal_StandartModal pages_Modal_Sucsess_Enabled = new Pages_Modal_StandartModal
							{
								Prop_Title = list_success.Count > 0 ? $"Тип запуска служб изменен на {this.Dropdown_Services.Prop_Title}" : "Система заблокировала изменение параметра",
								Prop_Content = service_str,
								Prop_ButtonText = "Закрыть"
							};

							pages_Modal_Sucsess_Enabled.Ev_Click += (s, e) => { this._mainWindow.Dialog_Close(); };
							this._mainWindow.ModalDialog_Open(pages_Modal_Sucsess_Enabled, false);
						}
						else
						{
							Pages_Modal_StandartModal pages_Modal_Warn_Enabled = new Pages_Modal_StandartModal
							{
								Prop_Title = "Возникла ошибка при смене типа запуска",
								Prop_Content = "Система блокировала смену типа запуска",
								Prop_ButtonText = "Закрыть"
							};

							pages_Modal_Warn_Enabled.Ev_Click += (s, e) => { this._mainWindow.Dialog_Close(); };
							this._mainWindow.ModalDialog_Open(pages_Modal_Warn_Enabled, false);
						}

					};

					this._mainWindow.ModalDialog_Open(modal, false);
				}
				else
				{
					Pages_Modal_StandartModal pages_Modal_Warn_Enabled = new Pages_Modal_StandartModal
					{
						Prop_Title = "Неверный тип запуска",
						Prop_Content = "Выберите тип запуска в выпадающем меню",
						Prop_ButtonText = "Закрыть"
					};

					pages_Modal_Warn_Enabled.Ev_Click += (s, e) => { this._mainWindow.Dialog_Close(); };
					this._mainWindow.ModalDialog_Open(pages_Modal_Warn_Enabled, false);
				}
			}
			else
			{
				Pages_Modal_StandartModal pages_Modal_Warn_Enabled = new Pages_Modal_StandartModal
				{
					Prop_Title = "Ничего не выбрано",
					Prop_Content = "Выберите хотя бы один элемент",
					Prop_ButtonText = "Закрыть"
				};

				pages_Modal_Warn_Enabled.Ev_Click += (s, e) => { this._mainWindow.Dialog_Close(); };
				this._mainWindow.ModalDialog_Open(pages_Modal_Warn_Enabled, false);
			}
		}

		/// <summary>
		/// Expects the grid's first visual child to be a Decorator that wraps a ScrollViewer; if it
		/// is not, the click does nothing.
		/// </summary>
		private void Button_Up_Click(object sender, RoutedEventArgs e)
		{
			if (this.DataGrid_Main.Items.Count > 0)
			{
				if (VisualTreeHelper.GetChild(this.DataGrid_Main, 0) is Decorator border)
				{
					if (border.Child is ScrollViewer scrollViewer)
					{
						// UpdateLayout brings VerticalOffset up to date before it is read.
						scrollViewer.UpdateLayout();
						// Moves up by 10 units of the viewer's offset: rows when content scrolling
						// is logical, and pixels otherwise.
						scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset 
							- 10);
					}
				}
			}
		}

		private void Button_Down_Click(object sender, RoutedEventArgs e)
		{
			if (this.DataGrid_Main.Items.Count > 0)
			{
				if (VisualTreeHelper.GetChild(this.DataGrid_Main, 0) is Decorator border)
				{
					if (border.Child is ScrollViewer scrollViewer)
					{
						scrollViewer.UpdateLayout();
						// Moves down by the same 10 units as the up button.
						scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset 
							+ 10);
					}
				}
			}
		}

		private void Button_LiftTop_Click(object sender, RoutedEventArgs e)
		{
			if (this.DataGrid_Main.Items.Count > 0)
			{
				if (VisualTreeHelper.GetChild(this.DataGrid_Main, 0) is Decorator border)
				{
					if (border.Child is ScrollViewer scrollViewer)
					{
						scrollViewer.UpdateLayout();
						// Offset 0 is the top of the list.
						scrollViewer.ScrollToVerticalOffset(0);
					}
				}
			}
		}

		private void Button_LiftDown_Click(object sender, RoutedEventArgs e)
		{
			if (this.DataGrid_Main.Items.Count > 0)
			{
				if (VisualTreeHelper.GetChild(this.DataGrid_Main, 0) is Decorator border)
				{
					if (border.Child is ScrollViewer scrollViewer)
					{
						scrollViewer.UpdateLayout();
						// ScrollableHeight is the largest valid offset, so this scrolls to the
						// last rows.
						scrollViewer.ScrollToVerticalOffset(scrollViewer.ScrollableHeight);
					}
				}
			}
		}

		/// <summary>
		/// A non-blank query other than the placeholder "Поиск" stops polling and shows only rows
		/// whose name contains the text, ignoring case under the current culture; for example,
		/// "sql" matches "MSSQLServer". Clearing the query restarts polling and shows the full list
		/// again.
		/// </summary>
		private void Comp_Search_Ev_TextChanged(object sender, RoutedEventArgs e)
		{
			if (!string.IsNullOrWhiteSpace(Comp_Search.Prop_text) &&
					Comp_Search.Prop_text != "Поиск")
			{
				MainWindow.Data_Timer_Programms_Services.Stop();
				// The filter is a deferred LINQ query rather than a collection; the grid evaluates
				// it against _list_Data when it enumerates its rows.
				this.DataGrid_Main.ItemsSource = _list_Data.Where(x => x.ServicesName.Contains(this.Comp_Search.Prop_text, StringComparison.CurrentCultureIgnoreCase));
			}
			else
			{
				MainWindow.Data_Timer_Programms_Services.Start();
				this.DataGrid_Main.ItemsSource = _list_Data;
			}
		}
	}
}
