/*
 * Latest-version answer holding a nullable version code, the version text, a required-update flag
 * and two descriptions. Its names map through System.Text.Json attributes, which Newtonsoft.Json
 * does not read.
 */
using System.Text.Json.Serialization;

namespace EVRINO.Belsatix.Busines.Api.v5.Models.Update
{
    public class Model_Update_LastVersionGet_v5
    {

        [JsonPropertyName("versionCode")]
        public int? VersionCode { get; set; }

        [JsonPropertyName("version")]
        public string Version { get; set; }

        [JsonPropertyName("requireUpdate")]
        public bool RequireUpdate { get; set; }

        [JsonPropertyName("description")]
        public string Description { get; set; }

        [JsonPropertyName("description_En")]
        public string Description_En { get; set; }
    }
}
