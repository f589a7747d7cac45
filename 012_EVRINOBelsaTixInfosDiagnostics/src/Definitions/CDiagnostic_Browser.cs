/*
 * Holds three Int32 counts for browser cache, cookie and history entries.
 */
namespace EVRINO.BelsaTix.Infos.Diagnostics.Definitions
{
    using System;

    public class CDiagnostic_Browser
    {
        public Int32 Cache_Count { get; set; }
        public Int32 Cookie_Count { get; set; }
        public Int32 History_Count { get; set; }
    }
}
