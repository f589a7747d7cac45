namespace EVRINO.BelsaTix.Infos.OsParams.Definitions
{
    /// <summary>
    /// Предопределенный класс 'Сетевой трафик процесса'. Speeds are bytes per second.
    /// </summary>
    public class CNetInfo_Processes
    {
        /// <summary>
        /// PID процесса
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// Наименование процесса
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Скорость загрузки
        /// </summary>
        public int Speed_Download { get; set; }

        /// <summary>
        /// Скорость отдачи
        /// </summary>
        public int Speed_Upload { get; set; }

        /// <summary>
        /// Общая скорость
        /// </summary>
        public int Speed_Total { get; set; }
    }
}
