/*
 * Internet signal level in four steps above _NotSet. Its Medium member is labelled "good" in
 * Russian, a different label from Medium in ESignalStrength.
 */
namespace EVRINO.Belsatix.App.Main.Models.Models_Enums
{
    public enum EState_InternetSignal
    {
        [System.ComponentModel.Description("Не установлен")]
        _NotSet = 0,

        [System.ComponentModel.Description("Слабый")]
        Low,

        [System.ComponentModel.Description("Хороший")]
        Medium,
        [System.ComponentModel.Description("Отличный")]
        High,
        [System.ComponentModel.Description("Лучший")]
        Max,
    }
}
