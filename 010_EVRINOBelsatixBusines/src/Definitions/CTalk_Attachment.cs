/*
 * Describes one message attachment: its ID, file name and image flag.
 */
namespace EVRINO.Belsatix.Busines.Definitions
{
    public class CTalk_Attachment
    {
        public int ID { get; set; }
        public string? FileName { get; set; }
        public bool Flag_IsImage { get; set; }
    }
}
