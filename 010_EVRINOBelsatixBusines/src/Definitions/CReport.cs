/*
 * Describes one stored report row: its ID, report date, report type, payload as a JSON string and
 * a deletion flag.
 */
using EVRINO.Belsatix.Common.Enums;

namespace EVRINO.Belsatix.Busines.Definitions
{
    public class CReport
    {
        public int ID { get; set; }
        public DateTime Date_Report { get; set; }
        public EReportType ReportTypeID { get; set; }
        public string Json_Data { get; set; }
        public bool Flag_Del { get; set; }
    }
}
