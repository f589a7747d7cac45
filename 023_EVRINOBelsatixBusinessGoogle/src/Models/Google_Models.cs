using System.Text.Json.Serialization;

namespace EVRINO.Belsatix.Business_Google.Models
{
    /// <summary>
    /// Token endpoint reply; only the access token is used.
    /// </summary>
    public class Google_Auth_Responce
    {
        [JsonPropertyName("access_token")]
        public string Access_Token { get; set; }
    }

    /// <summary>
    /// Query values of the redirect after consent; any value absent from the URL stays null.
    /// </summary>
    public class Google_Redirect_Responce
    {
        public string Code { get; set; }
        public string State { get; set; }
    }
}
