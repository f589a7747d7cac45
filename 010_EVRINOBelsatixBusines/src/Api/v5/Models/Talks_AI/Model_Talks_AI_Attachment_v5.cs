/*
 * File sent with an AI chat message, as content and name strings.
 */
namespace EVRINO.Belsatix.Busines.Api.v5.Models.Talks_AI
{
    public class Model_Talks_AI_Attachment_v5
    {
        public string FileContent { get; set; }

        public string FileName { get; set; }
    }
}
