/*
 * An observable list of duplicate entries, so bound views refresh as items change.
 */
using System.Collections.ObjectModel;
using EVRINO.Belsatix.App.Main.Models;

namespace EVRINO.Belsatix.App.Main.Components.Components_Diagnostic
{
    public class Diagnostic_Dublicates : ObservableCollection<Model_Diagnostic_Dublicate>
    {
    }
}
