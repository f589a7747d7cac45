/*
 * Round colour choice: five colours plus _NotSet at zero, each with a Russian display name in its
 * Description.
 */
using System.ComponentModel;

namespace EVRINO.Belsatix.App.Main.Models.Models_Enums
{
    public enum EColor_Round
    {
        [Description("Не установлен")]
        _NotSet = 0,

        [Description("Красный")]
        Red,

        [Description("Желтый")]
        Yellow,

        [Description("Зеленый")]
        Green,

        [Description("Синий")]
        Blue,

        [Description("Серый")]
        Gray
    }
}
