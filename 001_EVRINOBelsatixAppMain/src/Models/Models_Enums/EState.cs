/*
 * Two-state activity flag, Disactive or Active, with _NotSet at zero.
 */
using System.ComponentModel;

namespace EVRINO.Belsatix.App.Main.Models.Models_Enums
{
    public enum EState
    {
        [Description("Не установлен")]
        _NotSet = 0,

        [Description("Неактивный")]
        Disactive,

        [Description("Активный")]
        Active
    }
}
