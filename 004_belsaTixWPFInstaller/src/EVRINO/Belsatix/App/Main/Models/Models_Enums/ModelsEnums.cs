/*
 * Enumerations of UI and model states for the app: connection and signal levels, diagnostic
 * results, colors, sort orders, pages and button looks. Every enum except ETablesOfProgramm
 * reserves 0 as _NotSet. A field left at its default therefore reads as not set rather than as a
 * real choice. Some enums give explicit numbers and others count on from the previous member, so
 * values stored or cast as integers shift if members are inserted or reordered.
 */
namespace EVRINO.Belsatix.App.Main.Models.Models_Enums
{
    public enum EBoolState
    {
        _NotSet = 0,
        True = 1,
        False = 2,
        Indeterminate = 3
    }

    public enum EState
    {
        _NotSet = 0,
        Disactive = 1,
        Active = 2
    }

    public enum EVisibility
    {
        _NotSet = 0,
        Hide = 1,
        Show = 2
    }

    public enum EStatus
    {
        _NotSet = 0,
        WillActive = 1,
        Active = 2,
        NoActive = 3
    }

    public enum EVPosition
    {
        _NotSet = 0,
        Top = 1,
        Center = 2,
        Bottom = 3
    }

    public enum ESort
    {
        _NotSet = 0,
        Default = 1,
        AtoZ = 2,
        ZtoA = 3
    }

    public enum EDevices
    {
        _NotSet = 0,
        Storage = 1,
        USB = 2,
    }

    public enum ENetworkGroups
    {
        _NotSet = 0,
        Public = 1,
        Private = 2
    }

    /// <summary>
    /// Has no _NotSet member, so the default value 0 is Table_Program_Installed and the later
    /// members count up to Table_Program_Services as 5.
    /// </summary>
    public enum ETablesOfProgramm
    {
        Table_Program_Installed,
        Table_Program_Rarely_Used,
        Table_Program_Opened,
        Table_Program_Autorun,
        Table_Program_TaskManager,
        Table_Program_Services,
    }

    /// <summary>
    /// Shares names with EDiagnosticState but not numbers: Warn is 2 here and 3 there, so casting
    /// one enum to the other through int turns Warn into Good.
    /// </summary>
    public enum ENetworkIndicatorState
    {
        _NotSet = 0,
        OK = 1,
        Warn = 2,
        Err = 3,
        Disabled = 4
    }

    public enum EState_InternetSignal
    {
        _NotSet = 0,
        Low = 1,
        Medium = 2,
        High = 3,
        Max = 4
    }

    public enum EInternetBlocks
    {
        _NotSet = 0,
        WiFi = 1,
        Ethernet = 2,
        Disconnected = 3,
    }

    public enum EColor
    {
        _NotSet = 0,
        Transparent = 1,
        Gray = 2,
    }

    public enum EMessageType
    {
        _NotSet = 0,
        SenderMessage = 1,
        RecipientMessage = 2,
    }

    /// <summary>
    /// None is 4 and differs from _NotSet, so a position deliberately set to none can be told apart
    /// from one never set.
    /// </summary>
    public enum Eposition
    {
        _NotSet = 0,
        Left = 1,
        Right = 2,
        Center = 3,
        None = 4,
    }

    /// <summary>
    /// Only _NotSet has an explicit value; the countries follow as 1 to 6, from Netherlands to
    /// Portugal.
    /// </summary>
    public enum ECountry
    {
        _NotSet = 0,
        Netherlands,
        Turkey,
        Russia,
        Britain,
        Sweden,
        Portugal
    }

    public enum EDiagnosticState
    {
        _NotSet = 0,
        Default = 1,
        Good = 2,
        Warn = 3,
        Err = 4,
        Disabled = 5
    }

    /// <summary>
    /// Same names and numbers as EState_InternetSignal, yet a distinct type, so converting between
    /// them needs a cast.
    /// </summary>
    public enum ESignalStrength
    {
        _NotSet = 0,
        Low = 1,
        Medium = 2,
        High = 3,
        Max = 4
    }

    public enum EInternetInformation
    {
        _NotSet = 0,
        WiFi = 1,
        LAN = 2,
        PPoE = 3,
        Disconnected = 4
    }

    public enum ELogInWay
    {
        _NotSet = 0,
        Google = 1,
        Apple = 2,
        Yandex = 3,
        Vkontakte = 4
    }

    public enum EColor_Round
    {
        _NotSet = 0,
        Red = 1,
        Yellow = 2,
        Green = 3,
        Blue = 4,
        Gray = 5
    }

    /// <summary>
    /// Pages after _NotSet are numbered implicitly, from Page_Home as 1 up to Page_Browser as 26;
    /// adding a page in the middle renumbers every page after it.
    /// </summary>
    public enum E_Pages
    {
        _NotSet = 0,
        Page_Home,
        Page_System,
        Page_Browsers,
        Page_Programms,
        Page_AiChat,
        Page_Help,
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
        Page_ManualSettings,
        Page_CountryVPN,
        Page_SettingFixes,
        Page_Cleaning,
        Page_RouterSettings,
        Page_Browsers_WiFiEnvironment,
        Page_FullReport,
        Page_Diagnostic_Result,
        Page_Browser,
    }

    public enum ESwitchButtonSet
    {
        _NotSet = 0,
        Active,
        Passive,
        Warning,
        Loading,
        Additional1,
        Additional2,
        Additional3
    }

    public enum EColor_Button
    {
        _NotSet = 0,
        White = 1,
        Green = 2,
        Turquoise = 3,
    }

    public enum EColor_Text
    {
        _NotSet = 0,
        Gray = 1,
        Black = 2,
        Blue = 3
    }

    public enum EDiagnosticBlocks
    {
        _NotSet = 0,
        Default = 1,
        Normal = 2,
        Warning = 3
    }

    public enum EReadingStatus
    {
        _NotSet = 0,
        Received = 1,
        Readed = 2
    }

    public enum ButtonSize
    {
        _NotSet = 0,
        ButtonM = 1,
        ButtonS = 2
    }
}
