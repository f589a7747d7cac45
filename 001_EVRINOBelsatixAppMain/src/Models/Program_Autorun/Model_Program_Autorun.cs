using System.Windows.Media;

namespace EVRINO.Belsatix.App.Main.Models.Program_Autorun;

/// <summary>
/// Row model for one autorun program with name, path and the IsLocalMachine and IsRegistry flags.
/// State, selection and row colour notify bound views, and an unset row colour reads as
/// Transparent.
/// </summary>
public class Model_Program_Autorun : ObservableObject
{
    public int ID { get; set; }

    public string? ProgramName { get; set; } = null;
    public string? ProgrammPath { get; set; } = null;

    public bool IsLocalMachine { get; set; }
    public bool IsRegistry { get; set; }

    private bool _programState;
    public bool ProgramState { get => _programState; set => SetProperty(ref _programState, value); }

    private bool _flag_IsSelected;
    public bool Flag_IsSelected { get => _flag_IsSelected; set => SetProperty(ref _flag_IsSelected, value); }

	private Brush? _rowColor;
	public Brush RowColor { get => _rowColor ?? Brushes.Transparent; set => SetProperty(ref _rowColor, value); }
}
