/*
 * Program table identifiers with no _NotSet member, so the default value is
 * Table_Program_Installed at zero.
 */
namespace EVRINO.Belsatix.App.Main.Models.Models_Enums
{
    public enum ETablesOfProgramm
    {
        Table_Program_Installed,
        Table_BrowserExtensions,
        Table_Program_Opened,
        Table_Program_Autorun,
        Table_Program_TaskManager,
        Table_Program_Services,
        Table_RarelyProgramm,

    }
}
