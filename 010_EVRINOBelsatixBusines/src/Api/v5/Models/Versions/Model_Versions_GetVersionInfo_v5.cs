/*
 * Version info read from update.html: the version text and number, download URLs, file hash and
 * force flag, named through Newtonsoft.Json attributes.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace EVRINO.Belsatix.Busines.Api.v5.Models.Versions
{
    public class Model_Versions_GetVersionInfo_v5
    {
        [JsonProperty(PropertyName = "version")]
        public string Version { get; set; }

        /// <summary>
        /// Not nullable, so if vernum is missing VerNum stays 0.
        /// </summary>
        [JsonProperty(PropertyName = "vernum")]
        public int VerNum { get; set; }

        [JsonProperty(PropertyName = "downloadurls")]
        public List<string> DownloadUrls { get; set; }

        [JsonProperty(PropertyName = "filehash")]
        public string FileHash { get; set; }

        [JsonProperty(PropertyName = "flag_isforce")]
        public bool Flag_isForce { get; set; }
    }
}
