/*
 * Maps the JSON profile from the user-info request onto IUser, lifting the phone number out of a
 * nested default_phone object.
 */
using System.Text.Json.Serialization;
using EVRINO.Belsatix.Business_Auth.Interfaces;

namespace EVRINO.Belsatix.Business_Yandex.Definitions
{
    public class Yandex_User : IUser
    {
        [JsonPropertyName("id")]
        public string User_Id { get; set; }

        [JsonPropertyName("first_name")]
        public string First_Name { get; set; }

        [JsonPropertyName("last_name")]
        public string Last_Name { get; set; }

        [JsonPropertyName("default_avatar_id")]
        public string Avatar { get; set; }
        [JsonPropertyName("default_email")]
        public string Email { get; set; }

        /// <summary>
        /// Null when the response had no default_phone.
        /// </summary>
        [JsonIgnore]
        public string Phone => Default_phone?.Number;

        /// <summary>
        /// Callers read the number only through Phone, because the getter is private and the nested
        /// object stays hidden.
        /// </summary>
        [JsonPropertyName("default_phone")]
        public PhoneNumber Default_phone { private get; set; }
    }

    public class PhoneNumber
    {
        [JsonPropertyName("number")]
        public string Number { get; set; }
    }
}
