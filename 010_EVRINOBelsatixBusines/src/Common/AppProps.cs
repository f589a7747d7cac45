/*
 * Holds process-wide settings in static properties: the API endpoint URLs and their resolved IP
 * addresses, the client identifiers, and the key names used for stored settings. The ClientID and
 * ClientGuid setters write through to a Setups store unless Flag_Initial is true, then keep the
 * value in a private static backing property that their getters read. DebugData uses reflection to
 * dump the public properties except itself into one text block, and that includes a fresh DNS
 * lookup through List_ApiIps.
 */
using System.Net;
using System.Reflection;
using System.Text;

namespace EVRINO.Belsatix.Busines.Common
{
    public static class AppProps
    {
        /// <summary>
        /// Computed on every read: it parses each URL in List_ApiUrls, resolves the host with a
        /// blocking DNS call and adds every returned address as text. A URL that fails to parse or
        /// resolve is skipped by the empty catch, so the result is never null but may be empty, and
        /// two URLs on one host add the same addresses twice.
        /// </summary>
        public static List<string>? List_ApiIps
        {
            get
            {
                List<string> Result = new List<string>();
                foreach (string Url in List_ApiUrls) {
                    try {
                        Uri Uri = new Uri(Url);
                        var Ips = Dns.GetHostAddresses(Uri.Host);
                        foreach (var Ip in Ips) {
                            Result.Add(Ip.ToString());
                        }
                    }
                    catch { }
                }
                return Result;
            }
        }

        /// <summary>
        /// While true, the ClientID and ClientGuid setters only update the in-memory value and skip
        /// the Setups write; while false, the default, each assignment also goes to Setups.
        /// </summary>
        public static bool Flag_Initial { get; set; } = false;

        public static int? ClientID
        {
            get { return CClientID; }
            set
            {
                //Set to Settings
                if (!Flag_Initial) {
                    Setups Settings = new Setups();
                    Settings.SetIntVal("ClientID", value);
                }

                //Set to PropProvider
                CClientID = value;
            }
        }
        private static int? CClientID { get; set; }

        public static string? ClientGuid
        {
            get { return сlientGuid; }
            set
            {
                //Set to Settings
                if (!Flag_Initial) {
                    Setups Settings = new Setups();
                    Settings.SetStrVal("ClientGuid", value);
                }

                //Set to PropProvider
                сlientGuid = value;
            }
        }
        private static string? сlientGuid { get; set; }

        public static string? DebugData
        {
            get
            {
                StringBuilder Result = new StringBuilder();
                DateTime dt = DateTime.Now;
                Result.AppendLine($"Дата формирования: {dt.ToShortDateString()} {dt.ToLongTimeString()},{dt.Millisecond} ");
                Result.AppendLine("");

                Type CurType = typeof(AppProps);
                // GetProperties with no flags returns only public properties, so the private
                // backing properties and the const keys, which are fields, are not listed; line
                // order follows reflection order, which is not guaranteed.
                foreach (PropertyInfo PropInfo in CurType.GetProperties()) {
                    // Skipping itself stops the getter from reading DebugData again and recursing
                    // without end.
                    if (PropInfo.Name == "DebugData") {
                        continue;
                    }
                    else if (PropInfo.Name == "List_ApiUrls") {
                        Result.AppendLine("Список Urls Api:");
                        foreach (string? Item in List_ApiUrls) {
                            Result.AppendLine($"{Item}");
                        }
                        Result.AppendLine("");
                    }
                    else if (PropInfo.Name == "List_ApiIps") {
                        Result.AppendLine("Список Ips Api:");
                        foreach (string? Item in List_ApiIps) {
                            Result.AppendLine($"{Item}");
                        }
                        Result.AppendLine("");
                    }
                    else {
                        // Static properties take a null target; a null value prints as nothing
                        // after the equals sign, for example "AppProps.ApiUrl=".
                        object? Val = PropInfo.GetValue(null);
                        Result.AppendLine($"{CurType.Name}.{PropInfo.Name}={Val}");
                    }
                }

                return Result.ToString();
            }
        }

        public static List<string> List_ApiUrls { get; set; } = new List<string>();
        public static string? ApiUrl { get; set; } = null;
        public static string? ApiTempMailUrl { get; set; } = null;

        // Names of the settings (keys of the Setups table) that the main window keeps.
        public const string UI_Theme_Black = nameof(UI_Theme_Black);
        /// <summary>
        /// nameof makes each constant's value its own identifier, so MainWindow_Width holds the
        /// string "MainWindow_Width", and renaming a constant changes the stored key.
        /// </summary>
        public const string UI_OnBoardingStarted = nameof(UI_OnBoardingStarted);
        public const string UI_NotifyWindow1_DateStart = nameof(UI_NotifyWindow1_DateStart);
        public const string MainWindow_Width = nameof(MainWindow_Width);
        public const string MainWindow_Height = nameof(MainWindow_Height);
        public const string Servers_LastConnectedVpnServerID = nameof(Servers_LastConnectedVpnServerID);
        public const string DeviceID = nameof(DeviceID);
        public const string DeviceID_ID = nameof(DeviceID_ID);
    }
}
