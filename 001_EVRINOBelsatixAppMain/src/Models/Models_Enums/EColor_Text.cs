/*
 * Text colour choice. Description attributes give Russian display names, and _NotSet is zero.
 */
using System.ComponentModel;

namespace EVRINO.Belsatix.App.Main.Models.Models_Enums
{
    public enum EColor_Text
    {
        [Description("Не установлен")]
        _NotSet = 0,

        [Description("Серый")]
        Gray,

        [Description("Черный")]
        Black,

        [Description("Синий")]
        Blue
    }
}
