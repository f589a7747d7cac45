/*
 * Pairs a file path with its size, stored as a long.
 */
namespace EVRINO.BelsaTix.Infos.Diagnostics.Definitions
{
    public class CDiagnostic_File
    {
        public string FilePath
        {
            get; set;
        }
        public long Size
        {
            get; set;
        }
    }
}
