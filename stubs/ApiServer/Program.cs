// Stand-in for the program's web API server, which can't be had. It answers only the routes the
// program's client (010 EVRINO.Belsatix.Busines) calls, with the same envelope, names, query form
// and Basic sign-in, and does the work in memory: sign-in codes (written to the log instead of being
// mailed), clients, devices, notifications, FAQ, support chat, AI chat (a plain echo, not a model),
// the VPN server list and links (AES-encrypted), VPN logs, billing (unpaid unless a test adds a
// subscription), temporary e-mail, the update check and the API address list.
// Tests host it in-process with ApiServerProgram.Start; as a program:
//     dotnet run --project stubs/ApiServer -- --ApiServer:Port=5080
using ApiServer.Routes;

namespace ApiServer;

public static class ApiServerProgram
{
    public static void Main(string[] args)
    {
        using var host = Start(args: args);
        host.App.WaitForShutdown();
    }

    /// <summary>
    /// Builds and starts the stand-in on 127.0.0.1 (port 0 in the settings: a free one). The
    /// settings come from ApiServer.settings.json beside it, the environment and args, then
    /// <paramref name="configure"/>.
    /// </summary>
    public static ApiServerHost Start(Action<ApiServerSettings>? configure = null, string[]? args = null)
    {
        args ??= [];
        var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
        builder.Configuration.AddJsonFile("ApiServer.settings.json", optional: true).AddEnvironmentVariables().AddCommandLine(args);
        builder.Logging.AddFilter("Microsoft", LogLevel.Warning);

        var settings = new ApiServerSettings();
        builder.Configuration.GetSection("ApiServer").Bind(settings);
        configure?.Invoke(settings);
        builder.WebHost.UseUrls($"http://{settings.Host}:{settings.Port}");

        var app = builder.Build();
        var data = ApiServerData.Load(Path.Combine(AppContext.BaseDirectory, settings.DataFile));
        var state = new ApiServerState(settings, data, app.Logger);
        foreach (var server in data.VpnServers.Where(p => p.Date_Update == default)) server.Date_Update = state.Date_ServersUpdate;

        Routes_Clients.Map(app, state);
        Routes_Devices.Map(app, state);
        Routes_Info.Map(app, state);
        Routes_Ai.Map(app, state);
        Routes_Vpn.Map(app, state);
        Routes_Other.Map(app, state);

        app.Start();
        var host = new ApiServerHost(app, state);
        state.ApiList.List_Anon.Add(new ApiUrlItem(host.ApiUrl, settings.ApiRegex));
        state.ApiList.List_Auth.Add(new ApiUrlItem(host.ApiUrl, settings.ApiRegex));
        app.Logger.LogInformation("API: {Api}  временная почта: {Mail}  список адресов: {List}", host.ApiUrl, host.TempMailUrl, host.ApiListUrl);
        return host;
    }
}

/// <summary>A started stand-in: its addresses and its in-memory state</summary>
public sealed class ApiServerHost : IDisposable
{
    public WebApplication App { get; }
    public ApiServerState State { get; }
    public ApiServerSettings Settings => State.Settings;

    /// <summary>http://127.0.0.1:port</summary>
    public string BaseUrl { get; }
    /// <summary>What the client's AppProps.ApiUrl holds: the base and "/v5", no trailing slash</summary>
    public string ApiUrl => BaseUrl + "/v5";
    /// <summary>What the client's AppProps.ApiTempMailUrl holds</summary>
    public string TempMailUrl => BaseUrl + "/v1";
    /// <summary>What AppConfig.FB_ApiListUrl holds</summary>
    public string ApiListUrl => BaseUrl + "/ApiList";

    public ApiServerHost(WebApplication app, ApiServerState state)
    {
        App = app;
        State = state;
        BaseUrl = app.Urls.First().TrimEnd('/');
    }

    public void Dispose()
    {
        App.StopAsync().GetAwaiter().GetResult();
        ((IDisposable)App).Dispose();
    }
}
