using System.Windows.Media;
using EVRINO.Belsatix.App.Main.Models.Models_Enums;

namespace EVRINO.Belsatix.App.Main.Models;

/// <summary>
/// Row model for one service entry. Start type, on/off state, selection and row colour notify bound
/// views. Name, description and ServiseState do not.
/// </summary>
public class Model_Program_Services : ObservableObject
{
    public int ID { get; set; }
    public string? ServicesName { get; set; } = null;
    public string? ServicesDescription { get; set; }

    private string _typeStarting = string.Empty;
    public string TypeStarting { get => _typeStarting; set => SetProperty(ref _typeStarting, value); }

    private bool _programState;
    public bool ProgramState { get => _programState; set => SetProperty(ref _programState, value); }
    /// <summary>
    /// Separate from the bool ProgramState and sends no change notification.
    /// </summary>
    public EState ServiseState { get; set; }

    private bool _flag_IsSelected;
    public bool Flag_IsSelected { get => _flag_IsSelected; set => SetProperty(ref _flag_IsSelected, value); }

	private Brush? _rowColor;
	/// <summary>
	/// A null colour reads as Transparent.
	/// </summary>
	public Brush RowColor { get => _rowColor ?? Brushes.Transparent; set => SetProperty(ref _rowColor, value); }
}
