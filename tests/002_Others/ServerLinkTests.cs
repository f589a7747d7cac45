using EVRINO.Belsatix.Others.Sing_Box.Helpers;
using EVRINO.Belsatix.Others.Sing_Box.Servers;
using EVRINO.Belsatix.Others.Xray.ConfigBuilder;
using Newtonsoft.Json.Linq;

namespace EVRINO.Belsatix.Tests.Others;

public class ServerLinkTests
{
    [Theory]
    // SIP002, base64url user info without padding, with a plugin
    [InlineData("ss://Y2hhY2hhMjAtaWV0Zi1wb2x5MTMwNTpzM2NyZXQ@203.0.113.10:8388/?plugin=obfs-local%3Bobfs%3Dhttp#srv",
        "chacha20-ietf-poly1305", "s3cret", "203.0.113.10", 8388, "obfs-local", "obfs=http")]
    // SIP002, plain percent-encoded user info (2022 ciphers)
    [InlineData("ss://2022-blake3-aes-128-gcm:a2V5%3D%3D@ss.example.org:443", "2022-blake3-aes-128-gcm", "a2V5==", "ss.example.org", 443, null, null)]
    // the older form: everything base64, password with an @
    [InlineData("ss://YWVzLTI1Ni1nY206cGFAc3NAMTk4LjUxLjEwMC43Ojg0NDM=#old", "aes-256-gcm", "pa@ss", "198.51.100.7", 8443, null, null)]
    public void Shadowsocks_link_forms_give_their_fields(string link, string method, string password, string server, int port, string? plugin, string? opts)
    {
        var ss = ShadowsocksServer.GetServer(link)!;

        Assert.Equal((method, password, server, port, plugin, opts), (ss.Method, ss.Password, ss.Server, ss.Server_port, ss.Plugin, ss.Plugin_opts));
    }

    [Theory]
    [InlineData("ss://Y2hhY2hhMjAtaWV0Zi1wb2x5MTMwNTpzM2NyZXQ@203.0.113.10")]   // no port
    [InlineData("ss://bm9jb2xvbg@203.0.113.10:8388")]                            // "nocolon": no password
    [InlineData("ss://%%%")]
    [InlineData("vless://id@203.0.113.10:443")]
    public void Shadowsocks_rejects_a_bad_link(string link)
    {
        Assert.Null(ShadowsocksServer.GetServer(link));
    }

    [Fact]
    public void Vless_trojan_and_hysteria_links_give_their_fields_and_defaults()
    {
        var vless = VlessServer.Parse("vless://uuid-1@vpn.example.org?sni=s.example.com");
        Assert.Equal(("uuid-1", "vpn.example.org", -1, "reality", "tcp", "random", "s.example.com", null, null),
            (vless.Uuid, vless.Server, vless.Server_port, vless.Security, vless.Type, vless.Fingerprint, vless.Server_name, vless.Public_key, vless.Short_id));

        var trojan = TrojanServer.Parse("trojan://p%40ss@203.0.113.30:443?type=ws&path=%2Fa+b&host=h.example.com&fp=chrome");
        Assert.Equal(("p%40ss", "203.0.113.30", 443, "tls", "ws", "/a b", "h.example.com", "chrome", null),
            (trojan.Password, trojan.Server, trojan.ServerPort, trojan.Security, trojan.Type, trojan.Path, trojan.Host, trojan.Fingerprint, trojan.ServerName));

        var hy = HystriaServer.Parse("hysteria://user@203.0.113.20:36712?auth=tok&fastopen=1&insecure=0");
        Assert.Equal(("user", "203.0.113.20", 36712, "tok", true, false), (hy.Uuid, hy.Server, hy.Server_port, hy.Auth, hy.Fastopen, hy.Insecure));
    }

    [Fact]
    public void Vless_trojan_and_hysteria_parsers_reject_another_scheme()
    {
        Assert.Throws<ArgumentException>(() => VlessServer.Parse("trojan://x@h:1"));
        Assert.Throws<ArgumentException>(() => TrojanServer.Parse("vless://x@h:1"));
        Assert.Throws<ArgumentException>(() => HystriaServer.Parse("VLESS://x@h:1"));
    }

    [Fact]
    public void Xray_trojan_reality_config_has_local_inbounds_the_server_and_direct_rules()
    {
        var config = JObject.Parse(XrayTrojanConfigBuilder.Build(
            "trojan://p%40ss@203.0.113.30:443?security=reality&sni=r.example.com&pbk=PK&fp=chrome",
            directDomains: [" .example.org ", "EXAMPLE.org", ""], directIpCidrs: ["192.0.2.0/24"]));

        Assert.Equal([10808, 10809], config["inbounds"]!.Select(x => (int)x["port"]!));
        Assert.All(config["inbounds"]!, x => Assert.Equal("127.0.0.1", (string?)x["listen"]));
        var server = config["outbounds"]![0]!["settings"]!["servers"]![0]!;
        Assert.Equal(("203.0.113.30", 443, "p@ss"), ((string?)server["address"], (int)server["port"]!, (string?)server["password"]));
        var reality = config["outbounds"]![0]!["streamSettings"]!["realitySettings"]!;
        Assert.Equal(("PK", "", "/"), ((string?)reality["publicKey"], (string?)reality["shortId"], (string?)reality["spiderX"]));
        var rules = config["routing"]!["rules"]!;
        Assert.Equal(["domain:example.org"], rules[0]!["domain"]!.Select(x => (string)x!));
        Assert.Equal(["192.0.2.0/24"], rules[1]!["ip"]!.Select(x => (string)x!));
        Assert.All(rules, r => Assert.Equal("direct", (string?)r["outboundTag"]));
    }

    [Theory]
    [InlineData("trojan://pw@203.0.113.30:443?security=tls&sni=a&pbk=b&fp=c")]          // not reality
    [InlineData("trojan://pw@203.0.113.30:443?security=reality&type=ws&sni=a&pbk=b&fp=c")] // not tcp
    [InlineData("trojan://pw@203.0.113.30?security=reality&sni=a&pbk=b&fp=c")]           // no port
    [InlineData("trojan://pw@203.0.113.30:443?security=reality&sni=a&fp=c")]             // no public key
    public void Xray_builder_refuses_what_it_does_not_handle(string link)
    {
        Assert.ThrowsAny<Exception>(() => XrayTrojanConfigBuilder.Build(link));
    }
}
