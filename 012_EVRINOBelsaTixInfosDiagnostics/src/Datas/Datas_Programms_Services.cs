namespace EVRINO.BelsaTix.Infos.Diagnostics.Datas
{
    /// <summary>
    /// Service names that the tool treats as optional.
    /// </summary>
    public static class Datas_Programms_Services
    {
        /// <summary>
        /// Values are service key names, not display names. They are matched against
        /// ServiceController.ServiceName. A name not installed on the machine simply finds no
        /// service.
        /// </summary>
        public static List<string> GetUnneededServices
        {
            get
            {
                return new List<string>
                {
                    @"WSearch", // Windows Search
                    @"SmsRouter", // Windows SmsRouter
                    @"shpamsvc", // Windows Shadow Copy
                    @"diagsvc", // Диагностика
                    @"SEMgrSvc", // Диспетчер сеансов настроек и связи
                    @"RetailDemo", // Windows RetailDemo
                    @"WalletService", // Windows WalletService
                    @"WMPNetworkSvc", // Служба совместного доступа к сетевому проигрывателю Windows: Тормозит учитывая что данные загружаются при входе в систему
                    @"Fax", // Windows Fax
                };
            }
        }
    }
}
