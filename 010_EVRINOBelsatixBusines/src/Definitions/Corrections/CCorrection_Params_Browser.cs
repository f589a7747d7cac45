/*
 * Picks which of history, cache and cookies to clear for one browser; all start false.
 */
namespace EVRINO.Belsatix.Busines.Definitions.Corrections
{
    public class CCorrection_Params_Browser
    {
        public bool Browser_History { get; set; } = false;
        public bool Browser_Cache { get; set; } = false;
        public bool Browser_Cookies { get; set; } = false;
    }
}
