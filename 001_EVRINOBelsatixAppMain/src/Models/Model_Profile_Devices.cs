namespace EVRINO.Belsatix.App.Main.Models;

/// <summary>
/// Device entry whose last activity is kept both as text and as a DateTime. Only Flag_IsDisabled
/// notifies bound views.
/// </summary>
public class Model_Profile_Devices : ObservableObject
{
    public int ID { get; set; }
    public string? DeviceID { get; set; } = null;
    public string? DeviceName { get; set; } = null;
    public string? LastActivity { get; set; } = null;
    public DateTime LastActivity_DateTime { get; set; }  
    public string? Version { get; set; } = null;

    private bool _flag_IsDisabled;
    public bool Flag_IsDisabled { get => _flag_IsDisabled; set => SetProperty(ref _flag_IsDisabled, value); }
}
