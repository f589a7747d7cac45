// Stand-in for the program's web API server (see Program.cs).
namespace ApiServer.Routes;

/// <summary>ClientNotifications/*, Faq/*, SubscribeClients/* and the support chat Chats/*</summary>
internal static class Routes_Info
{
    public record Body_Int(int Data_Int);
    public record Body_Str(string? Data_Str);
    public record Body_Attach(string? Message, List<ChatAttachmentRecord>? List_Attachments);

    public static void Map(WebApplication app, ApiServerState state)
    {
        var n = app.MapGroup("/v5/ClientNotifications").RequireClient(state);

        n.MapGet("/GetList", (HttpContext ctx) =>
            Env.Ok(state.Locked(() => state.Notifications.Where(p => p.ClientID == ctx.Client().ID).OrderByDescending(p => p.Date_Act).ToList())));

        // Answers the id it marked; an id of another client or none is refused
        n.MapPost("/MarkAs_Read", (HttpContext ctx, Body_Int b) => state.Locked(() =>
        {
            var c = ctx.Client();
            var item = state.Notifications.FirstOrDefault(p => p.ClientID == c.ID && p.ID == b.Data_Int);
            if (item == null) return Env.Err();
            if (!item.Flag_Read) { item.Flag_Read = true; c.DateLast_Notifications = DateTime.UtcNow; }
            return Env.Ok(item.ID);
        }));

        app.MapGroup("/v5/Faq").RequireClient(state).MapGet("/GetList_Window", () => Env.Ok(state.Data.Faq));

        // Billing: none unless the stand-in's AddSubscription gave the client one
        app.MapGroup("/v5/SubscribeClients").RequireClient(state).MapGet("/GetList", (HttpContext ctx) =>
            Env.Ok(state.Locked(() => state.Subscriptions.Where(p => p.ClientID == ctx.Client().ID).ToList())));

        var t = app.MapGroup("/v5/Chats").RequireClient(state);

        t.MapGet("/GetList", (HttpContext ctx) => Env.Ok(state.Locked(() => state.Chats
            .Where(p => p.ClientID == ctx.Client().ID).OrderBy(p => p.ID)
            .Select(p => new
            {
                p.ID, p.Date_Msg, p.UserID, p.User, p.Date_Read, p.Message,
                List_Attachments = p.Attachments.Select(a => new { a.ID, a.FileName, a.Flag_IsImage }).ToList()
            }).ToList())));

        t.MapPost("/AddMessage", (HttpContext ctx, Body_Str b) => string.IsNullOrWhiteSpace(b.Data_Str)
            ? Env.Err()
            : Env.Ok(state.AddChat(ctx.Client().ID, b.Data_Str, [], null, UserName(ctx.Client())).ID));

        t.MapPost("/AddMessage_WithAttach", (HttpContext ctx, Body_Attach b) =>
        {
            var files = b.List_Attachments ?? [];
            if (string.IsNullOrWhiteSpace(b.Message) && files.Count == 0) return Env.Err();
            if (files.Any(p => string.IsNullOrEmpty(p.FileData) || !IsBase64(p.FileData))) return Env.Err();
            return Env.Ok(state.AddChat(ctx.Client().ID, b.Message, files, null, UserName(ctx.Client())).ID);
        });

        t.MapGet("/GetAttachment", (HttpContext ctx) =>
        {
            var id = ctx.QueryInt("Chat_AttachmentID");
            var a = state.Locked(() => state.Chats.Where(p => p.ClientID == ctx.Client().ID)
                .SelectMany(p => p.Attachments).FirstOrDefault(p => p.ID == id));
            return a == null ? Env.Err() : Env.Ok(a);
        });
    }

    private static string UserName(ClientRecord c) => c.Account_Email ?? c.Account_Phone ?? $"Клиент {c.ID}";

    private static bool IsBase64(string s) => Convert.TryFromBase64String(s, new byte[s.Length], out _);
}
