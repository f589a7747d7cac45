/*
 * Lists what a correction run should act on: file paths to delete in three groups, registry
 * entries to delete, autorun entries and services to stop, and per-browser choices of history,
 * cache and cookies to clear. Every member starts null, and OneOfParamsTrue reports whether any of
 * them asks for work, checking the sections in declaration order and stopping at the first hit.
 */
namespace EVRINO.Belsatix.Busines.Definitions.Corrections
{
    public class CCorrection_Params
    {
        // В Файловой системе
        public List<string>? List_FilesDublicates_ToDel { get; set; } = null;
        public List<string>? List_FilesGarbage_ToDel { get; set; } = null;
        public List<string>? List_FilesLarge_ToDel { get; set; } = null;

        // В реестре
        public List<string>? List_Registry_ToDel { get; set; } = null;

        // В ПО
        public List<string>? List_ProgrammsAutoruns_ToStop { get; set; } = null;
        public List<string>? List_ProgrammsServices_ToStop { get; set; } = null;

        // В Браузерах
        public CCorrection_Params_Browser? Browser_Chrome { get; set; } = null;
        public CCorrection_Params_Browser? Browser_Edge { get; set; } = null;
        public CCorrection_Params_Browser? Browser_Firefox { get; set; } = null;
        public CCorrection_Params_Browser? Browser_Opera { get; set; } = null;
        public CCorrection_Params_Browser? Browser_Yandex { get; set; } = null;

        /// <summary>
        /// Returns true as soon as one list holds an entry or one browser has a flag set; a null
        /// list and an empty list both count as nothing to do. Example: all lists null and
        /// Browser_Edge with only Browser_Cookies true gives true, while all lists empty and every
        /// browser null gives false.
        /// </summary>
        public bool OneOfParamsTrue()
        {
            //В Файловой системе
            if (List_FilesDublicates_ToDel != null && List_FilesDublicates_ToDel.Count > 0) {
                return true;
            }

            if (List_FilesGarbage_ToDel != null && List_FilesGarbage_ToDel.Count > 0) {
                return true;
            }

            if (List_FilesLarge_ToDel != null && List_FilesLarge_ToDel.Count > 0) {
                return true;
            }

            //В реестре
            if (List_Registry_ToDel != null && List_Registry_ToDel.Count > 0) {
                return true;
            }

            //В ПО
            if (List_ProgrammsAutoruns_ToStop != null && List_ProgrammsAutoruns_ToStop.Count > 0) {
                return true;
            }

            if (List_ProgrammsServices_ToStop != null && List_ProgrammsServices_ToStop.Count > 0) {
                return true;
            }


            //В Браузерах
            if (Browser_Chrome != null) {
                // A browser object that exists with all three flags false adds nothing, so the
                // entry being present is not enough to make the result true.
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

            // Reached only when no list has entries and no browser flag is set, including on a
            // freshly constructed object where every member is null.
            return false;
        }
    }
}
