/*
 * AI chat message body holding a nullable topic ID and the message text.
 */
namespace EVRINO.Belsatix.Busines.Api.v5.Models.Talks_AI
{
    public class Model_Talks_AI_AddMessage_v5
    {
        public int? TopicId { get; set; }
        public string Message { get; set; }
    }
}
