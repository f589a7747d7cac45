// Stand-in for the program's web API server (see Program.cs).
using System.Text.Json;

namespace ApiServer.Routes;

/// <summary>
/// The envelope {"status":"OK","code":int,"data":T} the client unwraps, camelCase names as the
/// client sends them, the "?&amp;k=v" query and the Basic sign-in of the client.
/// </summary>
internal static class Env
{
    public static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

    /// <summary>200 = OK, as the client's result codes have it (the login routes put the ClientID here)</summary>
    public static IResult Ok(object? data, int code = 200) => Results.Json(new { status = "OK", code, data }, Json);

    /// <summary>A refusal, without "data": any status but "OK" makes the client take no data (a null one breaks a number result)</summary>
    public static IResult Err(int code = -200) => Results.Json(new { status = "ERR", code }, Json);

    /// <summary>The signed-in client of the request (set by <see cref="RequireClient"/>)</summary>
    public static ClientRecord Client(this HttpContext ctx) => (ClientRecord)ctx.Items[nameof(ClientRecord)]!;

    /// <summary>Every route of the group needs Basic "ClientID:ClientGuid" of a known client, else 401</summary>
    public static RouteGroupBuilder RequireClient(this RouteGroupBuilder group, ApiServerState state)
    {
        group.AddEndpointFilter(async (ctx, next) =>
        {
            var client = state.Authenticate(ctx.HttpContext.Request.Headers.Authorization);
            if (client == null) return Results.Unauthorized();
            ctx.HttpContext.Items[nameof(ClientRecord)] = client;
            return await next(ctx);
        });
        return group;
    }

    public static string? Query(this HttpContext ctx, string name)
    {
        var v = ctx.Request.Query[name].ToString();
        return string.IsNullOrEmpty(v) ? null : v;
    }

    public static int? QueryInt(this HttpContext ctx, string name) =>
        int.TryParse(ctx.Query(name), out var v) ? v : null;
}
