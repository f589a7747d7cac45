using System.Text;
using EVRINO.Belsatix.App.Main.Pages;
using EVRINO.Belsatix.Busines;
using EVRINO.Belsatix.Common;
using Microsoft.Extensions.Logging;

namespace EVRINO.Belsatix.App.Main.Helpers;

/// <summary>
/// Streams the AI reply of one message through Talks_AI.SendMessageStreamAsync and reports it to
/// the chat page. Every event is raised on the page's UI thread.
/// </summary>
public class H_AiStreamingManager
{
    private static readonly Microsoft.Extensions.Logging.ILogger _log = AppLog.CreateLogger(typeof(H_AiStreamingManager));

    private readonly Page_AiChat _page;
    private readonly Talks_AI _bl_Talks_AI;

    /// <summary>Стриминг начат</summary>
    public event EventHandler? OnStreamStarted;

    /// <summary>Получен очередной кусок ответа</summary>
    public event EventHandler<string>? OnStreamValueChanged;

    /// <summary>Стриминг завершен, передается весь ответ</summary>
    public event EventHandler<string>? OnStreamCompleted;

    /// <summary>Ошибка стриминга</summary>
    public event EventHandler<Exception>? OnStreamError;

    public H_AiStreamingManager(Page_AiChat Page, Talks_AI Bl_Talks_AI)
    {
        _page = Page;
        _bl_Talks_AI = Bl_Talks_AI;
    }

    /// <summary>
    /// Отправка сообщения и получение ответа по кускам. On a failure OnStreamError is raised and
    /// the exception is passed on to the caller.
    /// </summary>
    public async Task StartStreamingAsync(string Message, int? TopicID)
    {
        StringBuilder fullResponse = new StringBuilder();

        try
        {
            _page.Dispatcher.Invoke(() => OnStreamStarted?.Invoke(this, EventArgs.Empty));

            await foreach (string chunk in _bl_Talks_AI.SendMessageStreamAsync(Message, TopicID))
            {
                fullResponse.Append(chunk);
                _page.Dispatcher.Invoke(() => OnStreamValueChanged?.Invoke(this, chunk));
            }

            _page.Dispatcher.Invoke(() => OnStreamCompleted?.Invoke(this, fullResponse.ToString()));
        }
        catch (Exception ex)
        {
            _log.LogError(ex, "Ошибка стриминга ответа AI");
            _page.Dispatcher.Invoke(() => OnStreamError?.Invoke(this, ex));
            throw;
        }
    }
}
