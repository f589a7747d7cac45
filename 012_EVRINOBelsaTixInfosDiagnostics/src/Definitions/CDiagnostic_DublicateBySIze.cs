/*
 * Holds the file paths that share one byte length, with no hash.
 */
namespace EVRINO.BelsaTix.Infos.Diagnostics.Definitions
{
    using System.Collections.Generic;

    public class CDiagnostic_DublicateBySize
    {
        public long FileLength { get; set; }
        public List<string> List_FileNames { get; set; }
    }
}
