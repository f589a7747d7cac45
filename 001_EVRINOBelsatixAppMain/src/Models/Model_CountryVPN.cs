/*
 * View model for one VPN country entry in a list. Fixed data (icon, name, signal, status, country
 * code, server type and order) is set once. Disabled, connected, connecting and fastest-server
 * state change later and notify the view through `SetProperty`.
 */
using EVRINO.Belsatix.App.Main.Models.Models_Enums;
using System.Windows;
using System.Windows.Media;

namespace EVRINO.Belsatix.App.Main.Models;

public class Model_CountryVPN : ObservableObject
{
    public int ID { get; set; }
    public ImageSource CountryIcon { get; set; }
    public string CountryName { get; set; }
    public ESignalStrength CountrySignal { get; set; }
    public string CountryStatus { get; set; }
    bool _isDisabled;
    public bool IsDisabled { get => _isDisabled; set => this.SetProperty(ref _isDisabled, value); }
    bool _isConnected;
    public bool IsConnected { get => _isConnected; set => this.SetProperty(ref _isConnected, value); }
    bool _isConnection;
    public bool IsConnection { get => _isConnection; set => this.SetProperty(ref _isConnection, value); }
    /// <summary>
    /// Stored as `Visibility` rather than bool so a view can bind it straight to an element's
    /// visibility.
    /// </summary>
    Visibility _isFast;
    /// <summary>Детектор VPN сервера с самым быстрым ответом</summary>
    public Visibility IsFast { get => _isFast; set => SetProperty(ref _isFast, value); }
    public string CountryCode { get; set; }
    /// <summary>
    /// The server type is held twice, as `VpnServerTypeID` and as the optional string
    /// `VpnServerTypeID_Str`, and nothing here keeps the two in step.
    /// </summary>
    public int VpnServerTypeID { get; set; }
    public string? VpnServerTypeID_Str { get; set; } = null;
    public int OrderNum { get; set; }
}
