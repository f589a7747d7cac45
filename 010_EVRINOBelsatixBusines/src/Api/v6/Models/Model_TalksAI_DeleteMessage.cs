/*
 * Request body carrying a single integer under the JSON name data_Int.
 */
using System.Text.Json.Serialization;

namespace EVRINO.Belsatix.Busines.Api.v6.Models
{
    public class Model_TalksAI_DeleteMessage
    {
        [JsonPropertyName("data_Int")]
        public int Data_Int { get; set; }
       
    }
}
