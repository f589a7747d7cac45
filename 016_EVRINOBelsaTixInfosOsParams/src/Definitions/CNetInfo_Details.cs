namespace EVRINO.BelsaTix.Infos.OsParams.Definitions
{
    /// <summary>
    /// Предопределенный класс 'Параметры сети'
    /// </summary>
    public class CNetInfo_Details
    {
        /// <summary>
        /// Есть активный сетевой адаптер
        /// </summary>
        public bool Flag_PresentActiveAdapter { get; set; }

        /// <summary>
        /// Провайдер
        /// </summary>
        public string? ISP_Provider { get; set; }

        /// <summary>
        /// IP- адреса активных адаптеров
        /// </summary>
        public List<string>? IP_Addresses { get; set; }
        /// <summary>
        /// IP- адреса (строка)
        /// </summary>
        public string? IP_Addresses_str { get; set; }

        /// <summary>
        /// IP- адреса шлюзов (роутеров)
        /// </summary>
        public List<string>? RoutersIps { get; set; }
        /// <summary>
        /// IP- адреса шлюзов (строка)
        /// </summary>
        public string? GateWayIps_str { get; set; }

        /// <summary>
        /// Есть Wifi адаптер
        /// </summary>
        public bool Wifi_Flag_Present { get; set; }

        /// <summary>
        /// Wifi подключен
        /// </summary>
        public bool Wifi_Flag_Connected { get; set; }

        /// <summary>
        /// SSID подключенной сети
        /// </summary>
        public string? Wifi_SSID { get; set; }

        /// <summary>
        /// Пароль подключенной сети
        /// </summary>
        public string? Wifi_Password { get; set; }

        /// <summary>
        /// Режим (тип радио)
        /// </summary>
        public string? Wifi_Mode { get; set; }

        /// <summary>
        /// Канал
        /// </summary>
        public string? Wifi_Chanel { get; set; }
    }
}
