/*
 * Registry subkey paths that H_Regestry opens under the current user's hive, plus the fallback
 * install folder.
 */
namespace EVRINO.Belsatix.Business_Deinstaller.Common
{
    ///<summary>Класс, содержащий пути поиска </summary>
    public static class App_SearchPaths
    {
        public const string FeaturesRegPath = (@"SOFTWARE\Microsoft\Installer\Features");
        public const string ProductsRegPath = (@"SOFTWARE\Microsoft\Installer\Products");
        public const string UpgradeCodesRegPath = (@"SOFTWARE\Microsoft\Installer\UpgradeCodes");
        public const string UninstallRegPath = (@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall");
        public const string SoftwareRegPath = (@"SOFTWARE");
        /// <summary>
        /// Roaming application-data folder joined with BelsaTix; it is computed once on first use
        /// of the class, and Prepare falls back to it when the registry gives no path.
        /// </summary>
        public static string DeafualtInstallLocation = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), AppConsts.BelsatixFolderName);
    }
}
