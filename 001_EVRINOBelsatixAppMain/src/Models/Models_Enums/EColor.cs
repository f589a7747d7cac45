/*
 * Background colour choice with Russian display names; zero is _NotSet, the default.
 */
using System.ComponentModel;

namespace EVRINO.Belsatix.App.Main.Models.Models_Enums
{
    public enum EColor
    {
        [Description("Не установлен")]
        _NotSet = 0,

        [Description("Прозрачный")]
        Transparent,

        [Description("Серый")]
        Gray
    }
}
