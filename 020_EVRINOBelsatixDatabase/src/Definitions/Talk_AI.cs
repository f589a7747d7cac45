using System.ComponentModel.DataAnnotations.Schema;

namespace EVRINO.Belsatix.Database.Definitions
{
    /// <summary>
    /// Сообщение чата с ИИ (таблица [Talks_AI]), копия сообщений с сервера
    /// </summary>
    public class Talk_AI
    {
        /// <summary>Идентификатор сообщения на сервере (PK, задаётся сервером)</summary>
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int ID { get; set; }

        public DateTime Date_Send { get; set; }

        public int? TopicID { get; set; }

        public string? Message { get; set; }

        public bool Flag_Assistant { get; set; }

        public bool Flag_IsStimulation { get; set; }

        public bool Flag_Fail { get; set; }

        public string? FileName { get; set; }

        public int? FileId { get; set; }
    }
}
