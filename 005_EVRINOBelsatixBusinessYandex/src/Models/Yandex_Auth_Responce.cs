/*
 * Holds the JSON body of the token exchange. The authenticator reads only Access_Token from it, to
 * authorize the user-info request.
 */
using System.Text.Json.Serialization;

namespace EVRINO.Belsatix.Business_Yandex.Models
{
    public class Yandex_Auth_Responce
    {
        [JsonPropertyName("refresh_token")]
        public string Refresh_Token { get; set; }

        [JsonPropertyName("access_token")]
        public string Access_Token { get; set; }

        [JsonPropertyName("token_type")]
        public string Token_Type { get; set; }

        [JsonPropertyName("expires_in")]
        public int Expires_In { get; set; }

        [JsonPropertyName("scope")]
        public string Scope { get; set; }
    }
}
