/*
 * Network indicator level: OK, Warn, Err or Disabled, with Russian labels and _NotSet at zero.
 */
using System.ComponentModel;

namespace EVRINO.Belsatix.App.Main.Models.Models_Enums
{
    public enum ENetworkIndicatorState
    {
        [Description("Не установлен")]
        _NotSet = 0,

        [Description("Хорошо")]
        OK,

        [Description("Средне")]
        Warn,

        [Description("Плохо")]
        Err,
        [Description("Отключено")]
        Disabled,
    }
}
