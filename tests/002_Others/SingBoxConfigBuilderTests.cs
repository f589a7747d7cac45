using EVRINO.Belsatix.Others.Sing_Box.ConfigBuilder;
using Newtonsoft.Json.Linq;

namespace EVRINO.Belsatix.Tests.Others;

public class SingBoxConfigBuilderTests
{
    private static readonly List<string> Domains = ["api.example.org", "intranet.example.org"];
    private static readonly List<string> Ips = ["192.0.2.1", "198.51.100.0/24"];

    private static JObject Outbound(JObject config, string tag) =>
        config["outbounds"]!.OfType<JObject>().Single(x => (string?)x["tag"] == tag);

    /// <summary>
    /// What every config the kernel gets must have: the 1.12+ DNS servers and rules, sniffing and
    /// DNS as route actions, no legacy outbounds or inbound sniffing, the local mixed inbound, and
    /// the exceptions routed direct.
    /// </summary>
    private static void AssertKernelShape(JObject config)
    {
        Assert.Equal(["dns_proxy", "dns_direct", "dns_resolver"], config["dns"]!["servers"]!.Select(x => (string)x["tag"]!));
        Assert.All(config["dns"]!["servers"]!, x => Assert.Null(x["address"]));
        Assert.Equal("dns_resolver", (string?)config["route"]!["default_domain_resolver"]);
        var dnsRule = Assert.Single(config["dns"]!["rules"]!);
        Assert.Equal("dns_direct", (string?)dnsRule["server"]);
        Assert.Equal(Domains, dnsRule["domain_suffix"]!.Select(x => (string)x!));

        var rules = config["route"]!["rules"]!.OfType<JObject>().ToList();
        Assert.Equal("sniff", (string?)rules[0]["action"]);
        Assert.Contains(rules, r => (string?)r["protocol"] == "dns" && (string?)r["action"] == "hijack-dns" && r["outbound"] == null);
        Assert.Contains(rules, r => (string?)r["outbound"] == "direct" && r["domain_suffix"]!.Select(x => (string)x!).SequenceEqual(Domains));
        Assert.Contains(rules, r => (string?)r["outbound"] == "direct" && r["ip_cidr"]?.Select(x => (string)x!).SequenceEqual(Ips) == true);

        Assert.Equal(["proxy", "direct"], config["outbounds"]!.Select(x => (string)x["tag"]!));
        var inbound = (JObject)Assert.Single(config["inbounds"]!);
        Assert.Equal("mixed", (string?)inbound["type"]);
        Assert.Equal("127.0.0.1", (string?)inbound["listen"]);
        Assert.Null(inbound["sniff"]);
        Assert.True((bool)inbound["set_system_proxy"]!);
    }

    /// <summary>
    /// extras: "json.path=value" checks on the proxy outbound.
    /// </summary>
    [Theory]
    [InlineData("ss://Y2hhY2hhMjAtaWV0Zi1wb2x5MTMwNTpzM2NyZXQ@203.0.113.10:8388#srv", "shadowsocks", "203.0.113.10", 8388, "password", "s3cret",
        "method=chacha20-ietf-poly1305")]
    [InlineData("vless://5f0c7b2e-1111-2222-3333-444455556666@vpn.example.org:443?pbk=PUBKEY&sni=www.example.com&sid=ab12&flow=xtls-rprx-vision#v", "vless", "vpn.example.org", 443, "uuid", "5f0c7b2e-1111-2222-3333-444455556666",
        "flow=xtls-rprx-vision", "tls.server_name=www.example.com", "tls.utls.fingerprint=random", "tls.reality.public_key=PUBKEY", "tls.reality.short_id=ab12")]
    [InlineData("hysteria://user@203.0.113.20:36712?auth=tok3n&insecure=1", "hysteria", "203.0.113.20", 36712, "auth_str", "tok3n",
        "tls.insecure=True")]
    [InlineData("trojan://p%40ss@203.0.113.30:443?security=tls&sni=t.example.com&fp=chrome#t", "trojan", "203.0.113.30", 443, "password", "p@ss",
        "tls.server_name=t.example.com", "tls.utls.fingerprint=chrome")]
    public void BuildFromUrl_gives_the_kernel_a_config_for_the_link(string link, string type, string server, int port, string credential, string value, params string[] extras)
    {
        var config = JObject.Parse(SingBoxConfigBuilder.BuildFromUrl(link, Domains, Ips));

        var proxy = Outbound(config, "proxy");
        Assert.Equal(type, (string?)proxy["type"]);
        Assert.Equal(server, (string?)proxy["server"]);
        Assert.Equal(port, (int?)proxy["server_port"]);
        Assert.Equal(value, (string?)proxy[credential]);
        foreach (var extra in extras)
        {
            var (path, expected) = (extra[..extra.IndexOf('=')], extra[(extra.IndexOf('=') + 1)..]);
            Assert.Equal(expected, proxy.SelectToken(path)?.ToString());
        }
        AssertKernelShape(config);
    }

    [Fact]
    public void Trojan_reality_and_ws_links_keep_their_parts()
    {
        var reality = Outbound(JObject.Parse(SingBoxConfigBuilder.BuildFromUrl(
            "trojan://pw@203.0.113.30:443?security=reality&sni=r.example.com&fp=chrome&pbk=PK&sid=01", null!, null!)), "proxy");
        Assert.Equal("PK", (string?)reality["tls"]!["reality"]!["public_key"]);
        Assert.Equal("r.example.com", (string?)reality["tls"]!["server_name"]);

        var ws = Outbound(JObject.Parse(SingBoxConfigBuilder.BuildFromUrl(
            "trojan://pw@203.0.113.30:443?type=ws&path=%2Fws&host=cdn.example.com", [], [])), "proxy");
        Assert.Equal("/ws", (string?)ws["transport"]!["path"]);
        Assert.Equal("cdn.example.com", (string?)ws["transport"]!["headers"]!["Host"]);
        Assert.Null(ws["tls"]!["reality"]);
    }

    [Theory]
    [InlineData("")]
    [InlineData("socks://203.0.113.1:1080")]
    [InlineData("ss://not-a-link")]
    public void BuildFromUrl_gives_null_for_an_empty_unknown_or_bad_link(string link)
    {
        Assert.Null(SingBoxConfigBuilder.BuildFromUrl(link, [], []));
    }
}
