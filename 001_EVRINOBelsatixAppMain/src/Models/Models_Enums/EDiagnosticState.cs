/*
 * Outcome state of a diagnostic item: Good, Warn, Err or Disabled. Description is written with the
 * fully qualified attribute name, so the file needs no using directive.
 */
namespace EVRINO.Belsatix.App.Main.Models.Models_Enums
{
    public enum EDiagnosticState
    {
        [System.ComponentModel.Description("Не установлен")]
        _NotSet = 0,

        [System.ComponentModel.Description("Default")]
        Default,

        [System.ComponentModel.Description("Хорошо")]
        Good,

        [System.ComponentModel.Description("Предупреждение")]
        Warn,

        [System.ComponentModel.Description("Ошибка")]
        Err,
        [System.ComponentModel.Description("Отключено")]
        Disabled,
    }
}
