using System.ComponentModel;
using System.Reflection;

namespace EVRINO.Belsatix.Common
{
    /// <summary>
    /// Failures of the database operations; all are below zero, since callers take a positive
    /// result as an ID.
    /// </summary>
    public enum ErrorCodes
    {
        [Description("Запись не найдена")]
        NoRecordExists = -200,
        [Description("Ошибка при добавлении записи в БД")]
        InsertError = -202,
        [Description("Ошибка при изменении записи в БД")]
        UpdateError = -203,
    }

    public static class ErrorCodesExtensions
    {
        /// <summary>
        /// The [Description] text of an enum value, or its name when it has none.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            return field?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? value.ToString();
        }
    }
}
