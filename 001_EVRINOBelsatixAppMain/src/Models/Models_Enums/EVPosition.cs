/*
 * Vertical placement: top, centre or bottom, with Russian labels and _NotSet at zero.
 */
using System.ComponentModel;

namespace EVRINO.Belsatix.App.Main.Models.Models_Enums
{
    public enum EVPosition
    {
        [Description("Не установлен")]
        _NotSet = 0,

        [Description("Сверху")]
        Top,

        [Description("По центру")]
        Center,

        [Description("Снизу")]
        Bottom
    }
}
