/*
 * Static holder shared across the app for its run-time state. It keeps startup and debug flags,
 * the VPN kernel instance and the last VPN server, plus diagnostic and correction parameters and
 * results. It also holds local reports and images, the VPN IP and URL exception lists, and
 * hardware data.
 */
using EVRINO.Belsatix.Busines;
using EVRINO.Belsatix.Busines.Common;
using EVRINO.Belsatix.Busines.Definitions;
using EVRINO.Belsatix.Busines.Helpers;
using EVRINO.Belsatix.OsParams_Hardware;

namespace EVRINO.Belsatix.App.Main.Common
{
    public static class AppVars
    {

        public static bool FlagArg_isStartup { get; set; }
        public static bool FlagArg_isDebug { get; set; }


        /// <summary>
        /// Null until a VPN kernel is assigned, so any use must check for null first.
        /// </summary>
        public static VlessCore.VlessKernel? VpnService_Vless { get; set; } = null;


        public static int? LastVpnServerID { get; set; }


        #region Атрибуты окна

        /// <summary>
        /// These four objects are created once at type initialisation and change only when the
        /// property is assigned a new one.
        /// </summary>
        public static Busines.Definitions.Corrections.CDiagnostic_Params Diagnostic_Params { get; set; } = new Busines.Definitions.Corrections.CDiagnostic_Params();
        public static Busines.Definitions.Corrections.CDiagnostic_Result Diagnostic_Result { get; set; } = new Busines.Definitions.Corrections.CDiagnostic_Result();


        public static Busines.Definitions.Corrections.CCorrection_Params Correction_Params { get; set; } = new Busines.Definitions.Corrections.CCorrection_Params();

        public static Busines.Definitions.Corrections.CCorrection_Report Correction_Report { get; set; } = new Busines.Definitions.Corrections.CCorrection_Report();
 



        public static List<CReport> List_LocalReports { get; set; } = new List<CReport>();
        

        public static List<CTalk_Images> List_LocalImages { get; set; } = new List<CTalk_Images>();


        public static List<string> List_LocalIPVpnExceprions { get; set; } = [];
        public static List<string> List_LocalUrlExceprions { get; set; } = [];

        #endregion


        /// <summary>
        /// A public field rather than a property, created when the class is initialised.
        /// </summary>
        public static Hardwares HardwaresData = new Hardwares();  
    }
}
