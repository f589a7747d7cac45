/*
 * Chat message body carrying text plus a list of file attachments, posted by
 * AddMessage_WithAttach.
 */
using System.Collections.Generic;

namespace EVRINO.Belsatix.Busines.Api.v5.Models.Talks
{
    public class Model_Talks_AddMessage_Attachment_v5
    {
        public string Message { get; set; }

        public List<Model_Talks_Attachment_v5> List_Attachments { get; set; }
    }
}
