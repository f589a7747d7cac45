/*
 * Describes one chat message: sender, send and read times, text and attachments.
 */
namespace EVRINO.Belsatix.Busines.Definitions
{
    public class CTalk
    {
        public int ID { get; set; }
        public DateTime Date_Msg { get; set; }
        public int? UserID { get; set; }
        public string? User { get; set; }
        public DateTime? Date_Read { get; set; }
        public string? Message { get; set; }
        /// <summary>
        /// Has no initializer, so it is null until assigned.
        /// </summary>
        public List<CTalk_Attachment> List_Attachments { get; set; }
    }
}
