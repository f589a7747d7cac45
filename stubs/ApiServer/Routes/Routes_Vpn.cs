// Stand-in for the program's web API server (see Program.cs).
using System.Text.Json;

namespace ApiServer.Routes;

/// <summary>
/// VpnServers/*: the server list and each server's link, AES-encrypted with the settings' key and
/// IV (data = base64 of the cipher bytes); the Logs_* routes record what they get. The links need
/// an active subscription with VPN.
/// </summary>
internal static class Routes_Vpn
{
    public record Body_LogError(int ID, string? Name);

    public static void Map(WebApplication app, ApiServerState state)
    {
        var g = app.MapGroup("/v5/VpnServers").RequireClient(state);

        g.MapGet("/GetServersList_Windows_Crypto", (HttpContext ctx) =>
        {
            IEnumerable<VpnServerRecord> list = state.Data.VpnServers.Where(p => p.Flag_Windows).OrderBy(p => p.OrderNum);
            if (bool.TryParse(ctx.Query("Flag_FastFirst"), out var fast) && fast) list = list.OrderByDescending(p => p.Flag_Fast).ThenBy(p => p.OrderNum);
            if (ctx.QueryInt("Count") is int count) list = list.Take(count);

            var json = JsonSerializer.SerializeToNode(list.ToList())!.AsArray();
            foreach (var item in json) item!.AsObject().Remove(nameof(VpnServerRecord.Link));
            return Env.Ok(state.Encrypt(json.ToJsonString()));
        });

        g.MapGet("/GetSSoString_Secure", (HttpContext ctx) => Link(state, ctx, 2));
        g.MapGet("/GetVlessString_Secure", (HttpContext ctx) => Link(state, ctx, 3));
        g.MapGet("/GetTrojanString_Secure", (HttpContext ctx) => Link(state, ctx, 4));

        foreach (var kind in new[] { "Logs_Start", "Logs_Ok", "Logs_Stop" })
        {
            g.MapGet("/" + kind, (HttpContext ctx) =>
            {
                var id = ctx.Query("VpnServerID");
                state.Locked(() => { state.VpnLogs.Add(new VpnLogRecord(ctx.Client().ID, kind, id, null, DateTime.UtcNow)); return 0; });
                return Env.Ok(state.Data.VpnServers.Any(p => p.ID.ToString() == id));
            });
        }

        g.MapPost("/Logs_Error", (HttpContext ctx, Body_LogError b) =>
        {
            state.Locked(() => { state.VpnLogs.Add(new VpnLogRecord(ctx.Client().ID, "Logs_Error", b.ID.ToString(), b.Name, DateTime.UtcNow)); return 0; });
            return Env.Ok(true);
        });
    }

    /// <summary>The link of an enabled server of the type asked for (2 ss, 3 vless, 4 trojan)</summary>
    private static IResult Link(ApiServerState state, HttpContext ctx, int typeId)
    {
        var id = ctx.QueryInt("VpnServerID");
        var server = state.Data.VpnServers.FirstOrDefault(p => p.ID == id && p.VpnServer_TypeID == typeId && p.Flag_Enabled);
        var now = DateTime.UtcNow;
        var paid = state.Locked(() => state.Subscriptions.Any(p => p.ClientID == ctx.Client().ID && p.IsActive(now) && p.Flag_Vpn));
        return server?.Link == null || !paid ? Env.Err() : Env.Ok(state.Encrypt(server.Link));
    }
}
