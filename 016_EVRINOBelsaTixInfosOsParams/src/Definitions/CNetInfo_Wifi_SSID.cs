/*
 * Describes one Wi-Fi network through display-annotated properties: signal and link quality,
 * channel, frequency, security settings and MAC address. Two instances count as equal when both
 * SSID and MacAddress match, and every other field is ignored. GetHashCode is built from the same
 * two fields, so equal objects hash alike. That lets HashSet and Distinct, which use IEquatable
 * through the default comparer, merge repeated readings of the same network.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace EVRINO.BelsaTix.Infos.OsParams.Definitions
{
    /// <summary>
    /// Предопределенный класс 'Сеть Wifi'
    /// </summary>
    public class CNetInfo_Wifi_SSID: IEquatable<CNetInfo_Wifi_SSID>
    {
        /// <summary>
        /// SSID сети
        /// </summary>
        [DisplayName("SSID Wifi")]
        [MinLength(70)]
        [MaxLength(150)]
        public string SSID { get; set; }

        /// <summary>
        /// Качество сигнала
        /// </summary>
        [DisplayName("Качество сигнала")]
        [MinLength(50)]
        [MaxLength(100)]
        public uint SignalQuality { get; set; }

        /// <summary>
        /// Качество соединения
        /// </summary>
        [DisplayName("Качество соединения")]
        [MinLength(50)]
        [MaxLength(100)]
        public uint LinkQuality { get; set; }

        /// <summary>
        /// Режим работы
        /// </summary>
        [DisplayName("Режим работы")]
        [MinLength(50)]
        [MaxLength(100)]
        public string Dot11BssType { get; set; }

        /// <summary>
        /// Алгоритм аутентификации
        /// </summary>
        [DisplayName("Алгоритм аунтификации")]
        [MinLength(50)]
        [MaxLength(100)]
        public string Dot11DefaultAuthAlgorithm { get; set; }

        /// <summary>
        /// Алгоритм шифрования
        /// </summary>
        [DisplayName("Алгоритм шифрования")]
        [MinLength(50)]
        [MaxLength(100)]
        public string Dot11DefaultCipherAlgorithm { get; set; }

        /// <summary>
        /// Протокол Wifi
        /// </summary>
        [DisplayName("Протокол Wifi")]
        [MinLength(50)]
        [MaxLength(100)]
        public string Protocol { get; set; }

        /// <summary>
        /// Безопасность включена
        /// </summary>
        [DisplayName("Безопасность включена")]
        [MinLength(50)]
        [MaxLength(100)]
        public bool SecurityEnabled { get; set; }

        /// <summary>
        /// Канал
        /// </summary>
        [DisplayName("Канал")]
        [MinLength(50)]
        [MaxLength(100)]
        public uint Channel { get; set; }

        /// <summary>
        /// Частота в МГц
        /// </summary>
        [DisplayName("Частота в МГц")]
        [MinLength(50)]
        [MaxLength(100)]
        public decimal CenterFrequency { get; set; }

        /// <summary>
        /// Сигнал в dB
        /// </summary>
        [DisplayName("Сигнал в dB")]
        [MinLength(50)]
        [MaxLength(100)]
        public string Rssi { get; set; }

        /// <summary>
        /// MAC-адрес
        /// </summary>
        [DisplayName("MAC- адрес")]
        [MinLength(50)]
        [MaxLength(100)]
        public string MacAddress { get; set; }



        /// <summary>
        /// Compares only SSID and MacAddress, using ordinal string equality; two null SSIDs count
        /// as equal.
        /// </summary>
        public bool Equals(CNetInfo_Wifi_SSID? other)
        {
            if (other == null)
            {
                return false;
            }

            // Example: one SSID broadcast by two access points with different MAC addresses gives
            // false, so each access point stays a separate entry.
            if (this.SSID == other.SSID && this.MacAddress == other.MacAddress)
            {
                return true;
            }

            return false;
        }

        public override int GetHashCode()
        {
            // A null SSID or MAC adds 0, so hashing a partly filled object does not throw.
            int ssid = this.SSID == null ? 0 : this.SSID.GetHashCode();
            int mac = this.MacAddress == null ? 0 : this.MacAddress.GetHashCode();

            // XOR does not depend on order, and equal hashes for unequal objects are allowed
            // because Equals still tells them apart; when SSID and MAC are the same string, or
            // both are null, the result is 0.
            return ssid ^ mac;
        }
    }
}
