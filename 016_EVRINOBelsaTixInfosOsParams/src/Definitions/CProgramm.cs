/*
 * Describes one installed program for display: name, publisher, version, install path, install
 * date and size. Hidden fields hold the icon, the uninstall command and a system flag. DiskSize
 * holds kilobytes, and DiskSize_str turns it into text with a КБ, МБ or ГБ unit. Two programs are
 * equal when Name and Date_Install match, and GetHashCode uses the same two fields so hash-based
 * collections treat them as one entry.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace EVRINO.BelsaTix.Infos.OsParams.Definitions
{
    /// <summary>
    /// Предопределенный класс 'ПО'
    /// </summary>
    public class CProgramm: IEquatable<CProgramm>
    {
        /// <summary>
        /// ID- записи
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// Наименование ПО
        /// </summary>
        [DisplayName("Наименование ПО")]
        [MinLength(350)]
        [MaxLength(500)]
        public string Name { get; set; }

        /// <summary>
        /// Значок ПО
        /// </summary>
        [UIHint("Hidden")]
        public string DisplayIcon { get; set; }

        /// <summary>
        /// Дата установки ПО
        /// </summary>
        [UIHint("Hidden")]
        public DateTime? Date_Install { get; set; }
        /// <summary>
        /// Дата установки ПО
        /// </summary>
        [DisplayName("Дата установки ПО")]
        [MinLength(100)]
        [MaxLength(100)]
        public string Date_Install_str { get; set; }


        /// <summary>
        /// Размер в Кб.
        /// </summary>
        [UIHint("Hidden")]
        public int? DiskSize { get; set; }

        /// <summary>
        /// Размер (строка)
        /// </summary>
        [DisplayName("Размер")]
        [MinLength(100)]
        [MaxLength(150)]
        public string DiskSize_str 
        {
            // Thresholds are in kilobytes: 1–1023 shows КБ, 1024 through 1048576 shows МБ rounded
            // to two decimals, and anything larger shows ГБ. Example: 1048576 KB, exactly one
            // gigabyte, still shows as 1024 МБ. Numbers are formatted with the current culture's
            // decimal separator.
            get 
            {
                if (DiskSize.HasValue)
                {
                    // Null, zero and negative sizes all give an empty string.
                    if (DiskSize.Value <= 0) { return ""; }
                    else if(DiskSize.Value < 1024) { return $"{DiskSize.Value} КБ."; }
                    else if (DiskSize.Value >= 1024) 
                    {
                        if (DiskSize.Value <= 1048576) 
                        { 
                            return $"{Math.Round((decimal)DiskSize.Value / 1024, 2)} МБ."
                        ; }
                    }
                    if (DiskSize.Value > 1048576) { return $"{Math.Round((decimal)DiskSize.Value / 1048576, 2)} ГБ."; }
                    else { return "-"; }
                }
                else { return ""; }
            }
        }


        /// <summary>
        /// Версия ПО
        /// </summary>
        [DisplayName("Версия ПО")]
        [MinLength(100)]
        [MaxLength(150)]
        public string Version { get; set; }

        /// <summary>
        /// Издатель ПО
        /// </summary>
        [DisplayName("Издатель ПО")]
        [MinLength(350)]
        [MaxLength(500)]
        public string Publisher { get; set; }

        /// <summary>
        /// Путь установки
        /// </summary>
        [DisplayName("Путь установки")]
        [MinLength(350)]
        [MaxLength(500)]
        public string InstallLocation { get; set; }

        /// <summary>
        /// Путь к деинсталлятору
        /// </summary>
        [UIHint("Hidden")]
        public string UninstallString { get; set; }

        /// <summary>
        /// Система Windows?
        /// </summary>
        [UIHint("Hidden")]
        public bool Flag_System {  get; set; }


        /// <summary>
        /// Identity is the name plus the install date; version, publisher and path are ignored. Two
        /// installs of one product on different dates therefore stay distinct, and two null dates
        /// compare equal.
        /// </summary>
        public bool Equals(CProgramm? other)
        {
            if (other == null)
            {
                return false;
            }

            if (this.Name == other.Name && this.Date_Install == other.Date_Install)
            {
                return true;
            }

            return false;
        }

        public override int GetHashCode()
        {
            // Name must be set before the object is hashed, since a null Name throws here, while a
            // null Date_Install hashes to 0.
            int name = this.Name.GetHashCode();
            int dateInstall = this.Date_Install.GetHashCode();

            // XOR of the two field hashes keeps the rule that objects equal under Equals get the
            // same hash.
            return name ^ dateInstall;
        }
    }
}
