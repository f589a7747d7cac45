/*
 * Horizontal placement: left, right or centre. None is an explicit no-position choice, distinct
 * from _NotSet at zero.
 */
using System.ComponentModel;

namespace EVRINO.Belsatix.App.Main.Models.Models_Enums
{
    public enum EPosition
    {
        [Description("Не установлен")]
        _NotSet = 0,

        [Description("Слева")]
        Left,

        [Description("Справа")]
        Right,

        [Description("По центру")]
        Center,
        [Description("Нет")]
        None
    }
}
