/*
 * Button size variants. Each Description holds a Russian display label, and _NotSet (0) is the
 * default value.
 */
using System.ComponentModel;

namespace EVRINO.Belsatix.App.Main.Models.Models_Enums
{
    public enum EButtonSize
    {
        [Description("Не установлен")]
        _NotSet = 0,

        [Description("Кнопка M")]
        ButtonM,

        [Description("Кнопка S")]
        ButtonS,

        [Description("Кнопка MS")]
        ButtonMS,

        [Description("Кнопка SS")]
        ButtonSS,
    }
}
