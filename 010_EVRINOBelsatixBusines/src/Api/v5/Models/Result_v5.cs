/*
 * Generic envelope holding status text, a numeric code and a typed data payload.
 */
using Newtonsoft.Json;

namespace EVRINO.Belsatix.Busines.Api.v5.Models
{
    public class Result_v5<T>
    {
        /// <summary>
        /// The setter is private, but Json.NET still fills the property because of JsonProperty.
        /// </summary>
        [JsonProperty("status")]
        public string Status { get; private set; }

        [JsonProperty("code")]
        public int Code { get; set; }

        [JsonProperty("data")]
        public T Data { get; set; }
    }
}
