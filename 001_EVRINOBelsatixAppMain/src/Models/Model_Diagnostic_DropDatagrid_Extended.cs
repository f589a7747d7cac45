/*
 * Groups a named, selectable diagnostic item with its own collection of file rows, and that
 * collection starts as null.
 */
using System.Collections.ObjectModel;

namespace EVRINO.Belsatix.App.Main.Models;

public class Model_Diagnostic_DropDatagrid_Extended : ObservableObject
{
    public ObservableCollection<Model_Diagnostic_DropDatagrid> Lins_FileNames { get; set; } = null;

    public int ID { get; set; }

    public string? ItemName { get; set; }

    bool _flag_IsSelected;
    public bool Flag_IsSelected { get => _flag_IsSelected; set => SetProperty(ref _flag_IsSelected, value); }
}
