/*
 * Selects between main settings and VPN exceptions; _NotSet is the zero default.
 */
namespace EVRINO.Belsatix.App.Main.Models.Models_Enums
{
    public enum EAppParams
    {
        _NotSet = 0, 
        MainParams,
        ExceptionsVPN,
        
    }
}
