/*
 * Attachment summary inside a chat list entry, without file content; the content is fetched by ID.
 */
namespace EVRINO.Belsatix.Busines.Api.v5.Models.Talks
{
    public class Model_Talks_GetList_Attachment_v5
    {
        public int ID { get; set; }
        public string FileName { get; set; }
        public bool Flag_IsImage { get; set; }
    }
}
