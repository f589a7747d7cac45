/*
 * Connection kind: wireless, wired or disconnected, with Russian display names; _NotSet is zero.
 */
using System.ComponentModel;

namespace EVRINO.Belsatix.App.Main.Models.Models_Enums
{
    public enum EInternetBlocks
    {
        [Description("Не установлен")]
        _NotSet = 0,

        [Description("WiFi")]
        WiFi,

        [Description("Проводное подключение")]
        Ethernet,

        [Description("Отключен")]
        Disconnected
    }
}
