/*
 * Names the diagnostic subprocess and the individual check that is running. Values are explicit
 * and spaced, and per-browser checks start at 21, so code that compares stored integers relies on
 * these exact numbers.
 */
namespace EVRINO.Belsatix.App.Main.Common.Enums
{
    public enum EActionDiagnostic_Subprocess
    {
        _NotSet = 0,
        System = 1,
        Browsers = 3,
        Programms = 5
    }
    public enum EActionDiagnostic_CurrentCheck
    {
        _NotSet = 0,
        Files_Garbage = 1,
        Files_Dublicates = 3,
        Files_Large = 5,
        Registry_Errors = 7,
        Soft_Autorun = 9,
        Soft_Services = 11,
        Browser_Chrome = 21,
        Browser_Edge = 23,
        Browser_Firefox = 25,
        Browser_Opera = 27,
        Browser_Yandex = 29
    }
}
