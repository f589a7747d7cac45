/*
 * Holds the file paths that share one byte length and one hash string.
 */
namespace EVRINO.BelsaTix.Infos.Diagnostics.Definitions
{
    using System.Collections.Generic;

    public class CDiagnostic_DublicateByHash
    {
        public long FileLength { get; set; }
        public string FileHash { get; set; }
        public List<string> Lins_FileNames { get; set; }
    }
}
