using EVRINO.Belsatix.Busines;
using EVRINO.Belsatix.Busines.Common;

namespace EVRINO.Belsatix.Tests.Busines;

/// <summary>The encrypted VPN server list and links, and the connection log, through 010</summary>
[Collection("AppConfig.ConnectionString")]
public class ApiVpnTests
{
    [Fact]
    public void Server_list_and_each_kind_of_link_are_decrypted_with_the_configured_key()
    {
        using var api = new ApiTestSetup();
        api.State.AddSubscription(api.SignIn(), flagVpn: true, flagAi: false, days: 30);
        var vpn = new VpnServers();

        var list = vpn.GetList()!;

        var windows = api.State.Data.VpnServers.Where(p => p.Flag_Windows).OrderBy(p => p.OrderNum).ToList();
        Assert.Equal(windows.Select(p => (p.ID, p.Name_Ru, p.VpnServer_TypeID)), list.Select(p => (p.ID, p.Name_Ru, p.VpnServer_TypeID)));
        string Link(int type) => windows.Single(p => p.VpnServer_TypeID == type).Link!;
        int Id(int type) => list.Single(p => p.VpnServer_TypeID == type).ID;
        Assert.Equal(Link(2), vpn.GetConfig_SS(Id(2)));
        Assert.Equal(Link(3), vpn.GetConfig_Vless(Id(3)));
        Assert.Equal(Link(4), vpn.GetConfig_Trojan(Id(4)));
        Assert.StartsWith("ss://", Link(2));
        Assert.Null(vpn.GetConfig_Vless(Id(2)));
    }

    [Fact]
    public void Server_list_comes_from_the_saved_copy_when_the_API_does_not_answer()
    {
        using var api = new ApiTestSetup();
        api.SignIn();
        var vpn = new VpnServers();
        var list = vpn.GetList()!;
        // A session the API no longer knows: the list request fails.
        AppProps.ClientGuid = Guid.NewGuid().ToString();

        Assert.Equal(list.Select(p => p.ID), vpn.GetList()?.Select(p => p.ID));
    }

    [Fact]
    public void Connection_log_reaches_the_server()
    {
        using var api = new ApiTestSetup();
        var id = api.SignIn();
        var log = new VPNServer_Log();

        Assert.True(log.Logs_Start("1"));
        Assert.True(log.Logs_Ok("1"));
        Assert.True(log.Logs_Error(1, "timeout"));
        Assert.True(log.Logs_Stop("1"));

        Assert.Equal([("Logs_Start", "1", null), ("Logs_Ok", "1", null), ("Logs_Error", "1", "timeout"), ("Logs_Stop", "1", null)],
            api.State.VpnLogs.Where(p => p.ClientID == id).Select(p => (p.Kind, p.VpnServerID, p.Name)));
    }
}
