using System.ComponentModel.DataAnnotations;

namespace EVRINO.Belsatix.Database.Definitions
{
    /// <summary>
    /// Настройка (таблица [Setups]): значение хранится строкой под своим именем
    /// </summary>
    public class Setup
    {
        /// <summary>Имя настройки (PK)</summary>
        [Key]
        public string KeyName { get; set; } = "";

        /// <summary>Значение настройки</summary>
        public string? KeyValue { get; set; }
    }
}
