/*
 * Records whether history, cache and cookies were cleared for one browser; all start false.
 */
namespace EVRINO.Belsatix.Busines.Definitions.Corrections
{
    public class CCorrection_Report_Browser
    {
        public bool Browser_History_Deleted { get; set; } = false;
        public bool Browser_Cache_Deleted { get; set; } = false;
        public bool Browser_Cookies_Deleted { get; set; } = false;
    }
}
