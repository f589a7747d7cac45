/*
 * Holds what a diagnostic run found, one member per check and named as in CDiagnostic_Params: path
 * lists, duplicate entries, large files, registry and autorun entries, services, and per-browser
 * findings. No member has an initializer, so a check that was not run stays null.
 */
using EVRINO.BelsaTix.Infos.Diagnostics.Definitions;

namespace EVRINO.Belsatix.Busines.Definitions.Corrections
{
    public class CDiagnostic_Result
    {
        //В Файловой системе
        public List<string>? Files_Garbage { get; set; }
        public List<CDiagnostic_DublicateByHash>? Files_Dublicates { get; set; }
        public List<CDiagnostic_File>? Files_Large { get; set; }

        //В реестре
        public List<string>? Registry_Errors { get; set; }

        //В ПО
        public List<string>? Soft_Autorun { get; set; }
        public List<CDiagnostic_Service>? Soft_Services { get; set; }

        //В Браузерах
        public CDiagnostic_Browser? Browser_Chrome { get; set; }
        public CDiagnostic_Browser? Browser_Edge { get; set; }
        public CDiagnostic_Browser? Browser_Firefox { get; set; }
        public CDiagnostic_Browser? Browser_Opera { get; set; }
        public CDiagnostic_Browser? Browser_Yandex { get; set; }
    }
}
