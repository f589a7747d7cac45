using ApiServer;
using EVRINO.Belsatix.Busines;
using EVRINO.Belsatix.Busines.Common;
using EVRINO.Belsatix.Common;
using EVRINO.Belsatix.Tests.Database;

namespace EVRINO.Belsatix.Tests.Busines;

/// <summary>
/// The web API stand-in on a free 127.0.0.1 port and the program's settings pointed at it as 001
/// sets them (API address, temporary e-mail address, the API address list, the VPN key), with
/// temp databases; all put back when disposed.
/// </summary>
public sealed class ApiTestSetup : IDisposable
{
    public ApiServerHost Host { get; }
    public ApiServerState State => Host.State;
    private readonly TempDatabases _db = new();
    private readonly (string?, string?, string?, string, string) _old =
        (AppConfig.FB_ApiListUrl, AppProps.ApiUrl, AppProps.ApiTempMailUrl, AppConfig.VpnAes_Key, AppConfig.VpnAes_IV);

    public ApiTestSetup()
    {
        Host = ApiServerProgram.Start(s => s.Port = 0);
        AppConfig.FB_ApiListUrl = Host.ApiListUrl;
        AppConfig.VpnAes_Key = Host.Settings.VpnAes_Key;
        AppConfig.VpnAes_IV = Host.Settings.VpnAes_IV;
        AppProps.List_ApiUrls = [];
        AppProps.ApiUrl = Host.ApiUrl;
        AppProps.ApiTempMailUrl = Host.TempMailUrl;
    }

    /// <summary>Signs in by e-mail as the login page does: the code, the login, AppProps</summary>
    public int SignIn(string email = "user@mail.test")
    {
        var clients = new Clients();
        Assert.NotNull(clients.Email_GetCode(email));
        var (id, guid) = clients.Email_Login(email, State.LastCode(email)!);
        AppProps.ClientID = id;
        AppProps.ClientGuid = guid;
        return id!.Value;
    }

    public void Dispose()
    {
        (AppConfig.FB_ApiListUrl, AppProps.ApiUrl, AppProps.ApiTempMailUrl, AppConfig.VpnAes_Key, AppConfig.VpnAes_IV) = _old;
        AppProps.List_ApiUrls = [];
        AppProps.Flag_Initial = true;
        AppProps.ClientID = null;
        AppProps.ClientGuid = null;
        AppProps.Flag_Initial = false;
        Host.Dispose();
        _db.Dispose();
    }
}
