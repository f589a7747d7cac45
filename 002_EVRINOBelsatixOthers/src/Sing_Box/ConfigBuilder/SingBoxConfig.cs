using System.Web;
using Newtonsoft.Json;
using EVRINO.Belsatix.Others.Sing_Box.Servers;

namespace EVRINO.Belsatix.Others.Sing_Box.ConfigBuilder
{
    /// <summary>
    /// The kernel's config. The Shadowsocks, VLESS and Hysteria configs are in the shared (older)
    /// shape that SingBoxConfigV2 converts: DNS servers by address, sniffing on the inbound, the
    /// dns-out and block outbounds. The Trojan config is written directly in the shape the kernel
    /// takes (1.12+), because it is used unconverted. Domain and IP exceptions go direct.
    /// </summary>
    public class SingBoxConfig
    {
        /// <summary>
        /// Port of the local HTTP/SOCKS inbound; the kernel points the system proxy at it.
        /// </summary>
        private const int MixedPort = 2080;

        [JsonProperty(PropertyName = "log")]
        public Log Log { get; set; }
        [JsonProperty(PropertyName = "dns")]
        public Dns Dns { get; set; }
        [JsonProperty(PropertyName = "inbounds")]
        public List<Inbound> Inbounds { get; set; }
        [JsonProperty(PropertyName = "outbounds")]
        public List<Outbound> Outbounds { get; set; }
        [JsonProperty(PropertyName = "route")]
        public Route Route { get; set; }

        public SingBoxConfig GetShadowsocksConfig(ShadowsocksServer server, List<string> domainExceptions, List<string> ipExceptions)
        {
            return Build(new Outbound
            {
                Type = "shadowsocks",
                Server = server.Server,
                Server_port = server.Server_port,
                Method = server.Method,
                Password = server.Password,
                Plugin = server.Plugin,
                Plugin_opts = server.Plugin_opts
            }, domainExceptions, ipExceptions, true);
        }

        public SingBoxConfig GetVlessConfig(VlessServer server, List<string> domainExceptions, List<string> ipExceptions)
        {
            return Build(new Outbound
            {
                Type = "vless",
                Server = server.Server,
                Server_port = server.Server_port,
                Uuid = server.Uuid,
                Packet_encoding = "xudp",
                Tls = GetTls(server.Security, server.Server_name ?? server.Server, server.Fingerprint, server.Public_key, server.Short_id)
            }, domainExceptions, ipExceptions, true);
        }

        public SingBoxConfig GetHysteriaConfig(HystriaServer server, List<string> domainExceptions, List<string> ipExceptions)
        {
            return Build(new Outbound
            {
                Type = "hysteria",
                Server = server.Server,
                Server_port = server.Server_port,
                Auth_str = string.IsNullOrEmpty(server.Auth) ? server.Uuid : server.Auth,
                Up_mbps = 100,
                Down_mbps = 100,
                Tcp_fast_open = server.Fastopen == true ? true : null,
                Tls = new Tls { Enabled = true, Server_name = server.Server, Insecure = server.Insecure }
            }, domainExceptions, ipExceptions, true);
        }

        /// <summary>
        /// The password is percent-decoded here (TrojanServer keeps the escapes). With
        /// security=reality the public key and short id are read from the link itself.
        /// </summary>
        public SingBoxConfig GetTrojanConfig(string url, List<string> domainExceptions, List<string> ipExceptions)
        {
            var server = TrojanServer.Parse(url);
            var query = HttpUtility.ParseQueryString(new Uri(url).Query);

            return Build(new Outbound
            {
                Type = "trojan",
                Server = server.Server,
                Server_port = server.ServerPort,
                Password = Uri.UnescapeDataString(server.Password),
                Tls = GetTls(server.Security, server.ServerName ?? server.Server, server.Fingerprint, query["pbk"], query["sid"]),
                Transport = server.Type == "ws"
                    ? new Transport
                    {
                        Type = "ws",
                        Path = server.Path,
                        Headers = string.IsNullOrEmpty(server.Host) ? null : new Dictionary<string, string> { ["Host"] = server.Host }
                    }
                    : null
            }, domainExceptions, ipExceptions, false);
        }

