/*
 * Turns a proxy share URL into sing-box configuration JSON text and picks the path by a
 * case-insensitive scheme prefix. Shadowsocks, VLESS and Hysteria URLs are parsed into server
 * objects and passed to the SingBoxConfig V2 extensions, and the returned JObject is rendered
 * indented. Trojan URLs go straight to GetTrojanConfig and are serialized by GenerateConfig. The
 * Tls, Utls and Reality classes are serializable option blocks whose nullable members can be left
 * unset.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using EVRINO.Belsatix.Common;
using EVRINO.Belsatix.Others.Sing_Box.Servers;

namespace EVRINO.Belsatix.Others.Sing_Box.ConfigBuilder
{
    public class Tls
    {
        [JsonProperty(PropertyName = "enabled")]
        public bool? Enabled { get; set; }
        [JsonProperty(PropertyName = "server_name")]
        public string Server_name { get; set; }
        [JsonProperty(PropertyName = "utls")]
        public Utls Utls { get; set; }
        [JsonProperty(PropertyName = "reality")]
        public Reality Reality { get; set; }
        [JsonProperty(PropertyName = "insecure")]
        public bool? Insecure { get; set; }
        [JsonProperty(PropertyName = "disable_sni")]
        public bool? Disable_sni { get; set; }
    }

    public class Utls
    {
        [JsonProperty(PropertyName = "enabled")]
        public bool? Enabled { get; set; }
        [JsonProperty(PropertyName = "fingerprint")]
        public string Fingerprint { get; set; }
    }

    public class Reality
    {
        [JsonProperty(PropertyName = "enabled")]
        public bool? Enabled { get; set; }
        [JsonProperty(PropertyName = "public_key")]
        public string Public_key { get; set; }
        [JsonProperty(PropertyName = "short_id")]
        public string Short_id { get; set; }
    }

    public static class SingBoxConfigBuilder
    {
        private static readonly ILogger _log = AppLog.CreateLogger(typeof(SingBoxConfigBuilder));

        /// <summary>
        /// The result is null for blank input, for any scheme other than ss, vless, hysteria or
        /// trojan, and for a Shadowsocks URL that the parser rejects.
        /// </summary>
        public static string BuildFromUrl(string url, List<string> domainExceptions, List<string> ipExceptions)
        {
            if (string.IsNullOrWhiteSpace(url))
            {
                _log.LogWarning("Передан пустой url.");
                return null;
            }
            if (url.StartsWith("ss://", StringComparison.OrdinalIgnoreCase))
            {
                var server = ShadowsocksServer.GetServer(url);
                // A null server does not return here; control falls through to the format warning
                // below and the method returns null.
                if (server is not null)
                    return new SingBoxConfig().GetShadowsocksConfigV2(server, domainExceptions, ipExceptions).ToString(Formatting.Indented);
            }
            else if (url.StartsWith("vless://", StringComparison.OrdinalIgnoreCase))
            {
                var server = VlessServer.Parse(url);
                // The flow value is read from the URL query apart from the VLESS parser, and
                // GetVlessConfigV2 adds it to the proxy outbound only if it is not blank.
                var flow = GetUrlParameter(url, "flow");
                return new SingBoxConfig().GetVlessConfigV2(server, domainExceptions, ipExceptions, flow).ToString(Formatting.Indented);
            }
            else if (url.StartsWith("hysteria://", StringComparison.OrdinalIgnoreCase))
            {
                var server = HystriaServer.Parse(url);
                return new SingBoxConfig().GetHysteriaConfigV2(server, domainExceptions, ipExceptions).ToString(Formatting.Indented);
            }
            else if (url.StartsWith("trojan://", StringComparison.OrdinalIgnoreCase))
                return GenerateConfig(new SingBoxConfig().GetTrojanConfig(url, domainExceptions, ipExceptions));
            _log.LogWarning("Передан url некорректного формата.");
            return null;
        }

        /// <summary>
        /// Finds the first query pair whose key matches name, ignoring case, and returns its
        /// percent-decoded value. A key with no '=' yields an empty string, and a non-absolute URL
        /// or an absent key yields null. Example: with query ?a=1&amp;Flow=x%2By and name flow, the
        /// result is x+y.
        /// </summary>
        private static string GetUrlParameter(string url, string name)
        {
            if (!Uri.TryCreate(url, UriKind.Absolute, out var uri))
                return null;

            foreach (var item in uri.Query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                var index = item.IndexOf('=');
                var key = index < 0 ? item : item[..index];
                if (key.Equals(name, StringComparison.OrdinalIgnoreCase))
                    return Uri.UnescapeDataString(index < 0 ? "" : item[(index + 1)..]);
            }

            return null;
        }

        /// <summary>
        /// Serializes the Trojan config model and leaves out every null property, so unset options
        /// such as a Tls left null do not appear as JSON nulls.
        /// </summary>
        private static string GenerateConfig(SingBoxConfig config)
        {
            return JsonConvert.SerializeObject(config,
                Newtonsoft.Json.Formatting.None,
                new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    Formatting = Newtonsoft.Json.Formatting.Indented
                });
        }
    }
}
