/*
 * Shows installed programs in a WPF grid and keeps that grid in step with each list of CProgramm
 * records it is given. Setting Prop_Data first adds incoming programs whose ID is not yet shown,
 * then removes shown entries whose ID is absent from the incoming list. Because the grid is bound
 * to that same observable collection, it updates in place. Each row's icon comes from the
 * DisplayIcon file, else the install folder, else a shared application resource.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using EVRINO.Belsatix.App.Main.Models.Program_Installed;
using EVRINO.BelsaTix.Infos.OsParams.Definitions;

namespace EVRINO.Belsatix.App.Main.Components.Components_Programm;

public partial class Component_Programm_InstalledProgrammObsColl : UserControl
{
	/// <summary>
	/// Each column has an ascending member and a _Desc member.
	/// </summary>
	public enum ESortColumn
	{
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

	/// <summary>
	/// Prefers the window hosting this control and falls back to the first open MainWindow, so it
	/// is null only when neither exists.
	/// </summary>
	private MainWindow _mainWindow => Window.GetWindow(this) as MainWindow ?? Application.Current.Windows.OfType<MainWindow>().FirstOrDefault();

	public List<CProgramm> Prop_Data
	{
		set
		{
			// A null or empty list returns here, so passing an empty list never clears rows
			// already shown.
			if (value == null || value.Count <= 0)
			{
				return;
			}
			foreach (CProgramm item in value)
			{
				Model_Program_Installed model_Program_Installed = new Model_Program_Installed();
				model_Program_Installed.ID = item.ID;
				model_Program_Installed.ProgrammIcon = GetImage(item.DisplayIcon, item.InstallLocation);
				model_Program_Installed.ProgramName = item.Name;
				model_Program_Installed.ProgramInstallDate = item.Date_Install_str;
				model_Program_Installed.ProgramInstallDate_Sort = item.Date_Install;
				model_Program_Installed.ProgramSize = item.DiskSize_str;
				model_Program_Installed.ProgramSize_Sort = item.DiskSize;
				model_Program_Installed.UninstallString = item.UninstallString;
				// A program already shown (same ID) is skipped as a duplicate.
				if (!_list_Data_NotSorted.Any(x => x.ID == model_Program_Installed.ID))
				{
					_list_Data_NotSorted.Add(model_Program_Installed);
				}
			}
			// Iterates a snapshot because removing from the collection while enumerating it
			// directly would throw. Example: shown IDs 1,2,3 with incoming 2,3,4 become 1,2,3,4
			// after the add pass, and this pass drops 1.
			foreach (Model_Program_Installed shown in _list_Data_NotSorted.ToList())
			{
				bool found = false;
				foreach (CProgramm program in value)
				{
					Model_Program_Installed incoming = new Model_Program_Installed();
					incoming.ID = program.ID;
					incoming.ProgrammIcon = GetImage(program.DisplayIcon, program.InstallLocation);
					incoming.ProgramName = program.Name;
					incoming.ProgramInstallDate = program.Date_Install_str;
					incoming.ProgramInstallDate_Sort = program.Date_Install;
					incoming.ProgramSize = program.DiskSize_str;
					incoming.ProgramSize_Sort = program.DiskSize;
					incoming.UninstallString = program.UninstallString;
					// Only the ID decides whether a shown row is still present; the other fields
					// built above play no part in the match.
					if (shown.ID == incoming.ID)
					{
						found = true;
						break;
					}
				}
				if (!found)
				{
					_list_Data_NotSorted.Remove(shown);
				}
			}
		}
	}

	private static ImageSource GetImage(string DisplayIcon, string InstallLocation)
	{
		// The default icon is returned only when both strings are empty; null strings pass this
		// check and are handled by the converter.
		if (InstallLocation != "" || DisplayIcon != "")
		{
			return IconToImageSourceConverter(DisplayIcon, InstallLocation);
		}
		return (ImageSource)Application.Current.Resources["SVGs_Icons_Standart_Windows_11_executable"];
	}

	private static ImageSource IconToImageSourceConverter(string DisplayIcon, string InstallLocation)
	{
		ImageSource imageSource = null;
		// A DisplayIcon containing ",0" is not loaded from its path, so the install folder is
		// tried instead.
		if (DisplayIcon != null && !DisplayIcon.Contains(",0") && !string.IsNullOrWhiteSpace(DisplayIcon))
		{
			imageSource = Helpers.H_ImageWorks.Get_ImageSource_From_FilePath(DisplayIcon);
		}
		if (InstallLocation != "" && imageSource == null && !string.IsNullOrWhiteSpace(InstallLocation))
		{
			imageSource = Helpers.H_ImageWorks.Get_ImageSource_From_FolderPath(InstallLocation);
		}
		if (imageSource == null)
		{
			imageSource = (ImageSource)Application.Current.Resources["SVGs_Icons_Standart_Windows_11_executable"];
		}
		else
		{
			// Only a loaded image is frozen, which makes it read-only and usable from other
			// threads; the shared resource is returned as is.
			imageSource.Freeze();
		}
		return imageSource;
	}

	private ESortColumn _esort { get; set; } = ESortColumn.Name;

	private ObservableCollection<Model_Program_Installed> _list_Data_prevous = new ObservableCollection<Model_Program_Installed>();

	private ObservableCollection<Model_Program_Installed> _list_Data = new ObservableCollection<Model_Program_Installed>();

	private ObservableCollection<Model_Program_Installed> _list_Data_NotSorted = new ObservableCollection<Model_Program_Installed>();

	public Component_Programm_InstalledProgrammObsColl()
	{
		InitializeComponent();
		// The grid shows the unsorted collection, so rows appear in the order they were added.
		DataGrid_Main.ItemsSource = _list_Data_NotSorted;
	}

    private void Comp_Search_Ev_Click(object sender, RoutedEventArgs e)
	{
	}

    private void Button_Pause_Ev_Click(object sender, RoutedEventArgs e)
	{
	}

    private void Button_Refresh_Ev_Click(object sender, RoutedEventArgs e)
	{
	}

    private void DataGrid_Main_SelectionChanged(object sender, SelectionChangedEventArgs e)
	{
	}

    private void CheckBox_Main_Ev_CheckBox_Click(object sender, RoutedEventArgs e)
	{
	}

	private void Component_Table_CheckBox_Ev_Click(object sender, RoutedEventArgs e)
	{
	}

	private void Table_Header_ProgramName_Ev_Sort_Click(object sender, RoutedEventArgs e)
	{
	}

	private void Component_Common_TransparentButton_Ev_Button_Click(object sender, RoutedEventArgs e)
	{
	}

	private void Component_Common_ButtonM_Ev_Button_Click(object sender, RoutedEventArgs e)
	{
	}
}
