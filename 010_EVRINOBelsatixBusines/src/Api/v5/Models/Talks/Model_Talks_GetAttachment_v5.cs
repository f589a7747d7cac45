/*
 * Full chat attachment returned by GetAttachment, including its content in FileData.
 */
namespace EVRINO.Belsatix.Busines.Api.v5.Models.Talks
{
    public class Model_Talks_GetAttachment_v5
    {
        public int ID { get; set; }
        public string FileName { get; set; }
        public string FileData { get; set; }
        public bool Flag_IsImage { get; set; }
    }
}
