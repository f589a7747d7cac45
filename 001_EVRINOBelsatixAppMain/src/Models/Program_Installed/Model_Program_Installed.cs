using System.Windows.Media;

namespace EVRINO.Belsatix.App.Main.Models.Program_Installed;

/// <summary>
/// Row model for one installed program with icon, name and uninstall command. Install date and size
/// are kept as text and also as nullable typed values. Selection and row colour notify bound views.
/// </summary>
public class Model_Program_Installed : ObservableObject
{
    public int ID { get; set; }
    public ImageSource? ProgrammIcon { get; set; }
    public string? ProgramName { get; set; } = null;
    public string? UninstallString { get; set; } = null;
    public string  ProgramInstallDate { get; set; }
    public DateTime? ProgramInstallDate_Sort { get; set; }
    public string ProgramSize { get; set; }
    public int? ProgramSize_Sort { get; set; }

    private bool _flag_IsSelected;
    public bool Flag_IsSelected { get => _flag_IsSelected; set => SetProperty(ref _flag_IsSelected, value); }

	private Brush? _rowColor;
	/// <summary>
	/// A null colour reads as Transparent, so rows never bind to a null brush.
	/// </summary>
	public Brush RowColor { get => _rowColor ?? Brushes.Transparent; set => SetProperty(ref _rowColor, value); }
}
