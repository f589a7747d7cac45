/*
 * Finds and removes the application's registry entries in the current user's hive: its own
 * Software branch, Uninstall entries whose DisplayName is BelsaTix, and Installer Products,
 * Features and UpgradeCodes entries. Lookup methods match names exactly and return null or an
 * empty list when nothing matches. Removal methods return true when they finish without an
 * exception, whether or not anything was present, and false on any exception. The Products key
 * names from GetProducts are the names that RemoveProducts, RemoveFeatures and RemoveUpgradeCodes
 * delete. GetMsiProducts instead extracts codes to pass to msiexec.
 */
using System.Text.RegularExpressions;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using EVRINO.Belsatix.Business_Deinstaller.Common;

namespace EVRINO.Belsatix.Business_Deinstaller.Helpers
{
    public class H_Regestry
    {
        private static readonly ILogger _log;

        /// <summary>
        /// Reads the value named path from Software\BelsaTix. It returns null when either key is
        /// missing, or when the value is absent or not a string.
        /// </summary>
        public static string? GetBelsaTixInstallPath()
        {
            using (RegistryKey? UserRootKey = Registry.CurrentUser.OpenSubKey(App_SearchPaths.SoftwareRegPath))
            {
                if (UserRootKey != null)
                {
                    RegistryKey? BelsatixKey = UserRootKey.OpenSubKey(AppConsts.BelsatixFolderName);
                    if (BelsatixKey != null)
                    {
                        return BelsatixKey.GetValue("path") as string;
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// Метод для получения пути к кешу установщика belsaTix
        /// </summary>
        public static string? GetBelsaTixBundleCachePathString()
        {

            // Returns the BundleCachePath of the first Uninstall entry whose DisplayName equals
            // BelsaTix. The == comparison is ordinal and case-sensitive, so belsaTix would not
            // match.
            using (RegistryKey? NodeKey = Registry.CurrentUser.OpenSubKey($"{App_SearchPaths.UninstallRegPath}"))
            {
                if (NodeKey != null)
                {
                    string[] SubKeyNames = NodeKey.GetSubKeyNames();
                    if (SubKeyNames != null)
                        foreach (string SubKeyName in SubKeyNames)
                        {
                            if (NodeKey.OpenSubKey(SubKeyName, writable: true) is RegistryKey FeatureKey && FeatureKey.GetValue("DisplayName") as string == $"{AppConsts.BelsatixDisplayName}")
                            {
                                // The result is null when the matching entry has no such value;
                                // the search still stops here and does not look at later entries.
                                return (FeatureKey.GetValue("BundleCachePath") as string);
                            }
                        }
                }
            }
            return null;
        }
        /// <summary>
        /// Метод для получения кода продукта belsaTix
        /// </summary>
        public static List<string>? GetProducts()
        {
            // Collects subkey names, not value contents: the names of Products subkeys whose
            // ProductName equals BelsaTix. The list is empty, not null, when the node is missing
            // or nothing matches.
            List<string> Products = new List<string>();

            using (RegistryKey? NodeKey = Registry.CurrentUser.OpenSubKey(App_SearchPaths.ProductsRegPath))
            {
                if (NodeKey != null)
                {
                    string[] SubKeyNames = NodeKey.GetSubKeyNames();
                    if (SubKeyNames != null)
                        foreach (string SubKeyName in SubKeyNames)
                        {
                            if (NodeKey.OpenSubKey(SubKeyName) is RegistryKey FeatureKey && FeatureKey.GetValue("ProductName") as string == $"{AppConsts.BelsatixDisplayName}")
                            {
                                Products.Add(SubKeyName);
                            }
                        }
                }
            }
            return Products;
        }


        /// <summary>
        /// Метод для получения кода продукта, установленного на машинку
        /// </summary>
        public static List<string> GetMsiProducts()
        {

            // Uses the same name filter as GetProducts, but takes each result from the package's
            // SourceList\Net value named 1. A matching product without that subkey or value adds
            // nothing.
            List<string> Products = new List<string>();

            using (RegistryKey? NodeKey = Registry.CurrentUser.OpenSubKey(App_SearchPaths.ProductsRegPath))
            {
                if (NodeKey != null)
                {
                    string[] SubKeyNames = NodeKey.GetSubKeyNames();
                    if (SubKeyNames != null)
                        foreach (string SubKeyName in SubKeyNames)
                        {
                            if (NodeKey.OpenSubKey(SubKeyName) is RegistryKey FeatureKey && FeatureKey.GetValue("ProductName") as string == $"{AppConsts.BelsatixDisplayName}")
                            {
                                
                                RegistryKey? SourceListKey = FeatureKey.OpenSubKey("SourceList");
                                if(SourceListKey != null)
                                {
                                    RegistryKey? NetKey = SourceListKey.OpenSubKey("Net");
                                    if(NetKey != null)
                                    {
                                        string? MediaPath = NetKey.GetValue("1") as string;
                                        if (!string.IsNullOrEmpty(MediaPath))
                                        {

                                            // The lazy pattern takes the shortest text between the
                                            // first { and the next }; a value of the form
                                            // path\{ABC}\ yields ABC. With no braces,
                                            // Groups[1].Value is an empty string, which is still
                                            // added and which DeleteMsi rejects as not being a
                                            // GUID.
                                            Regex regex = new Regex("{(.*?)}");
                                            Products.Add(regex.Match(MediaPath).Groups[1].Value);
                                        }
                                    }
                                }
                            }
                        }
                }
            }
            // Uninstall calls this again after DeleteMsies, and only an empty result there lets
            // the file phase run.
            return Products;
        }

        /// <summary>
        /// Метод для проверки на наличие ветки belsaTix в Software
        /// </summary>
        public static bool CheckBelsaTixInSoftware()
        {
            // Only tests whether the subkey can be opened; the opened key is not kept or returned.
            using (RegistryKey? UserRootKey = Registry.CurrentUser.OpenSubKey($"{App_SearchPaths.SoftwareRegPath}"))
            {
                if (UserRootKey != null)
                    return (UserRootKey.OpenSubKey($"{AppConsts.BelsatixFolderName}", writable: true) != null);
            }
            return false;
        }

        /// <summary>
        /// Метод для удаления ветки belsaTix в Software
        /// </summary>
        public static bool RemoveSoftwareReg()
        {
            try
            {
                // The parent Software key is opened for writing because the subkey is deleted
                // through it.
                using (RegistryKey? UserRootKey = Registry.CurrentUser.OpenSubKey($"{App_SearchPaths.SoftwareRegPath}", writable: true))
                {
                    RegistryKey? BelsaTixSoftwareKey = UserRootKey?.OpenSubKey($"{AppConsts.BelsatixFolderName}", writable: true);
                    if (BelsaTixSoftwareKey != null)
                    {
                        // With throwOnMissingSubKey set to false, a key that disappears between
                        // the check and the delete does not cause an exception.
                        UserRootKey?.DeleteSubKeyTree($"{AppConsts.BelsatixFolderName}", false);
                    }
                    // Also returns true when Software\BelsaTix was already absent.
                    return true;
                }
            }
            catch (Exception ex)
            {
                _log?.LogCritical(ex, "Не удалось удалить belsaTix в Software");
                return false;
            }
        }

        /// <summary>
        /// Метод для удаления coded продукта в bundle
        /// </summary>
        public static bool RemoveAllBundles()
        {
            try
            {
                // Opened for writing because matching entries are deleted through this node.
                using (RegistryKey? NodeKey = Registry.CurrentUser.OpenSubKey($"{App_SearchPaths.UninstallRegPath}", writable: true))
                {
                    if (NodeKey != null)
                    {
                        // The names are read once before the loop, so deleting subkeys during the
                        // loop does not change the array being walked.
                        string[] SubKeyNames = NodeKey.GetSubKeyNames();
                        if (SubKeyNames != null)
                            foreach (string SubKeyName in SubKeyNames)
                            {
                                if (NodeKey.OpenSubKey(SubKeyName, writable: true) is RegistryKey FeatureKey)
                                {
                                    string? DisplayName = FeatureKey.GetValue("DisplayName") as string;
                                    object? version = FeatureKey.GetValue("BundleVersion");
                                    // Every entry with this exact DisplayName is deleted, not just
                                    // the first one. Prepare therefore reads the cache path before
                                    // DeleteMsies calls this method.
                                    if (DisplayName == $"{AppConsts.BelsatixDisplayName}")
                                        NodeKey.DeleteSubKeyTree(SubKeyName, false);
                                }
                            }
                    }
                    // True whenever no exception occurred, including when the Uninstall node is
                    // missing or nothing matched.
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Метод для удаления products пакетов belsaTix
        /// </summary>
        public static bool RemoveProducts(List<string> Products)
        {
            try
            {
                // Deletes each listed Products subkey by name; names that are not present are
                // skipped.
                using (RegistryKey? NodeKey = Registry.CurrentUser.OpenSubKey($"{App_SearchPaths.ProductsRegPath}", writable: true))
                {
                    if (NodeKey != null)
                    {
                        foreach (string product in Products)
                        {
                            if (NodeKey.OpenSubKey(product) != null)
                                NodeKey.DeleteSubKeyTree(product, false);
                        }
                    }
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Метод для удаления features пакетов belsaTix
        /// </summary>
        public static bool RemoveFeatures(List<string> Products)
        {
            try
            {
                // Uses the names found under Products as the names of the Features subkeys to
                // delete.
                using (RegistryKey? NodeKey = Registry.CurrentUser.OpenSubKey($"{App_SearchPaths.FeaturesRegPath}", writable: true))
                {
                    if (NodeKey != null)
                    {
                        foreach (string product in Products)
                        {
                            if (NodeKey.OpenSubKey(product) != null)
                                NodeKey.DeleteSubKeyTree(product, false);
                        }
                    }
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Метод для удаления UpgradeCodes пакетов belsaTix
        /// </summary>
        public static bool RemoveUpgradeCodes(List<string> Products)
        {
            try
            {
                // Every upgrade-code key is walked because the product names are stored inside
                // these keys, not as their names.
                using (RegistryKey? UpgradeCodeNode = Registry.CurrentUser.OpenSubKey($"{App_SearchPaths.UpgradeCodesRegPath}", writable: true))
                {
                    if (UpgradeCodeNode != null)
                    {
                        string[]? UpgradeCodes = UpgradeCodeNode.GetSubKeyNames();
                        if (UpgradeCodes != null)
                            foreach (string UpgradeCodeName in UpgradeCodes)
                            {
                                if (UpgradeCodeNode.OpenSubKey(UpgradeCodeName) is RegistryKey UpgradeCodeKey)
                                {
                                    // Upgrade-code members are stored as values, not subkeys, so
                                    // their value names are read here.
                                    string[]? Upgradecodes = UpgradeCodeKey.GetValueNames();
                                    // Intersect compares strings ordinally and case-sensitively.
                                    // For example, a key with value names A and B is deleted when
                                    // Products contains B, and the whole key goes even though it
                                    // also lists A.
                                    if (Upgradecodes != null && Products.Intersect(Upgradecodes).Any())
                                        UpgradeCodeNode.DeleteSubKeyTree(UpgradeCodeName, false);
                                }
                            }
                    }
                    // True when no exception occurred, even if no key matched.
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }
    }
}
