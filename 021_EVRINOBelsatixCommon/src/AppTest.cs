namespace EVRINO.Belsatix.Common
{
    /// <summary>
    /// Values kept for checking the program while it runs.
    /// </summary>
    public static class AppTest
    {
        /// <summary>
        /// The API addresses last read from the address list.
        /// </summary>
        public static List<string>? FB_ApiUrls { get; set; }
    }
}
