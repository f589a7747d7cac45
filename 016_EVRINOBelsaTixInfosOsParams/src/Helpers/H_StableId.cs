namespace EVRINO.BelsaTix.Infos.OsParams.Helpers
{
    /// <summary>
    /// Record IDs derived from a key text (FNV-1a, 31 bits), so one entry keeps its ID from one
    /// refresh and one run to the next; string.GetHashCode changes with every start.
    /// </summary>
    internal static class H_StableId
    {
        public static int Get(string Key)
        {
            uint hash = 2166136261;
            foreach (char c in Key.ToUpperInvariant())
            {
                hash = (hash ^ c) * 16777619;
            }
            return (int)(hash & 0x7FFFFFFF);
        }
    }
}
