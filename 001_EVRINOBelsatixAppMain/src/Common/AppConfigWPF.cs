/*
 * Holds the application's process-wide settings and status flags as static properties, shared by
 * the window and other code. DeviceID and DeviceID_ID write through to Setups on every assignment
 * unless Flag_Initial is true, so raising that flag lets stored values be assigned back without
 * being written again. The InetAviable setter reacts to connectivity coming back. It checks the
 * API and may step through API URLs keyed by DeviceID_NoAuth_Hash, then starts the status timer.
 * DebugData dumps every public property by reflection for diagnostics.
 */
using System.Net.NetworkInformation;
using System.Reflection;
using System.Security.Cryptography;

using EVRINO.Belsatix.Busines;
using EVRINO.Belsatix.Busines.Common;
using EVRINO.BelsaTix.Infos.OsParams;
using EVRINO.BelsaTix.Infos.OsParams.Definitions;


 
namespace EVRINO.Belsatix.App.Main.Common
{
    public class AppConfigWPF
    {
        /// <summary>
        /// Builds a text dump: a timestamp line, a blank line, then one "AppConfigWPF.Name=value"
        /// line per public property. Each value is read with a null target, which works because
        /// every property here is static. Reading it runs every other getter, so the version
        /// lookup, the hardware hash and Debug_Pass are all computed each time.
        /// </summary>
        public static string DebugData
        {
            get
            {
                var r = new System.Text.StringBuilder();
                var now = System.DateTime.Now;
                r.AppendLine($"Дата формирования: {now.ToShortDateString()} {now.ToLongTimeString()},{now.Millisecond} ");
                r.AppendLine("");
                // DebugData is skipped because reading it inside its own getter would recurse
                // without end.
                var ttype = typeof(AppConfigWPF); foreach (var propertyInfo in ttype.GetProperties()) //данные из меток
                {
                    // исключаем само свойство
                    if (propertyInfo.Name == nameof(DebugData)) continue;

                    var valueData = propertyInfo.GetValue(null);
                    r.AppendLine($"{ttype.Name}.{propertyInfo.Name}={valueData}");
                }

                return r.ToString();
            }
        }

        /// <summary>
        /// While true, the DeviceID and DeviceID_ID setters only change memory and skip the Setups
        /// write.
        /// </summary>
        public static bool Flag_Initial { get; set; }
        private static string? version;




        /// <summary>
        /// Read lazily from the entry assembly's informational version attribute and cached in the
        /// field. If the assembly or the attribute is missing, "-" is cached, and since it is not
        /// blank the lookup is never repeated.
        /// </summary>
        public static string Version
        {
            get
            {
                if (string.IsNullOrWhiteSpace(version))
                {
                    // Получаем информационную версию сборки
                    var version_Assembly = System.Reflection.Assembly.GetEntryAssembly();
                    string? version_str = version_Assembly?
                        .GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion;//вытаскиваем из атрибутов сборки атрибут правильной данных


                    version = version_str ?? "-";
                }

                return version;
            }
        }



             private static int? deviceID_ID;
        public static int? DeviceID_ID
        {
            get
            {
                return deviceID_ID;
            }
            set

            {
                // Persists first, under the key "DeviceID_ID" taken from nameof, then updates the
                // field, so renaming the property changes the stored key.
                if (!Flag_Initial)
                {
                    var s = new Setups();
                    s.SetIntVal(nameof(DeviceID_ID), value);
                }
                deviceID_ID = value;

            }
        }


        private static string? deviceID;
        public static string? DeviceID
        {
            get
            {
                return deviceID;
            }
            set

            {
                // Same write-through as DeviceID_ID, under the key "DeviceID". A null value is
                // passed to SetStrVal as is.
                if (!Flag_Initial)
                {
                    var s = new Setups();
                    s.SetStrVal(nameof(DeviceID), value);
                }
                deviceID = value;

            }
        }







        public static bool ApiEnabled { get; set; } = true;
        public static bool Status_FlagVpn { get; set; } = false;
        public static bool Status_FlagAi { get; set; } = false;

