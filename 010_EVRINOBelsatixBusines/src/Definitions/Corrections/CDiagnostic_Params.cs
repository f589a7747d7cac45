/*
 * Chooses which checks a diagnostic run performs: garbage, duplicate and large files, registry
 * errors, autorun and service entries, and per-browser history, cache and cookies. All flags start
 * false and the browser entries start null; OneOfParamsTrue tells whether at least one check is
 * chosen, testing in declaration order and returning at the first true one.
 */
namespace EVRINO.Belsatix.Busines.Definitions.Corrections
{
    public class CDiagnostic_Params
    {
        //В Файловой системе
        public bool Files_Garbage { get; set; } = false;
        public bool Files_Dublicates { get; set; } = false;
        public bool Files_Large { get; set; } = false;

        //В реестре
        public bool Registry_Errors { get; set; } = false;

        //В ПО
        public bool Soft_Autorun { get; set; } = false;
        public bool Soft_Services { get; set; } = false;

        //В Браузерах
        public CDiagnostic_Params_Browser? Browser_Chrome { get; set; } = null;
        public CDiagnostic_Params_Browser? Browser_Edge { get; set; } = null;
        public CDiagnostic_Params_Browser? Browser_Firefox { get; set; } = null;
        public CDiagnostic_Params_Browser? Browser_Opera { get; set; } = null;
        public CDiagnostic_Params_Browser? Browser_Yandex { get; set; } = null;

        /// <summary>
        /// Returns true at the first flag that is set; a browser counts only when its object exists
        /// and one of its three flags is true. Example: only Soft_Services true returns true at
        /// that test, while every flag false with Browser_Opera present but all false returns
        /// false.
        /// </summary>
        public bool OneOfParamsTrue()
        {
            if (Files_Garbage) {
                return true;
            }
            if (Files_Dublicates) {
                return true;
            }
            if (Files_Large) {
                return true;
            }

            if (Registry_Errors) {
                return true;
            }

            if (Soft_Autorun) {
                return true;
            }
            if (Soft_Services) {
                return true;
            }

            // A null browser entry is skipped, so leaving a browser unset means no check is chosen
            // for it.
            if (Browser_Chrome != null) {
                if (Browser_Chrome.Browser_Cache || Browser_Chrome.Browser_Cookies || Browser_Chrome.Browser_History) {
                    return true;
                }
            }

            if (Browser_Edge != null) {
                if (Browser_Edge.Browser_Cache || Browser_Edge.Browser_Cookies || Browser_Edge.Browser_History) {
                    return true;
                }
            }

            if (Browser_Firefox != null) {
                if (Browser_Firefox.Browser_Cache || Browser_Firefox.Browser_Cookies || Browser_Firefox.Browser_History) {
                    return true;
                }
            }

            if (Browser_Opera != null) {
                if (Browser_Opera.Browser_Cache || Browser_Opera.Browser_Cookies || Browser_Opera.Browser_History) {
                    return true;
                }
            }

            if (Browser_Yandex != null) {
                if (Browser_Yandex.Browser_Cache || Browser_Yandex.Browser_Cookies || Browser_Yandex.Browser_History) {
                    return true;
                }
            }

            // Reached when no flag is set, as on a freshly constructed object.
            return false;
        }
    }
}
