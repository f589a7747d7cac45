/*
 * Response body with one integer field read from the "response" key.
 */
using System.Text.Json.Serialization;

namespace EVRINO.Belsatix.Business_Apple.Models
{
    public class Apple_Logout_Responce
    {
        [JsonPropertyName("response")]
        public int Response { get; set; }
    }
}
