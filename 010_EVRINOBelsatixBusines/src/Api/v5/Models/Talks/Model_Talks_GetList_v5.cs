/*
 * One chat message from GetList. Its attachments are listed by ID and name only, so their content
 * needs a separate GetAttachment call using that ID.
 */
using System;
using System.Collections.Generic;

namespace EVRINO.Belsatix.Busines.Api.v5.Models.Talks
{
    public class Model_Talks_GetList_v5
    {
        public int ID { get; set; }
        public DateTime Date_Msg { get; set; }
        public int? UserID { get; set; }
        public string User { get; set; }
        public DateTime? Date_Read { get; set; }
        public string Message { get; set; }
        public List<Model_Talks_GetList_Attachment_v5> List_Attachments { get; set; }
    }
}
