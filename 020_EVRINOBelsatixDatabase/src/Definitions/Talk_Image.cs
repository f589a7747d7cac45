using System.ComponentModel.DataAnnotations.Schema;

namespace EVRINO.Belsatix.Database.Definitions
{
    /// <summary>
    /// Изображение чата с ИИ (таблица [Talks_Images])
    /// </summary>
    public class Talk_Image
    {
        /// <summary>Идентификатор (PK, задаётся вызывающим)</summary>
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int ID { get; set; }

        public string Json_Data { get; set; } = "";
    }
}
