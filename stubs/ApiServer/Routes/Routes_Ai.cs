// Stand-in for the program's web API server (see Program.cs).
using System.Text.RegularExpressions;

namespace ApiServer.Routes;

/// <summary>
/// AiMessage/*: the AI chat. The assistant is a plain stand-in, not a model: its reply repeats the
/// message and counts its words and characters (and the attached file's bytes). Adding a message
/// needs an active subscription with AI, as GetStatus reports it.
/// </summary>
internal static class Routes_Ai
{
    public record Body_File(string? FileContent, string? FileName);
    public record Body_Message(int? TopicId, string? Message, Body_File? Attachment);
    public record Body_Int(int Data_Int);

    private const int Page = 20;

    public static void Map(WebApplication app, ApiServerState state)
    {
        var g = app.MapGroup("/v5/AiMessage").RequireClient(state);

        g.MapGet("/GetLast", (HttpContext ctx) =>
        {
            int? topic = ctx.QueryInt("topicId"), maxId = ctx.QueryInt("maxId");
            return Env.Ok(state.Locked(() =>
            {
                var q = Messages(state, ctx.Client(), topic);
                return maxId != null ? q.Where(p => p.ID > maxId).ToList() : q.TakeLast(Page).ToList();
            }));
        });

        g.MapGet("/GetPrevious", (HttpContext ctx) =>
        {
            int? topic = ctx.QueryInt("topicId"), minId = ctx.QueryInt("minId");
            return Env.Ok(state.Locked(() => Messages(state, ctx.Client(), topic).Where(p => minId == null || p.ID < minId).TakeLast(Page).ToList()));
        });

        // Answers the id of the client's message
        g.MapPost("/AddMessage_WithFile", (HttpContext ctx, Body_Message b) =>
            Add(state, ctx.Client(), b).Mine is { } mine ? Env.Ok(mine.ID) : Env.Err());

        // The text-only form of the client posts here and takes an id, not a stream
        g.MapPost("/StreamMessage", (HttpContext ctx, Body_Message b) =>
            Add(state, ctx.Client(), b with { Attachment = null }).Mine is { } mine ? Env.Ok(mine.ID) : Env.Err());

        g.MapGet("/GetFile", (HttpContext ctx) =>
        {
            var id = ctx.QueryInt("FileID");
            var f = state.Locked(() => state.AiFiles.FirstOrDefault(p => p.ID == id && p.ClientID == ctx.Client().ID));
            return f == null ? Env.Err() : Env.Ok(new { f.FileDataBase, f.FileName });
        });

        g.MapPost("/DeleteMessage", (HttpContext ctx, Body_Int b) =>
            Delete(state, ctx.Client(), p => p.ID == b.Data_Int) > 0 ? Env.Ok(b.Data_Int) : Env.Err());

        // Topic 0 clears the whole chat; answers how many messages went
        g.MapPost("/DeleteMessagesByTopicID", (HttpContext ctx, Body_Int b) =>
            Env.Ok(Delete(state, ctx.Client(), p => b.Data_Int == 0 || p.TopicID == b.Data_Int)));

        g.MapGet("/GetListDelMessagesByDateTime", (HttpContext ctx) =>
        {
            DateTime? since = DateTime.TryParse(ctx.Query("LastDateTime"), null, System.Globalization.DateTimeStyles.AdjustToUniversal, out var d) ? d : null;
            return Env.Ok(state.Locked(() => state.AiDeleted
                .Where(p => p.ClientID == ctx.Client().ID && (since == null || p.Date_Del > since)).Select(p => p.ID).ToList()));
        });

        g.MapGet("/GetListAiModel", () => Env.Ok(state.Data.AiModels));

        // 0: none chosen yet
        g.MapGet("/GetCurrentAiModel", (HttpContext ctx) => Env.Ok(state.Locked(() => ctx.Client().AiModelID)));

        g.MapPost("/Edit_AiModel", (HttpContext ctx, Body_Int b) =>
        {
            if (!state.Data.AiModels.Any(p => p.AiModelID == b.Data_Int)) return Env.Err();
            state.Locked(() => ctx.Client().AiModelID = b.Data_Int);
            return Env.Ok(b.Data_Int);
        });

        // v6: the reply as server-sent events, "data: <piece>" each, a bare "data:" for a line break
        app.MapGroup("/v6/AiMessage").RequireClient(state).MapPost("/StreamMessage", async (HttpContext ctx, Body_Message b) =>
        {
            if (string.IsNullOrWhiteSpace(b.Message)) return Results.BadRequest();
            var (mine, reply) = Add(state, ctx.Client(), b with { Attachment = null });
            if (mine == null) return Results.StatusCode(403);

            ctx.Response.ContentType = "text/event-stream";
            var lines = reply!.Message.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                if (i > 0) await ctx.Response.WriteAsync("data:\n\n");
                foreach (Match piece in Regex.Matches(lines[i], @"\s*\S+"))
                {
                    await ctx.Response.WriteAsync($"data: {piece.Value}\n\n");
                    await ctx.Response.Body.FlushAsync();
                }
            }
            await ctx.Response.WriteAsync("event: done\n\n");
            return Results.Empty;
        });
    }

    private static IEnumerable<AiMessageRecord> Messages(ApiServerState state, ClientRecord c, int? topic) =>
        state.AiMessages.Where(p => p.ClientID == c.ID && (topic == null || p.TopicID == topic)).OrderBy(p => p.ID);

    /// <summary>Stores the client's message (and its file) and the assistant's reply; null without an AI subscription</summary>
    private static (AiMessageRecord? Mine, AiMessageRecord? Reply) Add(ApiServerState state, ClientRecord c, Body_Message b)
    {
        if (string.IsNullOrWhiteSpace(b.Message) && b.Attachment == null) return (null, null);
        return state.Locked<(AiMessageRecord?, AiMessageRecord?)>(() =>
        {
            var now = DateTime.UtcNow;
            if (!state.Subscriptions.Any(p => p.ClientID == c.ID && p.IsActive(now) && p.Flag_Ai)) return (null, null);

            byte[]? bytes = null;
            if (b.Attachment != null && !string.IsNullOrEmpty(b.Attachment.FileContent))
            {
                bytes = new byte[b.Attachment.FileContent.Length];
                if (!Convert.TryFromBase64String(b.Attachment.FileContent, bytes, out var n)) return (null, null);
                bytes = bytes[..n];
            }
            var topic = b.TopicId is > 0 ? b.TopicId : state.NewId();
            AiFileRecord? file = bytes == null ? null
                : new AiFileRecord(state.NewId(), c.ID, b.Attachment!.FileName ?? "file", b.Attachment.FileContent!);
            if (file != null) state.AiFiles.Add(file);

            var text = b.Message ?? "";
            var mine = new AiMessageRecord
            {
                ID = state.NewId(), ClientID = c.ID, Date_Send = now, TopicID = topic, Message = text,
                FileName = file?.FileName, FileId = file?.ID
            };
            var words = Regex.Matches(text, @"\S+").Count;
            var answer = $"Вы написали: {text.Trim()}\nСлов: {words}, символов: {text.Length}."
                + (file == null ? "" : $"\nФайл «{file.FileName}»: {bytes!.Length} байт.");
            var reply = new AiMessageRecord
            {
                ID = state.NewId(), ClientID = c.ID, Date_Send = now, TopicID = topic, Message = answer, Flag_Assistant = true
            };
            state.AiMessages.Add(mine);
            state.AiMessages.Add(reply);
            return (mine, reply);
        });
    }

    private static int Delete(ApiServerState state, ClientRecord c, Func<AiMessageRecord, bool> which) => state.Locked(() =>
    {
        var now = DateTime.UtcNow;
        var gone = state.AiMessages.Where(p => p.ClientID == c.ID && which(p)).ToList();
        foreach (var m in gone)
        {
            state.AiMessages.Remove(m);
            state.AiDeleted.Add(new AiDeletedRecord(m.ID, c.ID, now));
        }
        if (gone.Count > 0) c.DateLast_DelMessage = now;
        return gone.Count;
    });
}
