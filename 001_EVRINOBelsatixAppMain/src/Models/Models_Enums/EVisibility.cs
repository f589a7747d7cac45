/*
 * Visibility choice, Hide or Show, with Russian labels and _NotSet at zero.
 */
using System.ComponentModel;

namespace EVRINO.Belsatix.App.Main.Models.Models_Enums
{
    public enum EVisibility
    {
        [Description("Не установлен")]
        _NotSet = 0,

        [Description("Скрыто")]
        Hide,

        [Description("Показано")]
        Show
    }
}
