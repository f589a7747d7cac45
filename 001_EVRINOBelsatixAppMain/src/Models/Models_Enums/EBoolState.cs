/*
 * Tri-state flag with Russian display texts; Indeterminate has no Description attribute.
 */
using System.ComponentModel;

namespace EVRINO.Belsatix.App.Main.Models.Models_Enums
{
    public enum EBoolState
    {
        [Description("Не установлен")]
        _NotSet = 0,

        [Description("Да")]
        True,

        [Description("Нет")]
        False,
        Indeterminate
    }
}
