/*
 * Display state of a diagnostic block: Default, Normal or Warning, with _NotSet at zero.
 */
using System.ComponentModel;

namespace EVRINO.Belsatix.App.Main.Models.Models_Enums
{
    public enum EDiagnosticBlocks
    {
        [Description("Не установлен")]
        _NotSet = 0,

        [Description("Default")]
        Default,

        [Description("Нормально")]
        Normal,

        [Description("Предупреждение")]
        Warning
    }
}
