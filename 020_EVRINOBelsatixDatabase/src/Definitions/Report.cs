using EVRINO.Belsatix.Common.Enums;

namespace EVRINO.Belsatix.Database.Definitions
{
    /// <summary>
    /// Локальный отчет (таблица [Reports]); Json_Data хранит тело отчета, тип которого задаёт ReportTypeID
    /// </summary>
    public class Report
    {
        /// <summary>Идентификатор (PK, создаётся БД)</summary>
        public int ID { get; set; }

        public DateTime Date_Report { get; set; }

        public EReportType ReportTypeID { get; set; }

        public string Json_Data { get; set; } = "";
    }
}
