/*
 * User record handed out through IUser. The authenticator fills only User_Id and Email from the
 * token, and the JSON names apply when serialized with System.Text.Json.
 */
using System.Text.Json.Serialization;
using EVRINO.Belsatix.Business_Auth.Interfaces;

namespace EVRINO.Belsatix.Business_Apple.Definitions
{
    public class Apple_User : IUser
    {
        [JsonPropertyName("id")]
        public string User_Id { get; set; }

        [JsonPropertyName("name")]
        public string First_Name { get; set; }

        [JsonPropertyName("last_name")]
        public string Last_Name { get; set; }

        [JsonPropertyName("default_avatar_id")]
        public string Avatar { get; set; }

        [JsonPropertyName("email")]
        public string Email { get; set; }

        /// <summary>
        /// Get-only with no initializer, so it stays null.
        /// </summary>
        [JsonPropertyName("phone")]
        public string Phone { get; }
    }
}