        /// <summary>
        /// No TLS block for security "none"; reality only when asked for.
        /// </summary>
        private static Tls GetTls(string security, string serverName, string fingerprint, string publicKey, string shortId)
        {
            if (string.Equals(security, "none", StringComparison.OrdinalIgnoreCase))
                return null;

            bool reality = string.Equals(security, "reality", StringComparison.OrdinalIgnoreCase);

            return new Tls
            {
                Enabled = true,
                Server_name = serverName,
                Utls = string.IsNullOrEmpty(fingerprint) ? null : new Utls { Enabled = true, Fingerprint = fingerprint },
                Reality = reality ? new Reality { Enabled = true, Public_key = publicKey, Short_id = shortId } : null
            };
        }

        /// <summary>
        /// Fills this config around the proxy outbound. legacy = the shared shape for the V2
        /// conversion; otherwise the kernel's own shape.
        /// </summary>
        private SingBoxConfig Build(Outbound proxy, List<string> domainExceptions, List<string> ipExceptions, bool legacy)
        {
            proxy.Tag = "proxy";

            var domains = (domainExceptions ?? []).Where(x => !string.IsNullOrWhiteSpace(x)).Select(x => x.Trim()).Distinct().ToList();
            var ips = (ipExceptions ?? []).Where(x => !string.IsNullOrWhiteSpace(x)).Select(x => x.Trim()).Distinct().ToList();

            // Level info: the kernel's "sing-box started" line, which SingBox_Kernel watches for, is an
            // info line.
            Log = new Log { Level = "info", Timestamp = true };

            Dns = new Dns
            {
                Servers = legacy
                    ?
                    [
                        new DnsServer { Tag = "dns_proxy", Address = "tls://1.1.1.1", Detour = "proxy" },
                        new DnsServer { Tag = "dns_local", Address = "223.5.5.5", Detour = "direct" }
                    ]
                    :
                    [
                        new DnsServer { Type = "https", Tag = "dns_proxy", Server = "1.1.1.1", Path = "/dns-query", Detour = "proxy" },
                        new DnsServer { Type = "https", Tag = "dns_direct", Server = "dns.alidns.com", Path = "/dns-query", Domain_resolver = "dns_resolver" },
                        new DnsServer { Type = "udp", Tag = "dns_resolver", Server = "223.5.5.5" }
                    ],
                Rules = [],
                Final = "dns_proxy"
            };
            if (domains.Count > 0)
                Dns.Rules.Add(new Rule { Domain_suffix = domains, Server = legacy ? "dns_local" : "dns_direct" });

            Inbounds =
            [
                new Inbound
                {
                    Type = "mixed",
                    Tag = "mixed-in",
                    Listen = "127.0.0.1",
                    Listen_port = MixedPort,
                    Sniff = legacy ? true : null,
                    Sniff_override_destination = legacy ? true : null,
                    Set_system_proxy = true
                }
            ];

            Outbounds = [proxy, new Outbound { Type = "direct", Tag = "direct" }];
            if (legacy)
            {
                Outbounds.Add(new Outbound { Type = "block", Tag = "block" });
                Outbounds.Add(new Outbound { Type = "dns", Tag = "dns-out" });
            }

            Route = new Route { Rules = [], Final = "proxy", Auto_detect_interface = true };
            if (legacy)
            {
                Route.Rules.Add(new Rule { Protocol = "dns", Outbound = "dns-out" });
            }
            else
            {
                Route.Default_domain_resolver = "dns_resolver";
                Route.Rules.Add(new Rule { Action = "sniff" });
                Route.Rules.Add(new Rule { Protocol = "dns", Action = "hijack-dns" });
            }
            if (domains.Count > 0)
                Route.Rules.Add(new Rule { Domain_suffix = domains, Outbound = "direct" });
            if (ips.Count > 0)
                Route.Rules.Add(new Rule { Ip_cidr = ips, Outbound = "direct" });

            return this;
        }
    }

    public class Log
    {
        [JsonProperty(PropertyName = "level")]
        public string Level { get; set; }
        [JsonProperty(PropertyName = "timestamp")]
        public bool? Timestamp { get; set; }
    }

    public class Dns
    {
        [JsonProperty(PropertyName = "servers")]
        public List<DnsServer> Servers { get; set; }
        [JsonProperty(PropertyName = "rules")]
        public List<Rule> Rules { get; set; }
        [JsonProperty(PropertyName = "final")]
        public string Final { get; set; }
    }

