namespace EVRINO.BelsaTix.Infos.OsParams.Definitions
{
    /// <summary>
    /// Предопределенный класс 'Логический диск'. Sizes are in GB, rounded to two places.
    /// </summary>
    public class CDiskInfo
    {
        /// <summary>
        /// Имя диска (корень, например "C:\")
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Корневая директория
        /// </summary>
        public string RootDir { get; set; }

        /// <summary>
        /// Метка диска
        /// </summary>
        public string Label { get; set; }

        /// <summary>
        /// Файловая система
        /// </summary>
        public string FileSystem { get; set; }

        /// <summary>
        /// Тип диска (SSD, HDD, Съемный, Сетевой ...)
        /// </summary>
        public string DiskType { get; set; }

        /// <summary>
        /// Физический диск, на котором расположен логический (модель, как её называет датчик)
        /// </summary>
        public string PhyzicalName { get; set; }

        /// <summary>
        /// Размер, Гб
        /// </summary>
        public decimal Size { get; set; }

        /// <summary>
        /// Свободно, Гб
        /// </summary>
        public decimal Size_Free { get; set; }

        /// <summary>
        /// Занято, Гб
        /// </summary>
        public decimal Size_Uzed { get; set; }

        /// <summary>
        /// Свободно с учетом квоты пользователя, Гб
        /// </summary>
        public decimal Size_Free_Quota { get; set; }

        /// <summary>
        /// Свободно, %
        /// </summary>
        public decimal Size_Free_Persent { get; set; }

        /// <summary>
        /// Текущая скорость чтения
        /// </summary>
        public decimal CurrentSpeed_Read { get; set; }

        /// <summary>
        /// Текущая скорость записи
        /// </summary>
        public decimal CurrentSpeed_Write { get; set; }

        /// <summary>
        /// Системный диск?
        /// </summary>
        public bool IsOsDisk { get; set; }
    }
}
