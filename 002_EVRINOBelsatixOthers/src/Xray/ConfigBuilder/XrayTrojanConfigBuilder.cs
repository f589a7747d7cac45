using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EVRINO.Belsatix.Others.Xray.ConfigBuilder;

public static class XrayTrojanConfigBuilder
{
    public static string Build(
        string trojanLink,
        int socksPort = 10808,
        int httpPort = 10809,
        IEnumerable<string>? directDomains = null,
        IEnumerable<string>? directIpCidrs = null)
    {
        if (string.IsNullOrWhiteSpace(trojanLink))
        {
            throw new ArgumentException("Ссылка Trojan пуста.", nameof(trojanLink));
        }

        if (!Uri.TryCreate(trojanLink.Trim(), UriKind.Absolute, out Uri? uri) ||
            !uri.Scheme.Equals("trojan", StringComparison.OrdinalIgnoreCase))
        {
            throw new ArgumentException("Ожидается ссылка trojan://...", nameof(trojanLink));
        }

        // The server port must fall within 1 to 65535.
        if (string.IsNullOrWhiteSpace(uri.Host) || uri.Port < 1 || uri.Port > 65535)
        {
            throw new ArgumentException("В ссылке отсутствует адрес или порт сервера.");
        }

        // The two local ports must both be valid and must differ, because each inbound binds its
        // own port on 127.0.0.1.
        if (socksPort < 1 || socksPort > 65535 ||
            httpPort < 1 || httpPort > 65535 ||
            socksPort == httpPort)
        {
            throw new ArgumentException("Укажи два разных допустимых локальных порта.");
        }

        string password = Uri.UnescapeDataString(uri.UserInfo);
        if (string.IsNullOrWhiteSpace(password))
        {
            throw new ArgumentException("В ссылке отсутствует пароль Trojan.");
        }

        Dictionary<string, string> query = ParseQuery(uri.Query);

        // Only Reality security is accepted. After that, sni, pbk and fp are required, and an
        // absent or empty type is treated as TCP.
        string security = GetRequired(query, "security");
        if (!security.Equals("reality", StringComparison.OrdinalIgnoreCase))
        {
            throw new NotSupportedException("Поддерживается только Trojan + Reality.");
        }

        if (query.TryGetValue("type", out string? transport) &&
            !string.IsNullOrWhiteSpace(transport) &&
            !transport.Equals("tcp", StringComparison.OrdinalIgnoreCase))
        {
            throw new NotSupportedException("Поддерживается только транспорт TCP.");
        }

        string serverName = GetRequired(query, "sni");
        string publicKey = GetRequired(query, "pbk");
        string fingerprint = GetRequired(query, "fp");

        // sid defaults to an empty string, and spx defaults to "/" when it is missing or empty.
        query.TryGetValue("sid", out string? shortId);
        query.TryGetValue("spx", out string? spiderX);
        shortId ??= "";
        spiderX = string.IsNullOrEmpty(spiderX) ? "/" : spiderX;

        JArray rules = BuildRules(directDomains, directIpCidrs);

        var config = new JObject
        {
            ["log"] = new JObject
            {
                ["loglevel"] = "warning"
            },
            ["inbounds"] = new JArray
            {
                new JObject
                {
                    // Both inbounds listen on loopback only; SOCKS runs without authentication and
                    // with UDP enabled.
                    ["tag"] = "socks-in",
                    ["listen"] = "127.0.0.1",
                    ["port"] = socksPort,
                    ["protocol"] = "socks",
                    ["settings"] = new JObject
                    {
                        ["auth"] = "noauth",
                        ["udp"] = true
                    }
                },
                new JObject
                {
                    ["tag"] = "http-in",
                    ["listen"] = "127.0.0.1",
                    ["port"] = httpPort,
                    ["protocol"] = "http"
                }
            },
            ["outbounds"] = new JArray
            {
                new JObject
                {
                    // The proxy outbound comes first, so Xray uses it for any traffic that no rule
                    // sends to direct.
                    ["tag"] = "proxy",
                    ["protocol"] = "trojan",
                    ["settings"] = new JObject
                    {
                        ["servers"] = new JArray
                        {
                            new JObject
                            {
                                ["address"] = uri.Host,
                                ["port"] = uri.Port,
                                ["password"] = password
                            }
                        }
                    },
                    ["streamSettings"] = new JObject
                    {
                        ["network"] = "tcp",
                        ["security"] = "reality",
                        ["realitySettings"] = new JObject
                        {
                            ["serverName"] = serverName,
                            ["fingerprint"] = fingerprint,
                            ["publicKey"] = publicKey,
                            ["shortId"] = shortId,
                            ["spiderX"] = spiderX
                        }
                    }
                },
                new JObject
                {
                    ["tag"] = "direct",
                    ["protocol"] = "freedom"
                }
            },
            ["routing"] = new JObject
            {
                ["domainStrategy"] = "AsIs",
                ["rules"] = rules
            }
        };

        return config.ToString(Formatting.Indented);
    }

