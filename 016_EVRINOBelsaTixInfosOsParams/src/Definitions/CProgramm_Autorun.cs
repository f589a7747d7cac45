using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace EVRINO.BelsaTix.Infos.OsParams.Definitions
{
    /// <summary>
    /// Предопределенный класс 'ПО Автозагрузки'
    /// </summary>
    public class CProgramm_Autorun: IEquatable<CProgramm_Autorun>
    {
        /// <summary>
        /// Наименование ПО
        /// </summary>
        [DisplayName("Наименование ПО")]
        [StringLength(200)]
        [MinLength(150)]
        [MaxLength(250)]
        public string Name { get; set; }

        /// <summary>
        /// Путь к файлу
        /// </summary>
        [DisplayName("Путь установки")]
        [StringLength(1000)]
        [MinLength(250)]
        public string RunLocation { get; set; }

        /// <summary>
        /// Запись из узла LocalMachine (ключ реестра)
        /// </summary>
        [UIHint("Hidden")]
        public bool IsLocalMachine { get; set; }

        /// <summary>
        /// ПО внесено в реестр?
        /// </summary>
        public bool IsRegistry { get; set; }

        /// <summary>
        /// Флаг - ПО запущено?
        /// </summary>
        [UIHint("Hidden")]
        public bool Flag_isRun { get; set; }


        /// <summary>
        /// Only Name is compared, so entries with the same name from different keys or paths count
        /// as equal.
        /// </summary>
        public bool Equals(CProgramm_Autorun? other)
        {
            if (other == null) return false;

            if (Name == other.Name)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sends object comparisons to the typed Equals, so non-generic callers see the same rule.
        /// </summary>
        public override bool Equals(object? obj)
        {
            if (obj == null) return false;
            return Equals(obj as CProgramm_Autorun);
        }

        /// <summary>
        /// The hash uses more fields than Equals, so two equal entries that differ in path or flags
        /// can hash differently. Hash-based sets and dictionaries may then keep both.
        /// </summary>
        public override int GetHashCode()
            => HashCode.Combine(Name, RunLocation, IsLocalMachine, Flag_isRun);
    }
}
