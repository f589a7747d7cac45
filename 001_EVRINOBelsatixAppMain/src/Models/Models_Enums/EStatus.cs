/*
 * Activation status, per the Description texts: WillActive while activating, Active, and NoActive
 * when stopped.
 */
using System.ComponentModel;

namespace EVRINO.Belsatix.App.Main.Models.Models_Enums
{
    public enum EStatus
    {
        [Description("Не установлен")]
        _NotSet = 0,

        [Description("Активируется...")]
        WillActive,

        [Description("Активный")]
        Active,

        [Description("Остановлен")]
        NoActive
    }
}
