using EVRINO.Belsatix.App.Main.Models.Models_Enums;

namespace EVRINO.Belsatix.App.Main.Models;

/// <summary>
/// Only State_Point raises change notifications. Later edits to the other properties do not refresh
/// bound views.
/// </summary>
public class Model_Notifications : ObservableObject
{
    private EState _state_Point;

    public int ID { get; set; }
    public EState State_Point { get => _state_Point; set => SetProperty(ref _state_Point, value); }
    public string Name_Notif { get; set; }
    public string Data_Notif { get; set; }

}
