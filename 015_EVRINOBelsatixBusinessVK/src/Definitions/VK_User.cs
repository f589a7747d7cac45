/*
 * JSON shapes for the VK user-info reply, with each property bound to a snake_case field name.
 */
using System.Text.Json.Serialization;
using EVRINO.Belsatix.Business_Auth.Interfaces;

namespace EVRINO.Belsatix.Business_VK.Definitions
{
    public class VK_User : IUser
    {
        /// <summary>
        /// Read as a string here, while the token response reads user_id as an int.
        /// </summary>
        [JsonPropertyName("user_id")]
        public string User_Id { get; set; }

        [JsonPropertyName("first_name")]
        public string First_Name { get; set; }

        [JsonPropertyName("last_name")]
        public string Last_Name { get; set; }

        [JsonPropertyName("avatar")]
        public string Avatar { get; set; }

        [JsonPropertyName("phone")]
        public string Phone { get; set; }

        [JsonPropertyName("email")]
        public string Email { get; set; }
    }

    /// <summary>
    /// The reply nests the profile under "user"; only this inner object is returned to callers.
    /// </summary>
    public class VK_User_Root
    {
        [JsonPropertyName("user")]
        public VK_User User { get; set; }
    }
}
