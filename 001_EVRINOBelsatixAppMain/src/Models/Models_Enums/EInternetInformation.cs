/*
 * Connection type for display: WiFi, LAN, PPoE or disconnected, with _NotSet at zero.
 */
using System.ComponentModel;

namespace EVRINO.Belsatix.App.Main.Models.Models_Enums
{
    public enum EInternetInformation
    {
        [Description("Не установлен")]
        _NotSet = 0,

        [Description("WiFi")]
        WiFi,

        [Description("LAN")]
        LAN,

        [Description("PPoE")]
        PPoE,

        [Description("Отключен")]
        Disconnected
    }
}
