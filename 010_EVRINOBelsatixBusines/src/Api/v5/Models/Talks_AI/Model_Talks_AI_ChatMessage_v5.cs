/*
 * One AI chat message with its send time, nullable topic, text and status flags. Any file is
 * referenced by FileName and a nullable FileId.
 */
using System;

namespace EVRINO.Belsatix.Busines.Api.v5.Models.Talks_AI
{
    public class Model_Talks_AI_ChatMessage_v5
    {
        public int ID { get; set; }
        public DateTime Date_Send { get; set; }
        public int? TopicID { get; set; }
        public string Message { get; set; }
        public bool Flag_Assistant { get; set; }
        public bool Flag_IsStimulation { get; set; }
        public bool Flag_Fail { get; set; }
        public string FileName { get; set; }
        public int? FileId { get; set; }
    }
}
