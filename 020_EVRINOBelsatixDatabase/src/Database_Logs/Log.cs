namespace EVRINO.Belsatix.Database_Logs
{
    /// <summary>
    /// Запись журнала (таблица [Logs]) в базе логов; поля - те, что пишет log4net в таблицу БД
    /// </summary>
    public class Log
    {
        public int ID { get; set; }

        public DateTime Date { get; set; }

        public string? Thread { get; set; }

        public string? Level { get; set; }

        public string? Logger { get; set; }

        public string? Message { get; set; }

        public string? Exception { get; set; }
    }
}
