// Stand-in for the program's web API server (see Program.cs).
namespace ApiServer.Routes;

/// <summary>Clients/*: sign-in by a code sent to an e-mail or phone, by a provider's account, the profile</summary>
internal static class Routes_Clients
{
    public record Body_Code(string? Email, string? Phone, string? Code);
    public record Body_Token(string? Token, string? Email, string? Phone);

    public static void Map(WebApplication app, ApiServerState state)
    {
        // No sign-in yet: these go without Basic auth
        var open = app.MapGroup("/v5/Clients");

        open.MapPost("/Email_GetCode", (Body_Code b) =>
            string.IsNullOrWhiteSpace(b.Email) || !b.Email.Contains('@') ? Env.Err() : Env.Ok(state.IssueCode(b.Email.Trim()).Length));

        open.MapPost("/Phone_GetCode", (Body_Code b) =>
            b.Phone == null || b.Phone.Length < 11 || !b.Phone.All(char.IsDigit) ? Env.Err() : Env.Ok(state.IssueCode(b.Phone).Length));

        // The envelope's code carries the ClientID, data the ClientGuid
        open.MapPost("/Email_Login", (Body_Code b) => Login(b.Email == null ? null : state.LoginByCode(b.Email.Trim(), b.Code, true)));
        open.MapPost("/Phone_Login", (Body_Code b) => Login(b.Phone == null ? null : state.LoginByCode(b.Phone, b.Code, false)));

        foreach (var provider in new[] { "Apple", "Google", "Vk", "Yandex" })
        {
            open.MapPost($"/{provider}_Login", (Body_Token b) =>
                Login(string.IsNullOrWhiteSpace(b.Token) ? null : state.LoginByProvider(provider, b.Token, b.Email, b.Phone)));
        }

        app.MapGroup("/v5/Clients").RequireClient(state).MapGet("/GetClientData", (HttpContext ctx) =>
        {
            var c = ctx.Client();
            return Env.Ok(state.Locked(() => new
            {
                c.Account_Email, c.Account_Email_Confirmed, c.Account_Phone, c.Account_Phone_Confirmed,
                c.Account_Google, c.Account_Apple, c.Account_Yandex, c.Account_Vk, c.Date_Register, c.Date_LastEvent
            }));
        });
    }

    private static IResult Login(ClientRecord? client) => client == null ? Env.Err(-1) : Env.Ok(client.Guid, client.ID);
}
