/*
 * Adapts the shared SingBoxConfig model to a newer sing-box schema by serializing it to a JObject
 * and editing the tree. Each public extension first builds the base config with the matching
 * builder method and then runs it through ConvertSharedConfig. The VLESS variant afterwards writes
 * a flow onto the outbound tagged proxy. The conversion replaces the DNS servers, trims and
 * filters inbounds, moves sniffing and DNS hijacking into route rule actions, and deletes the
 * dns-out and block outbounds.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using EVRINO.Belsatix.Others.Sing_Box.Servers;

namespace EVRINO.Belsatix.Others.Sing_Box.ConfigBuilder
{
    public static class SingBoxConfigV2
    {
        public static JObject GetShadowsocksConfigV2(this SingBoxConfig builder, ShadowsocksServer server, List<string> domainExceptions, List<string> ipExceptions)
        {
            return ConvertSharedConfig(builder.GetShadowsocksConfig(server, domainExceptions, ipExceptions));
        }

        public static JObject GetVlessConfigV2(this SingBoxConfig builder, VlessServer server, List<string> domainExceptions, List<string> ipExceptions, string? flow = null)
        {
            var config = ConvertSharedConfig(builder.GetVlessConfig(server, domainExceptions, ipExceptions));

            // A null or blank flow leaves the config untouched; otherwise GetProxy throws if no
            // outbound is tagged proxy.
            if (!string.IsNullOrWhiteSpace(flow))
                GetProxy(config)["flow"] = flow;

            return config;
        }

        public static JObject GetHysteriaConfigV2(this SingBoxConfig builder, HystriaServer server, List<string> domainExceptions, List<string> ipExceptions)
        {
            return ConvertSharedConfig(builder.GetHysteriaConfig(server, domainExceptions, ipExceptions));
        }

        private static JObject ConvertSharedConfig(SingBoxConfig config)
        {
            // Nulls are ignored, so unset model properties become absent keys. The steps below
            // index dns, route, inbounds and outbounds directly and would throw if any of those
            // sections were missing.
            var config_v2 = JObject.FromObject(config, JsonSerializer.Create(new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore
            }));

            // The old servers are discarded. Of the three new tags, dns_proxy goes through the
            // proxy outbound, dns_direct resolves its own host name through dns_resolver, and
            // dns_resolver is plain UDP.
            config_v2["dns"]["servers"] = new JArray
            {
                new JObject
                {
                    ["type"] = "https",
                    ["tag"] = "dns_proxy",
                    ["server"] = "1.1.1.1",
                    ["path"] = "/dns-query",
                    ["detour"] = "proxy"
                },
                new JObject
                {
                    ["type"] = "https",
                    ["tag"] = "dns_direct",
                    ["server"] = "dns.alidns.com",
                    ["path"] = "/dns-query",
                    ["domain_resolver"] = "dns_resolver"
                },
                new JObject
                {
                    ["type"] = "udp",
                    ["tag"] = "dns_resolver",
                    ["server"] = "223.5.5.5"
                }
            };

            var route = (JObject)config_v2["route"];
            route["default_domain_resolver"] = "dns_resolver";

            foreach (var rule in config_v2["dns"]["rules"].OfType<JObject>())
            {
                // dns_local is not among the new server tags, so rules that point at it are moved
                // to dns_direct.
                if ((string?)rule["server"] == "dns_local")
                    rule["server"] = "dns_direct";
            }

            // ToList takes a snapshot so that inbounds can be removed inside the loop.
            foreach (var inbound in config_v2["inbounds"].OfType<JObject>().ToList())
            {
                // sing-box 1.12+: sniffing is separate route rules, not inbound fields.
                inbound.Remove("sniff");
                inbound.Remove("sniff_override_destination");

                // A direct inbound on port 53 is deleted outright.
                if ((string?)inbound["type"] == "direct" && (int?)inbound["listen_port"] == 53)
                {
                    inbound.Remove();
                    continue;
                }

                // Browser proxy is safer as explicit mixed HTTP/SOCKS, not managed system TUN.
                if ((string?)inbound["type"] == "mixed")
                    inbound["listen"] = "127.0.0.1";
            }

            var rules = (JArray)route["rules"];

            // Inserting at index 0 puts sniffing ahead of every existing route rule.
            rules.Insert(0, new JObject
            {
                ["action"] = "sniff"
            });

            foreach (var rule in rules.OfType<JObject>())
            {
                // Example: {protocol: dns, outbound: dns-out} becomes {protocol: dns, action:
                // hijack-dns}, which leaves no reference to the dns-out outbound removed below.
                if ((string?)rule["protocol"] == "dns" && (string?)rule["outbound"] == "dns-out")
                {
                    rule.Remove("outbound");
                    rule["action"] = "hijack-dns";
                }
            }

            // dns/block are legacy compatibility outbounds since 1.11.
            foreach (var outbound in config_v2["outbounds"].OfType<JObject>()
                .Where(x => (string?)x["tag"] == "dns-out" || (string?)x["tag"] == "block")
                .ToList())
            {
                outbound.Remove();
            }

            return config_v2;
        }

        /// <summary>
        /// Returns the live outbound node inside config, so writes to it change the config itself.
        /// Throws InvalidOperationException when no outbound is tagged proxy.
        /// </summary>
        private static JObject GetProxy(JObject config)
        {
            return config["outbounds"].OfType<JObject>()
                .FirstOrDefault(x => (string?)x["tag"] == "proxy")
                ?? throw new InvalidOperationException("В конфигурации отсутствует outbound с тегом proxy.");
        }
    }
}
