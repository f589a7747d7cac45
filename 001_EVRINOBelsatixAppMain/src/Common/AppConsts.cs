/*
 * Compile-time constants for UI delays, timer intervals, timeouts, limits, support contacts and
 * update settings, referenced by name across the application.
 */
namespace EVRINO.Belsatix.App.Main.Common
{



    internal class AppConsts
    {
        public const int Design_FastAnimationsDelay = 200;
        public const int Design_PagesDelay = 100;

        public const int ActionDiagnostic_Delay = 1000;
        public const int ActionCorrection_Delay = 200;

        public const int GraphPoints = 10;

        public const int TimerInterval_Splash = 1;
        public const int TimerInterval_DeviceCheckStatus = 15;
        public const int TimerInterval_ApiEnabled = 3;
        public const int TimerInterval_ApiReset = 60;
        public const int TimerInterval_InternetEnabled_Good = 30;
        public const int TimerInterval_InternetEnabled_Bad = 3;
        public const int TimerInterval_VlessEnabled = 5;
        public const int TimerInterval_VpnStatus = 3600; 


        public const int Timeout_TcpConnection= 2000;


        public const int TimerInterval_SubscribesClient = 3;
        public const int TimerInterval_OSParams = 5;
        public const int TimerInterval_Network = 30;
        /// <summary>
        /// This value and TimerInterval_Programms below are both defined from
        /// TimerInterval_Network, so changing that one value changes all three.
        /// </summary>
        public const int TimerInterval_Network_Process = TimerInterval_Network;
        public const int TimerInterval_Programms = TimerInterval_Network;
        public const int TimerInterval_Programms_Autorun = 10;
        public const int TimerInterval_TalksAICheck = 10;//10 сек
        public const int MaxConnectAttemptCount_OnStartup = 10;
        public const int DPause_VPNButtonDisable = 2000;


        public const string Support_EmailAddress = "support@helpdesk.example";
        public const string Support_WebUrl = "https://helpdesk.example/Home/Support";
        public const string Support_TelegrammID = "https://t.me/+70000000000";

        public const string Updater_Name = "BelsaTix_Setup.exe";
        public const int VersionNum = 3260909;



        /// <summary>
        /// 5 * 1024 * 1024 = 5,242,880, computed as an int constant and widened to Int64.
        /// </summary>
        public const Int64 Max_Sum_Limit_Attach = 5 * 1024 * 1024;

        public const int Block_Copied_Timeout = 5000;

        public const int AiChat_MaxReloadMessages = 20;

        public const int AiChat_ReloadDelay = 500;


        public const int VPNButton_UpdateDelay = 3000;//мс

 
        public const int App_MinimalCoresFromAnimations = 4;

        /// <summary>
        /// readonly fixes only the reference; items can still be added to or removed from this list
        /// at run time.
        /// </summary>
        public static readonly List<string> List_UpdateUrls_Hardcodet = ["https://helpdesk.example/download"];
        /// <summary>
        /// Default Russian descriptions for an optional update and for a mandatory one.
        /// </summary>
        public const string Update_Desk_Default = "Необязательное обновление";
        public const string Update_ReqDesk_Default = "Данное обновление является обязательным";

    }
}
