/*
 * Row model for a diagnostic drop grid: an item name, a length/hash text, an empty flag and a
 * notifying selection flag.
 */
namespace EVRINO.Belsatix.App.Main.Models;

public class Model_Diagnostic_DropDatagrid : ObservableObject
{
    public int ID { get; set; }

    public string? ItemName { get; set; } = null;

    public string? FileLength_FileHash { get; set; } = null;
    public bool Is_Empty { get; set; } = false;

    bool _flag_IsSelected;
    public bool Flag_IsSelected { get => _flag_IsSelected; set => SetProperty(ref _flag_IsSelected, value); }
}
