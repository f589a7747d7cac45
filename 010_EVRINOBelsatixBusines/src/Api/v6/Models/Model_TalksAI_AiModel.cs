/*
 * Describes one AI model as the server serializes it: its identifier, company, name, descriptions
 * in Russian and English, and three flags for reading images, reading files and creating images.
 * The JSON names are set explicitly, so renaming a property does not change the wire format.
 */
using System.Text.Json.Serialization;

namespace EVRINO.Belsatix.Busines.Api.v6.Models
{
    public class Model_TalksAI_AiModel
    {
        [JsonPropertyName("aiModelID")]
        public int AiModelID { get; set; }
        [JsonPropertyName("company")]
        public string Company { get; set; }
        [JsonPropertyName("aiModelName")]
        public string AiModelName { get; set; }
        [JsonPropertyName("description_RU")]
        public string Description_RU { get; set; }
        [JsonPropertyName("description_EN")]
        public string Description_EN { get; set; }
        [JsonPropertyName("flag_Image_Read")]
        public bool Flag_Image_Read { get; set; }
        [JsonPropertyName("flag_File_Read")]
        public bool Flag_File_Read { get; set; }
        [JsonPropertyName("flag_Image_Create")]
        public bool Flag_Image_Create { get; set; }
    }
}
