using EVRINO.Belsatix.App.Main.Models.Models_Enums;

namespace EVRINO.Belsatix.App.Main.Models;

/// <summary>
/// One Wi-Fi network, with most details held as display strings. Flag_IsSelected is a plain
/// property that sends no change notification.
/// </summary>
public class Model_WiFi
{
    public int ID { get; set; }
    public string WiFiName { get; set; }
    public ESignalStrength SignalStrength { get; set; }
    public string Protocol { get; set; }
    public string Safety { get; set; }
    public string Channel { get; set; }
    public string Frequency { get; set; }
    public string Mac { get; set; }
    public bool Flag_IsSelected { get; set; }
}
