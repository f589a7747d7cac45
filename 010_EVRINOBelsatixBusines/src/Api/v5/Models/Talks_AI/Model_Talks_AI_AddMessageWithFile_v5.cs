/*
 * AI chat message body with a nullable topic ID, the message text and a single file attachment.
 */
namespace EVRINO.Belsatix.Busines.Api.v5.Models.Talks_AI
{
    public class Model_Talks_AI_AddMessageWithFile_v5
    {
        public int? TopicId { get; set; }
        public string Message { get; set; }

        public Model_Talks_AI_Attachment_v5 Attachment { get; set; }
    }
}
