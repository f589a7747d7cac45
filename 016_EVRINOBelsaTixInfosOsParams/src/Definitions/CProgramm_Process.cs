namespace EVRINO.BelsaTix.Infos.OsParams.Definitions
{
    /// <summary>
    /// Извлеченные параметры процессов
    /// </summary>
    public class CProgramm_Process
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
        /// Имя исполняемого файла
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Описание
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Объем используемой памяти
        /// </summary>
        public decimal Ram { get; set; }
        /// <summary>
        /// Объем используемой памяти (строка)
        /// </summary>
        public string Ram_Str { get { return Math.Round(Ram).ToString(); } }


        /// <summary>
        /// Процент использ. памяти
        /// </summary>
        public decimal RamPercent { get; set; }
        /// <summary>
        /// Процент использ. памяти (строка)
        /// </summary>
        public string RamPercent_Str { get { return Math.Round(RamPercent).ToString(); } }


        /// <summary>
        /// Процент использ ЦП
        /// </summary>
        public decimal Cpu_Percent { get; set; }
        /// <summary>
        /// Процент использ ЦП (строка)
        /// </summary>
        public string Cpu_Percent_Str { get { return Math.Round(Cpu_Percent).ToString(); } }


        /// <summary>
        /// Обмен данными с жестким диском (в Мб.)
        /// </summary>
        public decimal DriveMB { get; set; }
        /// <summary>
        /// Обмен данными с жестким диском (в Мб.) - строка
        /// </summary>
        public string DriveMB_Str { get { return Math.Round(DriveMB, 3).ToString(); } }


        /// <summary>
        /// Имя пользователя-владельца процесса
        /// </summary>
        public string OwnerUser { get; set; }
    }
}
