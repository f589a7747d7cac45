/*
 * Marks a message as the sender's or the recipient's; _NotSet is zero.
 */
using System.ComponentModel;

namespace EVRINO.Belsatix.App.Main.Models.Models_Enums
{
    public enum EMessageType
    {
        [Description("Не установлен")]
        _NotSet = 0,

        [Description("Отправитель")]
        SenderMessage,

        [Description("Получатель")]
        RecipientMessage
    }
}
