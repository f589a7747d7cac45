// Stand-in for the program's web API server (see Program.cs).
namespace ApiServer.Routes;

/// <summary>
/// The update route, the health page, the API address list and the temporary e-mail service (its
/// own base address /v1 and its own Basic credentials from the settings).
/// </summary>
internal static class Routes_Other
{
    public static void Map(WebApplication app, ApiServerState state)
    {
        var s = state.Settings;

        app.MapGroup("/v5/ZDevelopers").RequireClient(state).MapGet("/LastVersion_Get", (HttpContext ctx) =>
        {
            var code = ctx.QueryInt("VersionCode");
            return Env.Ok(new
            {
                versionCode = s.LastVersionCode, version = s.LastVersion, requireUpdate = code != null && code < s.MinVersionCode,
                description = s.LastVersion_Description, description_En = s.LastVersion_Description_En
            });
        });

        app.MapGet("/state.html", () => Results.Content(s.Flag_Offline ? "**offline**" : "online", "text/html"));

        // The list Firebases reads (PascalCase, as written by hand)
        app.MapGet("/ApiList", () => Results.Json(state.ApiList, new System.Text.Json.JsonSerializerOptions()));

        var mail = app.MapGroup("/v1/Temp_Mail");
        mail.AddEndpointFilter(async (ctx, next) =>
            ApiServerState.DecodeBasic(ctx.HttpContext.Request.Headers.Authorization) is var (user, password)
                && user == s.TempMail_User && password == s.TempMail_Password && s.TempMail_User != ""
                ? await next(ctx) : Results.Unauthorized());

        mail.MapGet("/GetNewEmail_ByClientID/{clientId:int}", (int clientId) =>
            Env.Ok($"c{clientId}-{Guid.NewGuid().ToString("N")[..8]}@{s.TempMail_Domain}"));

        mail.MapGet("/GetMessages_ByTempEmail/{email}", (string email) => Env.Ok(Mails(state, email, false)));
        mail.MapGet("/GetMessages_ByTempEmail/{email}/{onlyNew:int}", (string email, int onlyNew) => Env.Ok(Mails(state, email, onlyNew == 1)));

        mail.MapGet("/DeleteMessage/{id:int}", (int id) => Env.Ok(state.Locked(() => state.TempMails.RemoveAll(p => p.ID == id) > 0)));
    }

    /// <summary>The mails of the address; "new only" skips those handed out before</summary>
    private static List<TempMailRecord> Mails(ApiServerState state, string email, bool onlyNew) => state.Locked(() =>
    {
        var list = state.TempMails.Where(p => string.Equals(p.Email, email, StringComparison.OrdinalIgnoreCase) && !(onlyNew && p.Flag_Fetched)).ToList();
        list.ForEach(p => p.Flag_Fetched = true);
        return list;
    });
}
