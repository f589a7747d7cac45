/*
 * Removes the application's files from disk: the install folder, the Start Menu folder, the
 * desktop shortcut, the helper executable in the Startup folder and the installer cache folder.
 * Each public method builds one path and passes it to DeleteFolder or DeleteFile. Both return true
 * when the target is gone afterwards, including when it never existed, and false when deleting
 * throws, so callers cannot tell "removed" from "was not there".
 */
using Microsoft.Extensions.Logging;
using System.IO;
using EVRINO.Belsatix.Business_Deinstaller.Common;

namespace EVRINO.Belsatix.Business_Deinstaller.Helpers
{
    public class H_Files
    {
        private readonly ILogger _log;

        public static bool DeleteAppFiles(string BelsatixPath)
        {
            return DeleteFolder(BelsatixPath);
        }
        public static bool DeleteShortcutDesktop()
        {
            string ShortcutPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), $"{AppConsts.BelsatixDesktopShortcutName}");
            return DeleteFile(ShortcutPath);
        }
       
        public static bool DeleteShorcutMenu()
        {
            // The menu entry is a folder named BelsaTix rather than a single .lnk file, so it is
            // removed with everything inside it.
            string ShortcutPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.StartMenu), AppConsts.BelsatixMenuShortcutName);
            return DeleteFolder(ShortcutPath);
        }

        public static bool DeleteProxyKiller()
        {
            // Looks in the current user's Startup folder, where files placed there run at logon.
            string ShortcutPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Startup), AppConsts.ProxyKillerName);
            return DeleteFile(ShortcutPath);
        }
        public static bool DeleteUninstallerCache(string CachePath)
        {
            // The cache value points to a file inside the folder that is removed: for a path of
            // the form Cache\Id\setup.exe, the folder Cache\Id is deleted. GetDirectoryName
            // returns null for a root path, and then the path itself is used.
            var CacheDirectory = System.IO.Path.GetDirectoryName(CachePath);
            if(CacheDirectory != null)
                return DeleteFolder(CacheDirectory);
            return DeleteFolder(CachePath);
        }


        private static bool DeleteFolder(string Path)
        {
            try
            {
                if(Directory.Exists(Path))
                    Directory.Delete(Path, recursive: true);
                return true;
            }
            catch
            {
                return false;
            }
        }
        private static bool DeleteFile(string Path)
        {
            try
            {
                if (File.Exists(Path))
                    File.Delete(Path);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