    /// <summary>
    /// Address/Address_resolver are the older form; Type/Server/Path/Domain_resolver the 1.12+ one.
    /// </summary>
    public class DnsServer
    {
        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }
        [JsonProperty(PropertyName = "tag")]
        public string Tag { get; set; }
        [JsonProperty(PropertyName = "address")]
        public string Address { get; set; }
        [JsonProperty(PropertyName = "server")]
        public string Server { get; set; }
        [JsonProperty(PropertyName = "path")]
        public string Path { get; set; }
        [JsonProperty(PropertyName = "detour")]
        public string Detour { get; set; }
        [JsonProperty(PropertyName = "domain_resolver")]
        public string Domain_resolver { get; set; }
    }

    /// <summary>
    /// A DNS rule (Server) or a route rule (Outbound or Action).
    /// </summary>
    public class Rule
    {
        [JsonProperty(PropertyName = "action")]
        public string Action { get; set; }
        [JsonProperty(PropertyName = "protocol")]
        public string Protocol { get; set; }
        [JsonProperty(PropertyName = "domain_suffix")]
        public List<string> Domain_suffix { get; set; }
        [JsonProperty(PropertyName = "ip_cidr")]
        public List<string> Ip_cidr { get; set; }
        [JsonProperty(PropertyName = "server")]
        public string Server { get; set; }
        [JsonProperty(PropertyName = "outbound")]
        public string Outbound { get; set; }
    }

    public class Inbound
    {
        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }
        [JsonProperty(PropertyName = "tag")]
        public string Tag { get; set; }
        [JsonProperty(PropertyName = "listen")]
        public string Listen { get; set; }
        [JsonProperty(PropertyName = "listen_port")]
        public int? Listen_port { get; set; }
        [JsonProperty(PropertyName = "sniff")]
        public bool? Sniff { get; set; }
        [JsonProperty(PropertyName = "sniff_override_destination")]
        public bool? Sniff_override_destination { get; set; }
        [JsonProperty(PropertyName = "set_system_proxy")]
        public bool? Set_system_proxy { get; set; }
    }

    public class Outbound
    {
        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }
        [JsonProperty(PropertyName = "tag")]
        public string Tag { get; set; }
        [JsonProperty(PropertyName = "server")]
        public string Server { get; set; }
        [JsonProperty(PropertyName = "server_port")]
        public int? Server_port { get; set; }
        [JsonProperty(PropertyName = "method")]
        public string Method { get; set; }
        [JsonProperty(PropertyName = "password")]
        public string Password { get; set; }
        [JsonProperty(PropertyName = "plugin")]
        public string Plugin { get; set; }
        [JsonProperty(PropertyName = "plugin_opts")]
        public string Plugin_opts { get; set; }
        [JsonProperty(PropertyName = "uuid")]
        public string Uuid { get; set; }
        [JsonProperty(PropertyName = "packet_encoding")]
        public string Packet_encoding { get; set; }
        [JsonProperty(PropertyName = "auth_str")]
        public string Auth_str { get; set; }
        [JsonProperty(PropertyName = "up_mbps")]
        public int? Up_mbps { get; set; }
        [JsonProperty(PropertyName = "down_mbps")]
        public int? Down_mbps { get; set; }
        [JsonProperty(PropertyName = "tcp_fast_open")]
        public bool? Tcp_fast_open { get; set; }
        [JsonProperty(PropertyName = "tls")]
        public Tls Tls { get; set; }
        [JsonProperty(PropertyName = "transport")]
        public Transport Transport { get; set; }
    }

    public class Transport
    {
        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }
        [JsonProperty(PropertyName = "path")]
        public string Path { get; set; }
        [JsonProperty(PropertyName = "headers")]
        public Dictionary<string, string> Headers { get; set; }
    }

    public class Route
    {
        [JsonProperty(PropertyName = "rules")]
        public List<Rule> Rules { get; set; }
        [JsonProperty(PropertyName = "final")]
        public string Final { get; set; }
        [JsonProperty(PropertyName = "auto_detect_interface")]
        public bool? Auto_detect_interface { get; set; }
        [JsonProperty(PropertyName = "default_domain_resolver")]
        public string Default_domain_resolver { get; set; }
    }
}
