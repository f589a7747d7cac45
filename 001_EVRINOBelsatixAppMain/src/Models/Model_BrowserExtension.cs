/*
 * Row model for one browser extension. It holds plain descriptive strings and the `EBrowsers`
 * value it belongs to, plus an enabled flag, a selection flag and a row brush whose setters notify
 * bindings through `SetProperty`.
 */
using BrowserExtensions.Models.Enums;
using System.Windows.Media;

namespace EVRINO.Belsatix.App.Main.Models;

public class Model_BrowserExtension: ObservableObject
{
    public int ID { get; set; }
    public string Name { get; set; } = null;
    public string? Profile { get; set; } = null;
    public string? Decriptions { get; set; } = null;
    public string? Srx { get; set; } = null;
    public string? Version { get; set; }=null;
    public string? Browser { get; set; } = null;
    public EBrowsers EBrowser { get; set; }

    bool _isEnabled;
    public bool isEnabled { get => _isEnabled; set => this.SetProperty(ref _isEnabled, value); }
    bool _flag_IsSelected;
    public bool Flag_IsSelected { get => _flag_IsSelected; set => SetProperty(ref _flag_IsSelected, value); }
    public Brush RowColor
    {
        // When no brush has been set, or it is set to null, this returns `Brushes.Transparent`.
        get => this._rowColor ?? Brushes.Transparent;
        set => this.SetProperty(ref this._rowColor, value);
    }
    private Brush? _rowColor;
}
