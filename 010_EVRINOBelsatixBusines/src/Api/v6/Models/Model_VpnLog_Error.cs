/*
 * Pairs an integer ID with a name, serialized as id and name; Name defaults to empty.
 */
using System.Text.Json.Serialization;

namespace EVRINO.Belsatix.Busines.Api.v6.Models
{
    public class Model_VpnLog_Error
    {
        [JsonPropertyName("id")]
        public int ID { get; set; }
        [JsonPropertyName("name")]
        public string Name { get; set; } = string.Empty;
    }
}
