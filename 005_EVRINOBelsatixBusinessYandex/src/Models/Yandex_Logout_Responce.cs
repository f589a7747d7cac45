/*
 * Holds the integer response field of a logout JSON reply.
 */
using System.Text.Json.Serialization;

namespace EVRINO.Belsatix.Business_Yandex.Models
{
    public class Yandex_Logout_Responce
    {
        [JsonPropertyName("response")]
        public int Response { get; set; }
    }
}
