/*
 * Constant names used to find and remove the application: its window title, display and folder
 * names, shortcut file names, scheduled-task name, driver service name and startup helper
 * executable.
 */
namespace EVRINO.Belsatix.Business_Deinstaller.Common
{
    public class AppConsts
    {
        public const string BelsatixWidnowName = "belsaTix";
        public const string BelsatixDisplayName = "BelsaTix";
        public const string BelsatixExeName = "Belsatix.exe";
        public const string BelsatixFolderName = "BelsaTix";
        public const string BelsatixDesktopShortcutName = $"{AppConsts.BelsatixDisplayName}.lnk";
        /// <summary>
        /// Built from the display name, so the desktop file is BelsaTix.lnk, while the menu entry
        /// is a folder that H_Files deletes recursively.
        /// </summary>
        public const string BelsatixMenuShortcutName = $"{AppConsts.BelsatixDisplayName}";
        public const string BelsaTixTaskName = "BelsaTix_Startup";
        public const string DriverName = "R0Belsatix";
        public const string ProxyKillerName = "belsaTix-PK.exe";
    }
}
