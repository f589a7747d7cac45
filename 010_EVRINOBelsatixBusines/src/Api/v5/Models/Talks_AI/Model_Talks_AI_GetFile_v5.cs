/*
 * AI chat file as returned: a content string and the file name.
 */
namespace EVRINO.Belsatix.Busines.Api.v5.Models.Talks_AI
{
    public class Model_Talks_AI_GetFile_v5
    {
        public string FileDataBase { get; set; }

        public string FileName { get; set; }
    }
}
