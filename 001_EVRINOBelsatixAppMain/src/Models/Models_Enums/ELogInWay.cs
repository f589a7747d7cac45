/*
 * External sign-in options for login. Each Description holds the name as shown, and _NotSet is
 * zero.
 */
using System.ComponentModel;

namespace EVRINO.Belsatix.App.Main.Models.Models_Enums
{
    public enum ELogInWay
    {
        [Description("Не установлен")]
        _NotSet = 0,

        [Description("Google")]
        Google,

        [Description("Apple")]
        Apple,

        [Description("Yandex")]
        Yandex,

        [Description("Vkontakte")]
        Vkontakte
    }
}
