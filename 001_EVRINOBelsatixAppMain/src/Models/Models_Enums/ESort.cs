/*
 * Sort order: default, A to Z or Z to A, labelled in Description with Cyrillic letters.
 */
using System.ComponentModel;

namespace EVRINO.Belsatix.App.Main.Models.Models_Enums
{
    public enum ESort
    {
        [Description("Не установлен")]
        _NotSet = 0,

        [Description("По умолчанию")]
        Default,

        [Description("А-Я")]
        AtoZ,

        [Description("Я-А")]
        ZtoA
    }
}
