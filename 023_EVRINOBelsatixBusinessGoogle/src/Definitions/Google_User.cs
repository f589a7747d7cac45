using System.Text.Json.Serialization;
using EVRINO.Belsatix.Business_Auth.Interfaces;

namespace EVRINO.Belsatix.Business_Google.Definitions
{
    public class Google_User : IUser
    {
        /// <summary>
        /// The account's fixed id ("sub" of the OpenID Connect user info).
        /// </summary>
        [JsonPropertyName("sub")]
        public string User_Id { get; set; }

        [JsonPropertyName("email")]
        public string Email { get; set; }

        /// <summary>
        /// Google's user info carries no phone number.
        /// </summary>
        [JsonIgnore]
        public string Phone => null;
    }
}
