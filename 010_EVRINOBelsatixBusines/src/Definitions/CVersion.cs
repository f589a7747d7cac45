/*
 * Describes an available application version: version text and number, download URLs, file hash
 * and the Flag_isForce flag.
 */
using System;
using System.Collections.Generic;

namespace EVRINO.Belsatix.Busines.Definitions
{
    public class CVersion
    {
        public string? Version { get; set; }
        public int VersionNum { get; set; }
        public List<string>? DownloadUrls { get; set; }
        public string? FileHash { get; set; }
        public bool Flag_isForce { get; set; }
    }
}
