/*
 * Row model for one process in a list: an ID, a name and three ProcessTraphic string values, each
 * paired with an int `_Sort` key. It also carries a selection flag and a row brush whose setters
 * notify bound views through `SetProperty`.
 */
using System.Windows.Media;

namespace EVRINO.Belsatix.App.Main.Models;

public class Model_ActiveProcess : ObservableObject
{
    public int ID { get; set; }
    public string? ProcessName { get; set; } = null;
    public string? ProcessTraphic { get; set; }
    public int ProcessTraphic_Sort { get; set; }
    public string? ProcessUploadTraphic { get; set; }
    public int ProcessUploadTraphic_Sort { get; set; }
    public string? ProcessDownloadTraphic { get; set; }
    public int ProcessDownloadTraphic_Sort { get; set; }

    bool _flag_IsSelected;
    public bool Flag_IsSelected { get => _flag_IsSelected; set => SetProperty(ref _flag_IsSelected, value); }
    public Brush RowColor
    {
        // A null brush is read back as `Brushes.Transparent`, so a binding never gets null.
        get => this._rowColor ?? Brushes.Transparent;
        set => this.SetProperty(ref this._rowColor, value);
    }
    private Brush? _rowColor;
}
