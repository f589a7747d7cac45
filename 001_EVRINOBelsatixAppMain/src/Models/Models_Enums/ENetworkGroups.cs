/*
 * Network category, per the Description texts: Public for unidentified shared networks, Private
 * for home networks.
 */
using System.ComponentModel;

namespace EVRINO.Belsatix.App.Main.Models.Models_Enums
{
    public enum ENetworkGroups
    {
        [Description("Не установлен")]
        _NotSet = 0,

        [Description("Не опознана (сеть общего пользования)")]
        Public,

        [Description("Домашняя сеть")]
        Private
    }
}
