using EVRINO.Belsatix.App.Main.Models.Models_Enums;
using System.Windows.Media;

namespace EVRINO.Belsatix.App.Main.Models;

/// <summary>
/// Row model for one program entry with name, state and path. Only selection and row colour raise
/// change notifications, and an unset row colour reads as Transparent.
/// </summary>
public class Model_Program_TaskManager : ObservableObject
{
    public int ID { get; set; }
    public string? ProgramName { get; set; } = null;
    public EState ProgramState { get; set; }
    public string ProgramPath { get; set; }

    private bool _flag_IsSelected;
    public bool Flag_IsSelected { get => _flag_IsSelected; set => SetProperty(ref _flag_IsSelected, value); }

	private Brush? _rowColor;
	public Brush RowColor { get => _rowColor ?? Brushes.Transparent; set => SetProperty(ref _rowColor, value); }
}
