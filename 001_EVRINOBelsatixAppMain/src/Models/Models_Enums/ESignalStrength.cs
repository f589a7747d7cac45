/*
 * Signal strength in four steps from Low to Max, with Russian labels and _NotSet at zero.
 */
using System.ComponentModel;

namespace EVRINO.Belsatix.App.Main.Models.Models_Enums
{
    public enum ESignalStrength
    {
        [Description("Не установлен")]
        _NotSet = 0,

        [Description("Слабый")]
        Low,

        [Description("Средний")]
        Medium,

        [Description("Хороший")]
        High,

        [Description("Отличный")]
        Max,
    }
}
