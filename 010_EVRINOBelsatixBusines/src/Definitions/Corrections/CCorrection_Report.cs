/*
 * Records the outcome of a correction run: for each file, registry, autorun and service group, a
 * list of items handled plus a matching _Error list, and per-browser clearing results. The lists
 * start empty, so items can be added without null checks, while the browser entries stay null
 * until assigned.
 */
namespace EVRINO.Belsatix.Busines.Definitions.Corrections
{
    public class CCorrection_Report
    {
        // В Файловой системе
        public List<string> List_FilesDublicates_Deleted { get; set; } = new List<string>();
        public List<string> List_FilesDublicates_Deleted_Error { get; set; } = new List<string>();

        public List<string> List_FilesGarbage_Deleted { get; set; } = new List<string>();
        public List<string> List_FilesGarbage_Deleted_Error { get; set; } = new List<string>();

        public List<string> List_FilesLarge_Deleted { get; set; } = new List<string>();
        public List<string> List_FilesLarge_Deleted_Error { get; set; } = new List<string>();

        // В Реестре
        public List<string> List_Registry_Deleted { get; set; } = new List<string>();
        public List<string> List_Registry_Deleted_Error { get; set; } = new List<string>();

        // В ПО
        public List<string> List_ProgrammsAutoruns_Stoped { get; set; } = new List<string>();
        public List<string> List_ProgrammsAutoruns_Stoped_Error { get; set; } = new List<string>();

        public List<string> List_ProgrammsServices_Stopped { get; set; } = new List<string>();
        public List<string> List_ProgrammsServices_Stopped_Error { get; set; } = new List<string>();

        // В Браузерах
        public CCorrection_Report_Browser? Browser_Chrome { get; set; } = null;
        /// <summary>
        /// Browser results start null, so a reader must check for null before reading their flags,
        /// unlike the lists above.
        /// </summary>
        public CCorrection_Report_Browser? Browser_Edge { get; set; } = null;
        public CCorrection_Report_Browser? Browser_Firefox { get; set; } = null;
        public CCorrection_Report_Browser? Browser_Opera { get; set; } = null;
        public CCorrection_Report_Browser? Browser_Yandex { get; set; } = null;
    }
}
