/*
 * One outgoing chat attachment: the file name, its content as a string, and an image flag.
 */
namespace EVRINO.Belsatix.Busines.Api.v5.Models.Talks
{
    public class Model_Talks_Attachment_v5
    {
        public string FileName { get; set; }
        public string FileData { get; set; }
        public bool Flag_IsImage { get; set; }
    }
}
