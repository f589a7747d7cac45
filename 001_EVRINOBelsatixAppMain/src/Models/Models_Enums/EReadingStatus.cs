/*
 * Reading status, either Received or Readed, with _NotSet at zero.
 */
using System.ComponentModel;

namespace EVRINO.Belsatix.App.Main.Models.Models_Enums
{
    public enum EReadingStatus
    {
        [Description("Не установлен")]
        _NotSet = 0,

        [Description("Получено")]
        Received,

        [Description("Прочитано")]
        Readed
    }
}
