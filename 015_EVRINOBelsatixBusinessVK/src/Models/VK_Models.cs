/*
 * Plain data types for VK responses: the token exchange reply, a logout reply, and the values
 * taken from the redirect query.
 */
using System.Text.Json.Serialization;

namespace EVRINO.Belsatix.Business_VK.Models
{
    public class VK_Auth_Responce
    {
        [JsonPropertyName("refresh_token")]
        public string Refresh_Token { get; set; }

        [JsonPropertyName("access_token")]
        public string Access_Token { get; set; }

        [JsonPropertyName("id_token")]
        public string Id_Token { get; set; }

        [JsonPropertyName("token_type")]
        public string Token_Type { get; set; }

        /// <summary>
        /// A zero here can mean the field was absent, because a missing int deserializes to 0.
        /// </summary>
        [JsonPropertyName("expires_in")]
        public int Expires_In { get; set; }

        [JsonPropertyName("user_id")]
        public int User_Id { get; set; }

        [JsonPropertyName("state")]
        public string State { get; set; }

        [JsonPropertyName("scope")]
        public string Scope { get; set; }
    }

    public class VK_Logout_Responce
    {
        [JsonPropertyName("response")]
        public int Response { get; set; }
    }

    /// <summary>
    /// Filled by hand from the redirect URL's query string rather than from JSON, so it has no name
    /// attributes, and any of its values may be null.
    /// </summary>
    public class VK_Redirect_Responce
    {
        public string Code { get; set; }
        public string State { get; set; }
        public string Device_Id { get; set; }
    }
}