    /// <summary>
    /// Builds at most two rules, domains first and then IPs, each routed to the direct outbound. A
    /// list that ends up empty adds no rule, so null inputs give an empty array.
    /// </summary>
    private static JArray BuildRules(
        IEnumerable<string>? directDomains,
        IEnumerable<string>? directIpCidrs)
    {
        var rules = new JArray();

        // Each domain is trimmed, stripped of leading dots and prefixed, then duplicates are
        // removed ignoring case. " .Example.com" followed by "example.com" collapse into the
        // single entry "domain:Example.com".
        string[] normalizedDomains = (directDomains ?? Enumerable.Empty<string>())
            .Where(domain => !string.IsNullOrWhiteSpace(domain))
            .Select(domain => "domain:" + domain.Trim().TrimStart('.'))
            .Distinct(StringComparer.OrdinalIgnoreCase)
            .ToArray();

        if (normalizedDomains.Length > 0)
        {
            rules.Add(new JObject
            {
                ["type"] = "field",
                ["domain"] = new JArray(normalizedDomains),
                ["outboundTag"] = "direct"
            });
        }

        // IP entries are only trimmed and deduplicated; their format is not checked here.
        string[] normalizedIps = (directIpCidrs ?? Enumerable.Empty<string>())
            .Where(ip => !string.IsNullOrWhiteSpace(ip))
            .Select(ip => ip.Trim())
            .Distinct(StringComparer.OrdinalIgnoreCase)
            .ToArray();

        if (normalizedIps.Length > 0)
        {
            rules.Add(new JObject
            {
                ["type"] = "field",
                ["ip"] = new JArray(normalizedIps),
                ["outboundTag"] = "direct"
            });
        }

        return rules;
    }

    /// <summary>
    /// Splits a raw query on '&amp;', skipping empty parts, and percent-decodes each key and value
    /// into a case-insensitive map. A part without '=' maps to "", and a repeated key keeps its
    /// last value: "?sni=a&amp;SNI=b&amp;sid" gives sni "b" and sid "". '+' is left as is rather
    /// than turned into a space.
    /// </summary>
    private static Dictionary<string, string> ParseQuery(string query)
    {
        var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        string[] items = query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries);

        foreach (string item in items)
        {
            int separatorIndex = item.IndexOf('=');
            string rawKey = separatorIndex < 0 ? item : item[..separatorIndex];
            string rawValue = separatorIndex < 0 ? "" : item[(separatorIndex + 1)..];

            result[Uri.UnescapeDataString(rawKey)] = Uri.UnescapeDataString(rawValue);
        }

        return result;
    }

    /// <summary>
    /// Returns the value for the key. It throws ArgumentException when the value is missing, empty
    /// or whitespace.
    /// </summary>
    private static string GetRequired(Dictionary<string, string> query, string key)
    {
        if (!query.TryGetValue(key, out string? value) || string.IsNullOrWhiteSpace(value))
        {
            throw new ArgumentException($"В ссылке Trojan отсутствует параметр {key}.");
        }

        return value;
    }
}
