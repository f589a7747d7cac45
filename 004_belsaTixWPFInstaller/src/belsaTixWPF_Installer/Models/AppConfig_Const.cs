namespace belsaTixWPF_Installer.Models
{
    /// <summary>
    /// BelsatixDisplayName must equal the DisplayName written in the uninstall entries, or lookup
    /// and cleanup find nothing.
    /// </summary>
    public static class AppConfig_Const
    {
        public const string TaskName = "BelsaTix_Startup";
        public const string BelsatixExeName = "Belsatix.exe";
        public const string BelsatixMainWindowClassName = "MainWindow";
        public const string BelsatixWidnowName = "belsaTix";
        public const string BelsatixDisplayName = "BelsaTix";
    }
}
