namespace EVRINO.Belsatix.Common
{
    /// <summary>
    /// The program's settings shared by every part: where the databases lie and the key of the
    /// VPN server data. A deployment sets the key and IV (environment variables
    /// EVRINO_VPN_AES_KEY and EVRINO_VPN_AES_IV, or these properties at start).
    /// </summary>
    public static class AppConfig
    {
        /// <summary>
        /// Dump of every setting, one "AppConfig.Name=value" line each, for the debug window.
        /// </summary>
        public static string DebugData
        {
            get
            {
                var r = new System.Text.StringBuilder();
                var ttype = typeof(AppConfig);
                foreach (var propertyInfo in ttype.GetProperties())
                {
                    if (propertyInfo.Name == nameof(DebugData)) continue;
                    r.AppendLine($"{ttype.Name}.{propertyInfo.Name}={propertyInfo.GetValue(null)}");
                }
                return r.ToString();
            }
        }

        /// <summary>
        /// Main database (settings, devices, reports, AI chat), beside the program.
        /// </summary>
        public static string DatabaseFile { get; set; } = Path.Combine(AppContext.BaseDirectory, "EntityDatas.dat");

        /// <summary>
        /// Logs database, beside the program.
        /// </summary>
        public static string DatabaseFile_Logs { get; set; } = Path.Combine(AppContext.BaseDirectory, "DatasWork.dat");

        public static string? ConnectionString { get; set; } = $"Data Source={DatabaseFile}";

        public static string? ConnectionString_Logs { get; set; } = $"Data Source={DatabaseFile_Logs}";

        /// <summary>
        /// Address of the API address list (JSON with List_Anon / List_Auth of ApiUrl + ApiRegex)
        /// that Firebases reads; a deployment sets it (environment variable EVRINO_API_LIST_URL).
        /// </summary>
        public static string? FB_ApiListUrl { get; set; } = Environment.GetEnvironmentVariable("EVRINO_API_LIST_URL");

        /// <summary>
        /// Address of the temporary e-mail service (ending in /v1) that 001 gives the client at start;
        /// a deployment sets it (environment variable EVRINO_TEMPMAIL_URL).
        /// </summary>
        public static string ApiTempMailUrl { get; set; } = Environment.GetEnvironmentVariable("EVRINO_TEMPMAIL_URL") ?? "http://tempmail.api.example/v1";

        /// <summary>
        /// AES-256 key (32 characters) of the VPN server data that the web API sends.
        /// </summary>
        public static string VpnAes_Key { get; set; } = Environment.GetEnvironmentVariable("EVRINO_VPN_AES_KEY") ?? "AES_KEY_PLACEHOLDER";

        /// <summary>
        /// AES-256 IV (16 characters) of the VPN server data that the web API sends.
        /// </summary>
        public static string VpnAes_IV { get; set; } = Environment.GetEnvironmentVariable("EVRINO_VPN_AES_IV") ?? "AES_IV_PLACEHOLDER";
    }
}