        public static bool Flag_ExceededDeviceLimit { get; set; } = false;
        public static bool Flag_DevicesLoaded { get; set; } = false;


      
        /// <summary>
        /// детерминированное число
        /// </summary>
        public static int DeviceID_NoAuth_Hash
        {
            // Derives a repeatable number from the hardware ID in five steps: UTF-8 bytes,
            // SHA-256, uppercase hex, keep only the digit characters, take at most the first 8.
            // Eight digits are at most 99,999,999, so the result fits an int. Example: hex
            // starting "AB12CD3456EF7890" leaves digits "1234567890…", cut to "12345678", giving
            // 12345678.
            get
            {
                var rr = BelsaTix.Infos.OsParams.Sysinfo.GetHadrwareID();
          
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(rr);
                var hash = System.Security.Cryptography.SHA256.HashData(bytes);
                string hex = Convert.ToHexString(hash);

                string onlyDigits = new string(
hex.Where(char.IsDigit).ToArray());

                onlyDigits = onlyDigits.Substring(0, Math.Min(onlyDigits.Length, 8));

                // If the conversion yields null, 0 is returned.
                var hash_ret = EVRINO.Units_Core.EVRINO_Convert.ToInt_Nullable(onlyDigits) ?? 0;
                return hash_ret;
            }
        }


        /// <summary>
        /// True only when the client ID is set, the client GUID is not blank and DeviceID is not
        /// blank. A missing device ID alone counts as logged out.
        /// </summary>
        public static bool IsLogined
        {
            get
            {
                return (AppProps.ClientID != null && !string.IsNullOrWhiteSpace(AppProps.ClientGuid) && !string.IsNullOrWhiteSpace(DeviceID));
            }
        }

        /// <summary>
        /// Starts at the moment the type is initialised, unlike the other Status_DateLast values,
        /// which start null.
        /// </summary>
        public static DateTime? Status_DateLast_DelMessage { get; set; } = System.DateTime.Now;

        public static DateTime? Status_DateLast_Subscriptions { get; set; }
        public static DateTime? Status_DateLast_Notifications { get; set; }

        public static DateTime? Status_DateLast_Chat { get; set; }
        public static DateTime? Status_DateLast_Servers_Update { get; set; }
        public static DateTime? Status_DateLast_Devices_Update { get; set; }


        private static bool inetAviable;
        public static bool InetAviable
        {
            get
            {
                return inetAviable;
            }
            // Only a false-to-true change triggers the API check. Setting true while already true,
            // or setting false, goes straight to storing the value.
            set
            {
                //если ранее был статус не доступно, а потом станет доступно - переключаем домен
                if (!inetAviable & value ==  true)
                {
                    var retryCount = 0;
                    var apiEnabled = EVRINO.Belsatix.Busines.Apis.CheckApiEnabled();
                    // A null answer is treated like a disabled API.
                    if (apiEnabled == null || !apiEnabled.Value)
                    {
                        // Calls SetNextApiUrl with the hardware hash until it returns true.
                        // retryCount passes 10 after the eleventh failed call, so at most 11 calls
                        // are made, and the loop can end without a successful switch.
                        while (!EVRINO.Belsatix.Busines.Helpers.H_Apis.SetNextApiUrl(DeviceID_NoAuth_Hash))
                        {
                            retryCount++;
                            if (retryCount > 10) break;
                        }
                    }

                }


                // The field is stored after any URL switching. The status timer is started once on
                // every assignment, whether or not the value changed.
                inetAviable = value;
                MainWindow.Data_Timer_Status.Start_Once();
            }
        }




        public static bool VlessEnabled { get; set; }

        public static int? ConnectedVpnServerID { get; set; }
              public static string? ConnectedVpnServerCountry { get; set; }

        public static bool FlagArg_isUpdatePlanned { get; set; }
        public static bool FlagArg_isUpdateRequired { get; set; }
        public static bool FlagArg_NextVPNIfFailed { get; set; }

        public static string? Version_isUpdatePlanned { get; set; }
        public static string? Desc_isUpdatePlanned { get; set; }
        public static string? DescEn_isUpdatePlanned { get; set; }


        public static bool Flag_UseTunnel { get; set; } = true;
        public static bool Flag_SaveWinScale { get; set; } = true;
        public static bool Flag_PageAnimations { get; set; } = true;
        public static bool Flag_FastCheckConnection { get; set; } = false;
        public static bool Flag_DisableDNS { get; set; } = false;
        public static bool Flag_AutoVPN { get; set; } = false;


        
        public static string Debug_Pass
        {
            get
            {
                // Joins Version with today's date text in the current culture, then removes dots,
                // spaces and the substring "0:00:00". Example: Version "3.2.1" contributes "321";
                // what remains of the date depends on the culture's date and time format.
                return (Version.ToString() + DateTime.Today.ToString()).Replace(".", "").Replace(" ", "").Replace("0:00:00", "");
            }
        }



    }
}
