/*
 * Identifies every navigable page of the app. Only _NotSet has an explicit value (0), and the rest
 * number upward in declaration order. Inserting a member therefore shifts the values of every
 * later one, which matters wherever pages are stored or compared as integers.
 */
using System.ComponentModel;

namespace EVRINO.Belsatix.App.Main.Models.Models_Enums
{
    public enum E_Pages
    {
        [Description("Не установлена")]
        _NotSet = 0,

        Page_Home,
        Page_System,
        Page_Browsers,
        Page_Programms,
        Page_AiChat,

        Page_Support,
        Page_Profile_Login,

        Page_Profile,
        Page_Profile_Notifications,
        Page_Profile_Subscriptions,

        Page_AiChat_CheckSubscribe,
        Page_AiChat_Chat,

        Page_System_DisksInformation,
        Page_System_WorkLoad,

        Page_Browsers_NetworkControl,
        Page_Browsers_WiFiDetaled,
        
        Page_Diagnostic,
        Page_Diagnostic_Correction,

        Page_ServersVPN,

        Page_Correction_Params,
        Page_Cleaning,

        Page_RouterSettings,
        Page_Browsers_WiFiEnvironment,

        Page_FullReport,
        Page_Diagnostic_Result,
        Page_WebBrowser,
        Page_AppParams,
        Page_Accounts
    }
}
