/*
 * Device kinds. _NotSet has no explicit value but is still zero as the first member.
 */
using System.ComponentModel;

namespace EVRINO.Belsatix.App.Main.Models.Models_Enums
{
    public enum EDevices 
    {
        [Description("Не установлен")]
        _NotSet,

        [Description("Диск")]
        Storage,

        [Description("USB")]
        USB
    }
}
