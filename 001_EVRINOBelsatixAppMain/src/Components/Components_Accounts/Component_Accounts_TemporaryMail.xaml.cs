/*
 * Manages a temporary mailbox view: the generate button creates an address through TempMail, keeps
 * it in AppDatas_Api.TempMail_Address, and loads its messages into a sortable grid. Only users
 * with both AppConfigWPF status flags set can generate; everyone else gets a purchase dialog. Each
 * fetch runs on a worker thread, and its result goes to the Prop_Data setter, which converts the
 * rows, refills list_data and fades out the loading overlay. The refresh, single-message delete
 * and delete-all handlers depend on that shared address and on list_data. Every dialog is opened
 * and closed through the hosting MainWindow.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using EVRINO.Belsatix.App.Main.Common;
using EVRINO.Belsatix.App.Main.Components.Components_Table;
using EVRINO.Belsatix.App.Main.Components._Components_Common;
using EVRINO.Belsatix.App.Main.Models;
using EVRINO.Belsatix.App.Main.Pages.Modals;
using EVRINO.Belsatix.Busines;
using EVRINO.Belsatix.Busines.Api.v1_TempMail.Models;
using EVRINO.Belsatix.Busines.Common;

namespace EVRINO.Belsatix.App.Main.Components.Components_Accounts
{
	/// <summary>
	/// Логика взаимодействия для Component_Accounts_TemporaryMail.xaml
	/// </summary>
	public partial class Component_Accounts_TemporaryMail : UserControl
	{
		private bool first_Run;
		/// <summary>
		/// Makes the address, fetch and delete calls; generation and fetching go through Task.Run,
		/// while every delete is called directly on the UI thread.
		/// </summary>
		private readonly TempMail _bl_TempMail;
		/// <summary>
		/// Unsorted messages of the current address; the grid binds to it after a load and to a
		/// sorted copy after a header click, and delete-all walks through it.
		/// </summary>
		private ObservableCollection<Model_TempMail_Message> list_data;
		public DoubleAnimation Animation_OpacityIn;
		public DoubleAnimation Animation_OpacityOut;

		#region First Load:

		/// <summary>
		/// Перегрузка компоновщика
		/// </summary>
		public Component_Accounts_TemporaryMail()
		{
			InitializeComponent();

			_bl_TempMail = new TempMail();
			list_data = new ObservableCollection<Model_TempMail_Message>();
			// The first generation needs no confirmation, as after Act_GoDefault.
			first_Run = true;

			// The fade-out fits the 300 ms that ReloadAnimation_Off waits before hiding the border.
			Animation_OpacityIn = new()
			{
				From = 0,
				To = 1,
				Duration = TimeSpan.FromSeconds(0.3),
				EasingFunction = new QuadraticEase() { EasingMode = EasingMode.EaseInOut }
			};
			Animation_OpacityOut = new()
			{
				From = 1,
				To = 0,
				Duration = TimeSpan.FromSeconds(0.3),
				EasingFunction = new QuadraticEase() { EasingMode = EasingMode.EaseInOut }
			};

			// Starts with the generate block showing its ready text and with the action buttons
			// and table hidden.
			GoToDefault();
		}

		#endregion

		#region public - methods

		/// <summary>
		/// Write-only. Each assignment replaces list_data instead of adding to it, so a reload
		/// drops rows the server no longer returns. A null or empty list shows the replacement
		/// banner in place of the grid. Both branches start the overlay fade-out, which is how the
		/// refresh overlay gets hidden.
		/// </summary>
		public List<Model_TempMail_Message_v1> Prop_Data
		{
			set
			{
				ReplacementBanner.Visibility = Visibility.Hidden;
				list_data = new ObservableCollection<Model_TempMail_Message>();
				if(value != null && value.Count > 0)
				{
					foreach(Model_TempMail_Message_v1 elem in value)
					{
						string CreateAt = elem.CreatedAt;
						// CreatedAt is parsed with its own offset and shown at UTC+6: 10:00:00 at
						// +00:00 becomes 16.00.00. The fixed-width, year-first text is what
						// SortList later compares. A value Parse cannot read throws out of the
						// setter.
						DateTimeOffset ft = DateTimeOffset.Parse(CreateAt);
						TimeSpan unitedState = new TimeSpan(6, 0, 0);
						DateTimeOffset unitedStateTime = ft.ToOffset(unitedState);
						string showFormat = unitedStateTime.ToString("yyyy.MM.dd HH.mm.ss");
						Model_TempMail_Message item = new Model_TempMail_Message()
						{
							ID = elem.ID,
							Email = elem.Email,
							EmailID = elem.EmailID,
							TempMailID = elem.TempMailID,
							CreatedAt = showFormat,
							MailFrom = elem.MailFrom,
							MailSubject = elem.MailSubject,
							MailPreview = elem.MailPreview,
							MailTextOnly = elem.MailTextOnly,
							MailText = elem.MailText,
							MailAttachmentsCount = elem.MailAttachmentsCount,
							MailHtml = elem.MailHtml,
							MailTimestamp = elem.MailTimestamp,
						};
						list_data.Add(item);
					}

					// Bound to the unsorted list, so a header sort is not reapplied until the next
					// header click.
					DataGrid_Main.ItemsSource = list_data;
					ReloadAnimation_Off();
				}
				else
				{
					DataGrid_Main.ItemsSource = null;
					ReplacementBanner.Visibility = Visibility.Visible;
					ReloadAnimation_Off();
				}
			}
		}

		/// <summary>
		/// With both flags set, the first click generates an address at once and later clicks ask
		/// for confirmation first, because a new address replaces the current mailbox. Without the
		/// flags, a purchase dialog is shown whose OK button opens the subscription page in the
		/// app's web browser page.
		/// </summary>
		private async void Block_GenerateEmail_Click(object sender, RoutedEventArgs e)
		{
			if(AppConfigWPF.Status_FlagVpn && AppConfigWPF.Status_FlagAi)
			{
				if(first_Run)
				{
					// Puts the block into its loading state and waits a second, then requests an
					// address for the client's ID off the UI thread.
					Block_GenerateEmail.Prop_Reloading = true;
					await Task.Delay(1000);
					string email = await Task.Run(() => { return _bl_TempMail.TempMail_GetNewEMail(AppProps.ClientID); });
					// Null means failure: the block shows the error text for a second and then
					// goes back to its ready text, with buttons and table hidden.
					if(email != null)
					{
						// Stored globally so that refresh, single delete and delete-all all work
						// on this address.
						AppDatas_Api.TempMail_Address = email;
						Block_GenerateEmail.Prop_Text = email;
						Block_GenerateEmail.Prop_ButtonText = "Создать другой email";
						Prop_Data = await Task.Run(() =>
						{
							return _bl_TempMail.TempMail_GetMessages(AppDatas_Api.TempMail_Address, false);
						});
						StackPannel_Buttons.Visibility = Visibility.Visible;
						Grid_Table.Visibility = Visibility.Visible;
					}
					else
					{
						Block_GenerateEmail.Prop_Text = "Ошибка";
						StackPannel_Buttons.Visibility = Visibility.Hidden;
						Grid_Table.Visibility = Visibility.Hidden;
						await Task.Delay(1000);
						Block_GenerateEmail.Prop_Text = "Готов к генерации...";
						Block_GenerateEmail.Prop_ButtonText = "Создать email";
					}
					// Cleared after both success and failure, so every later click needs
					// confirmation until Act_GoDefault runs.
					first_Run = false;
					return;
				}

				Pages_Modal_ExtendedModal modal_win = new Pages_Modal_ExtendedModal
				{
					Prop_TitleText = "Создать другой email?",
					Prop_ContentText = "После подтверждения текущий почтовый ящик будет удален, а все письма в нём будут стёрты. Сгенерировать новый email?",
					Prop_CancelText = "Отменить",
					Prop_OkText = "Сгенерировать",
				};
				modal_win.Ev_Cancel += (a, b) =>
				{
					_mainWindow.Dialog_Close();
				};
				// Runs the same generation sequence as the first-run branch, but only after the
				// user confirms.
				modal_win.Ev_Ok += async (d, f) =>
				{
					_mainWindow.Dialog_Close();
					Block_GenerateEmail.Prop_Reloading = true;

					await Task.Delay(1000);
					string email = await Task.Run(() => { return _bl_TempMail.TempMail_GetNewEMail(AppProps.ClientID); });
					if(email != null)
					{
						AppDatas_Api.TempMail_Address = email;
						Block_GenerateEmail.Prop_Text = email;
						Block_GenerateEmail.Prop_ButtonText = "Создать другой email";
						Prop_Data = await Task.Run(() =>
						{
							return _bl_TempMail.TempMail_GetMessages(AppDatas_Api.TempMail_Address, false);
						});
						StackPannel_Buttons.Visibility = Visibility.Visible;
						Grid_Table.Visibility = Visibility.Visible;
					}
					else
					{
						Block_GenerateEmail.Prop_Text = "Ошибка";
						StackPannel_Buttons.Visibility = Visibility.Hidden;
						Grid_Table.Visibility = Visibility.Hidden;
						await Task.Delay(1000);
						Block_GenerateEmail.Prop_Text = "Готов к генерации...";
						Block_GenerateEmail.Prop_ButtonText = "Создать email";
					}
				};
				_mainWindow.ModalDialog_Open(modal_win, false);
				return;
			}
			Pages_Modal_ExtendedModal pages_Modal_Close_Item = new Pages_Modal_ExtendedModal
			{
				Prop_TitleText = "У вас нет подписки",
				Prop_ContentText = "Купите подписку сейчас и пользуйтесь всеми возможностями belsaTix!",
				Prop_OkText = "Купить",
				Prop_CancelText = "Отменить",
			};
			pages_Modal_Close_Item.Ev_Cancel += (a, b) =>
			{
				_mainWindow.Dialog_Close();
			};
			pages_Modal_Close_Item.Ev_Ok += (a, b) =>
			{
				_mainWindow.Dialog_Close();
				_mainWindow.Page_WebBrowser_Open("Покупка подписки", "", "subscription.example");
			};
			_mainWindow.ModalDialog_Open(pages_Modal_Close_Item, false);
		}

		/// <summary>
		/// Hooks the read button of a row made by the grid's template. Loaded comes again when a row
		/// is re-attached, so the handler is removed before it is added.
		/// </summary>
		private void Row_ReadButton_Loaded(object sender, RoutedEventArgs e)
		{
			// Expects the template to put the button as the grid's first child; any other layout
			// makes this cast throw.
			var button = (Component_Common_ButtonM)((Grid)sender).Children[0];
			button.Ev_Button_Click -= Read_Button_Click;
			button.Ev_Button_Click += Read_Button_Click;
		}

		private void Read_Button_Click(object sender, RoutedEventArgs e)
		{
			// The message comes from the button's DataContext, which the grid row supplies; a
			// sender without one opens nothing.
			if(sender is Component_Common_ButtonM sender_by_this && sender_by_this.DataContext is Model_TempMail_Message mess)
			{
				Pages_Modal_TempMail_ReadMessage win = new Pages_Modal_TempMail_ReadMessage
				{
					Prop_Title = mess.MailSubject,
					Prop_Content = mess.MailText,
					Prop_Date = mess.CreatedAt,
					Prop_Sender = mess.MailFrom
				};
				win.Ev_Close += (a, b) =>
				{
					_mainWindow.Dialog_Close();
				};
				win.Ev_Del += (a, b) =>
				{
					Page_Modal_Loading pages_Modal_Wait = new Page_Modal_Loading
					{
						Prop_Text = "Удаление"
					};
					_mainWindow.ModalDialog_Open(pages_Modal_Wait, false);
					// Called synchronously inside the handler while the loading dialog is open.
					bool? success = _bl_TempMail.TempMail_DeleteMessage(mess.ID.ToString());
					// Null and false lead to the same error dialog. Only true shows the success
					// dialog, whose button reloads the list with the flag true, as refresh does.
					if(success != null)
					{
						if((bool)success)
						{
							Pages_Modal_StandartModal pages_Modal_Good_Item = new Pages_Modal_StandartModal
							{
								Prop_Title = "Сообщение удалено",
								Prop_Content = "",
								Prop_ButtonText = "Закрыть"
							};
							pages_Modal_Good_Item.Ev_Click += async (a, b) =>
							{
								_mainWindow.Dialog_Close();
								Prop_Data = await Task.Run(() =>
								{
									return _bl_TempMail.TempMail_GetMessages(AppDatas_Api.TempMail_Address, true);
								});
							};
							_mainWindow.ModalDialog_Open(pages_Modal_Good_Item, false);
						}
						else
						{
							Pages_Modal_StandartModal pages_Modal_Item = new Pages_Modal_StandartModal
							{
								Prop_Title = "Ошибка при удалении",
								Prop_Content = ""
							};
							pages_Modal_Item.Ev_Click += (a, b) =>
							{
								_mainWindow.Dialog_Close();
							};
							_mainWindow.ModalDialog_Open(pages_Modal_Item, false);
						}
					}
					else
					{
						Pages_Modal_StandartModal pages_Modal_Item = new Pages_Modal_StandartModal
						{
							Prop_Title = "Ошибка при удалении",
							Prop_Content = ""
						};
						pages_Modal_Item.Ev_Click += (a, b) =>
						{
							_mainWindow.Dialog_Close();
						};
						_mainWindow.ModalDialog_Open(pages_Modal_Item, false);
					}
				};
				_mainWindow.ModalDialog_Open(win, false);
			}
		}

		/// <summary>
		/// Fades the overlay in before the fetch; the Prop_Data setter fades it out once the result
		/// arrives.
		/// </summary>
		private async void Refresh_Button_Click(object sender, RoutedEventArgs e)
		{
			Border_ReloadAnimation.Visibility = Visibility.Visible;
			Border_ReloadAnimation.BeginAnimation(OpacityProperty, Animation_OpacityIn);

			Prop_Data = await Task.Run(() =>
			{
				return _bl_TempMail.TempMail_GetMessages(AppDatas_Api.TempMail_Address, true);
			});
		}

		/// <summary>
		/// After confirmation, deletes each message in list_data one at a time, counting successes
		/// and failures, then generates a new address exactly as the generate button does.
		/// first_Run is left as it is.
		/// </summary>
		private void Delete_Button_Click(object sender, RoutedEventArgs e)
		{
			Pages_Modal_ExtendedModal menu = new Pages_Modal_ExtendedModal
			{
				Prop_TitleText = "Удалить " + AppDatas_Api.TempMail_Address + "?",
				Prop_ContentText = "После удаления все письма будут стерты, вместе с ящиком и будет сгенерирован новый email.",
				Prop_CancelText = "Отменить",
				Prop_OkText = "Удалить",
			};

			menu.Ev_Cancel += (a, b) =>
			{
				_mainWindow.Dialog_Close();
			};

			menu.Ev_Ok += async (a, b) =>
			{
				Block_GenerateEmail.Prop_Reloading = true;
				_mainWindow.Dialog_Close();
				await Task.Delay(1000);
				int sucsses_Count = 0;
				int warn_Count = 0;
				// The loop walks the collection that exists when it starts; the Prop_Data
				// assignment below replaces the field, not this collection.
				foreach(Model_TempMail_Message elem in list_data)
				{
					bool? success = _bl_TempMail.TempMail_DeleteMessage(elem.ID.ToString());
					if(success != null)
					{
						if((bool)success)
						{
							sucsses_Count++;
						}
						else
						{
							warn_Count++;
						}
					}
					else
					{
						warn_Count++;
					}
				}
				string email = await Task.Run(() => { return _bl_TempMail.TempMail_GetNewEMail(AppProps.ClientID); });
				if(email != null)
				{
					AppDatas_Api.TempMail_Address = email;
					Block_GenerateEmail.Prop_Text = email;
					Block_GenerateEmail.Prop_ButtonText = "Создать другой email";
					Prop_Data = await Task.Run(() =>
					{
						return _bl_TempMail.TempMail_GetMessages(AppDatas_Api.TempMail_Address, false);
					});
					StackPannel_Buttons.Visibility = Visibility.Visible;
					Grid_Table.Visibility = Visibility.Visible;
				}
				else
				{
					Block_GenerateEmail.Prop_Text = "Ошибка";
					StackPannel_Buttons.Visibility = Visibility.Hidden;
					Grid_Table.Visibility = Visibility.Hidden;
					await Task.Delay(1000);
					Block_GenerateEmail.Prop_Text = "Готов к генерации...";
					Block_GenerateEmail.Prop_ButtonText = "Создать email";
				}
			};

			_mainWindow.ModalDialog_Open(menu, false);
		}

		#endregion

		#region private - methods

		/// <summary>
		/// Prefers the window hosting this control. When the control is in no window, it falls back
		/// to the first open MainWindow, and it returns null if none is open.
		/// </summary>
		private MainWindow _mainWindow
		{
			get
			{
				MainWindow? mainWindow = Window.GetWindow(this) as MainWindow;
				if(mainWindow != null)
				{
					return mainWindow;
				}
				MainWindow? mainWindow_2 = Application.Current.Windows.OfType<MainWindow>().FirstOrDefault();
				return mainWindow_2;
			}
		}

		/// <summary>
		/// Sets only the visible default state; unlike Act_GoDefault, it leaves the address and
		/// first_Run untouched.
		/// </summary>
		private void GoToDefault()
		{
			Block_GenerateEmail.Prop_Text = "Готов к генерации...";
			Block_GenerateEmail.Prop_ButtonText = "Создать email";

			StackPannel_Buttons.Visibility = Visibility.Hidden;
			Grid_Table.Visibility = Visibility.Hidden;
		}

		#region Sort

		/// <summary>
		/// This file compares only the members, never their numeric values.
		/// </summary>
		public enum ESortColumn
		{
			_NotSet = 0,
			Date = 3,
			Date_Desc = 4,
			Sender = 7,
			Sender_Desc = 8,
			Subtract = 11,
			Subtract_Desc = 12
		}

		/// <summary>
		/// The current sort choice; it survives reloads but is applied only inside Sort_Click.
		/// </summary>
		private ESortColumn _esort
		{
			get;
			set;
		}

		/// <summary>
		/// Takes the clicked header's current Prop_Sort, clears all three headers through
		/// SetDefaultSort, then restores that direction on the clicked header, so at most one
		/// column shows a sort mark. A Default state selects _NotSet, which gives the received
		/// order. The grid source is rebuilt on every call, even when the sender is not a header.
		/// </summary>
		private void Sort_Click(object sender, RoutedEventArgs e)
		{
			if(sender is Component_Table_SortHeader sort_header)
			{
				switch(sort_header.Name)
				{
					case string name when name == Table_Header_Date.Name:
						if(Table_Header_Date.Prop_Sort == Models.Models_Enums.ESort.AtoZ)
						{
							SetDefaultSort();
							_esort = ESortColumn.Date;
							sort_header.Prop_Sort = Models.Models_Enums.ESort.AtoZ;
						}
						else if(Table_Header_Date.Prop_Sort == Models.Models_Enums.ESort.ZtoA)
						{
							SetDefaultSort();
							_esort = ESortColumn.Date_Desc;
							sort_header.Prop_Sort = Models.Models_Enums.ESort.ZtoA;
						}
						else
						{
							SetDefaultSort();
							_esort = ESortColumn._NotSet;
						}
						break;
					case string name when name == Table_Header_Sender.Name:
						if(Table_Header_Sender.Prop_Sort == Models.Models_Enums.ESort.AtoZ)
						{
							SetDefaultSort();
							_esort = ESortColumn.Sender;
							sort_header.Prop_Sort = Models.Models_Enums.ESort.AtoZ;
						}
						else if(Table_Header_Sender.Prop_Sort == Models.Models_Enums.ESort.ZtoA)
						{
							SetDefaultSort();
							_esort = ESortColumn.Sender_Desc;
							sort_header.Prop_Sort = Models.Models_Enums.ESort.ZtoA;
						}
						else
						{
							SetDefaultSort();
							_esort = ESortColumn._NotSet;
						}
						break;
					case string name when name == Table_Header_Subtract.Name:
						if(Table_Header_Subtract.Prop_Sort == Models.Models_Enums.ESort.AtoZ)
						{
							SetDefaultSort();
							_esort = ESortColumn.Subtract;
							sort_header.Prop_Sort = Models.Models_Enums.ESort.AtoZ;
						}
						else if(Table_Header_Subtract.Prop_Sort == Models.Models_Enums.ESort.ZtoA)
						{
							SetDefaultSort();
							_esort = ESortColumn.Subtract_Desc;
							sort_header.Prop_Sort = Models.Models_Enums.ESort.ZtoA;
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
				e.Handled = true;
			}
			DataGrid_Main.ItemsSource = SortList(list_data);
		}

		/// <summary>
		/// Orders a copy with LINQ's OrderBy, which is stable, so rows with equal keys keep their
		/// received order. _NotSet returns a plain copy of list_data. CreatedAt is compared as
		/// text; that matches time order because every value has the same fixed-width, year-first
		/// format.
		/// </summary>
		private ObservableCollection<Model_TempMail_Message> SortList(ObservableCollection<Model_TempMail_Message> SourceList)
		{
			IEnumerable<Model_TempMail_Message> m_el = SourceList;
			switch(_esort)
			{
				case ESortColumn._NotSet:
					return new ObservableCollection<Model_TempMail_Message>(list_data);

				case ESortColumn.Date:
					m_el = m_el.OrderBy(x => x.CreatedAt);
					break;
				case ESortColumn.Date_Desc:
					m_el = m_el.OrderByDescending(x => x.CreatedAt);
					break;

				case ESortColumn.Sender:
					m_el = m_el.OrderBy(x => x.MailFrom);
					break;
				case ESortColumn.Sender_Desc:
					m_el = m_el.OrderByDescending(x => x.MailFrom);
					break;

				case ESortColumn.Subtract:
					m_el = m_el.OrderBy(x => x.MailSubject);
					break;
				case ESortColumn.Subtract_Desc:
					m_el = m_el.OrderByDescending(x => x.MailSubject);
					break;

				default:
					break;
			}
			return new ObservableCollection<Model_TempMail_Message>(m_el);
		}

		private void SetDefaultSort()
		{
			Table_Header_Date.Prop_Sort = Models.Models_Enums.ESort.Default;
			Table_Header_Sender.Prop_Sort = Models.Models_Enums.ESort.Default;
			Table_Header_Subtract.Prop_Sort = Models.Models_Enums.ESort.Default;
		}

		#endregion


		/// <summary>
		/// Keeps the outer view scrolled to the bottom and caps the grid 10 units below the
		/// border's height, so a long list scrolls inside the grid instead.
		/// </summary>
		private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			ScrollViewer_Main.ScrollToBottom();
			DataGrid_Main.MaxHeight = Border_Main.ActualHeight - 10;
		}

		/// <summary>
		/// Fire-and-forget: callers go on at once while the 300 ms fade runs, and only then is the
		/// border hidden.
		/// </summary>
		private async void ReloadAnimation_Off()
		{
			Border_ReloadAnimation.BeginAnimation(OpacityProperty, Animation_OpacityOut);
			await Task.Delay(300);
			Border_ReloadAnimation.Visibility = Visibility.Hidden;
		}

		/// <summary>
		/// Hands the wheel to the outer view while the grid's own list is at its top. Scrolling up
		/// moves the outer view up. Scrolling down moves it down until it reaches its bottom. For
		/// example, Delta -120 raises the outer offset by 120. Setting Handled keeps the grid from
		/// also scrolling; in any other case the grid scrolls itself.
		/// </summary>
		private void DataGrid_Main_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
		{
			var scrollViewer = FindVisualChild<ScrollViewer>(DataGrid_Main);
			if(scrollViewer == null)
				return;
			bool isAtTop = scrollViewer.VerticalOffset == 0;
			bool scrollingUp = e.Delta > 0;
			bool scrollingDown = e.Delta < 0;

			if(isAtTop && scrollingUp)
			{
				ScrollViewer_Main.ScrollToVerticalOffset(ScrollViewer_Main.VerticalOffset - e.Delta);
				e.Handled = true;
			}

			if(isAtTop && scrollingDown && !IsScrollViewerAtBottom(ScrollViewer_Main))
			{
				ScrollViewer_Main.ScrollToVerticalOffset(ScrollViewer_Main.VerticalOffset - e.Delta);
				e.Handled = true;
			}
		}

		/// <summary>
		/// Searches depth-first in child order and returns the first match, which may be nested
		/// deep, or null when the subtree has none.
		/// </summary>
		private static T FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
		{
			for(int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
			{
				DependencyObject child = VisualTreeHelper.GetChild(obj, i);
				if(child is T t)
					return t;

				T descendant = FindVisualChild<T>(child);
				if(descendant != null)
					return descendant;
			}

			return null;
		}

		private static bool IsScrollViewerAtBottom(ScrollViewer scrollViewer)
		{
			// For example, offset 200 plus viewport 300 reaches extent 500, so the view counts as
			// at the bottom.
			return scrollViewer.VerticalOffset + scrollViewer.ViewportHeight >= scrollViewer.ExtentHeight;
		}

		#endregion

		#region public - actions

		/// <summary>
		/// The full reset, called from outside. It also clears the stored address and sets
		/// first_Run, so the next generation again needs no confirmation. Block_GenerateEmail
		/// resets its own display.
		/// </summary>
		public void Act_GoDefault()
		{
			Block_GenerateEmail.Act_GoDefault();
			StackPannel_Buttons.Visibility = Visibility.Hidden;
			Grid_Table.Visibility = Visibility.Hidden;
			AppDatas_Api.TempMail_Address = string.Empty;
			first_Run = true;
		}

		#endregion
	}
}
