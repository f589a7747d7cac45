using System.Windows.Media;

namespace EVRINO.Belsatix.App.Main.Models;

/// <summary>
/// Row model for one opened program. Selection and row colour notify bound views, while the name,
/// code, CPU, RAM and user values do not.
/// </summary>
public class Model_Program_Opened : ObservableObject
{
    public int ID { get; set; }
    public string? ProgramName { get; set; } = null;
    public int ProramCode { get; set; }

    /// <summary>
    /// CPU and RAM are each stored twice, as a string and as a decimal, and the two are set
    /// independently.
    /// </summary>
    public string? ProgramCPU { get; set; }
    public decimal ProgramCPU_Sort { get; set; }
    public string? ProgramRAM { get; set; }
    public decimal ProgramRAM_Sort { get; set; }
    public string? ProgramUser { get; set; } 

    private bool _flag_IsSelected;
    public bool Flag_IsSelected { get => _flag_IsSelected; set => SetProperty(ref _flag_IsSelected, value); }

	private Brush? _rowColor;
	/// <summary>
	/// An unset or null colour reads as Transparent, so a bound row never receives a null brush.
	/// </summary>
	public Brush RowColor { get => _rowColor ?? Brushes.Transparent; set => SetProperty(ref _rowColor, value); }
}
