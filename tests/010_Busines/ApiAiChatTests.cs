using EVRINO.Belsatix.Busines;
using EVRINO.Belsatix.Busines.Api.v5.Models.Talks_AI;

namespace EVRINO.Belsatix.Tests.Busines;

/// <summary>The AI chat through 010's Talks_AI against the stand-in's echo assistant</summary>
[Collection("AppConfig.ConnectionString")]
public class ApiAiChatTests
{
    private static ApiTestSetup SignedInWithAi()
    {
        var api = new ApiTestSetup();
        api.State.AddSubscription(api.SignIn(), flagVpn: false, flagAi: true, days: 30);
        return api;
    }

    [Fact]
    public void A_message_with_a_file_gets_a_reply_which_GetLast_brings_and_stores()
    {
        using var api = SignedInWithAi();
        var ai = new Talks_AI();
        var content = Convert.ToBase64String("12345"u8.ToArray());

        var id = ai.AddMessage_WithFile("Посчитай файл", new Model_Talks_AI_Attachment_v5 { FileName = "a.txt", FileContent = content }, content);
        var last = ai.GetLast()!;

        Assert.NotNull(id);
        Assert.Equal([id!.Value, id.Value + 1], last.Select(p => p.ID));
        Assert.False(last[0].Flag_Assistant);
        Assert.True(last[1].Flag_Assistant);
        Assert.Equal(last[1].ID, ai.GetMaxID_FromDB());
        var file = ai.GetFile(api.State.AiMessages.Single(p => p.ID == id).FileId)!;
        Assert.Equal(("a.txt", content), (file.FileName, file.FileDataBase));
    }

    [Fact]
    public void Previous_pages_back_and_deletions_are_reported_since_a_date()
    {
        using var api = SignedInWithAi();
        var ai = new Talks_AI();
        var empty = new Model_Talks_AI_Attachment_v5();
        var first = ai.AddMessage_WithFile("Первое", empty, null!)!.Value;
        var second = ai.AddMessage_WithFile("Второе", empty, null!)!.Value;
        var before = DateTime.UtcNow;

        Assert.Equal([first, first + 1], ai.GetPrevous(second)!.Select(p => p.ID));
        Assert.Equal(first, ai.DeleteMessage(first));
        Assert.Equal(0, ai.DeleteMessage(first));
        Assert.Equal([first], ai.GetListDelMessagesByDateTime(before));

        Assert.Equal(3, ai.DeleteMessagesByTopicID(0));
        Assert.Empty(ai.GetPrevous(null)!);
        Assert.Empty(ai.GetListDelMessagesByDateTime(DateTime.UtcNow)!);
    }

    [Fact]
    public void Model_list_and_the_chosen_model()
    {
        using var api = SignedInWithAi();
        var ai = new Talks_AI();

        var models = ai.GetListAiModel()!;
        Assert.Equal(0, ai.GetCurrentAiModel());
        Assert.Equal(models[1].AiModelID, ai.Edit_AiModel(models[1].AiModelID));

        Assert.Equal(models[1].AiModelID, ai.GetCurrentAiModel());
    }

    [Fact]
    public async Task Streamed_reply_joins_into_the_reply_with_its_line_breaks()
    {
        using var api = SignedInWithAi();

        var text = "";
        await foreach (var piece in new Talks_AI().SendMessageStreamAsync("Привет, мир", 7))
            text += piece;

        var reply = api.State.AiMessages.Single(p => p.Flag_Assistant);
        Assert.Equal(reply.Message, text);
        Assert.Contains("\nСлов: 2", text);
        Assert.Equal(7, reply.TopicID);
    }
}
