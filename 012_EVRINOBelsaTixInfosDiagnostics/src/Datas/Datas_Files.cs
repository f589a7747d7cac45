/*
 * Supplies the folders and path fragments to be excluded from file scans, with every entry
 * uppercased. Special folders come from Environment.GetFolderPath and the temp folder from
 * Path.GetTempPath, so those entries follow the current user and machine. The rest are fixed
 * strings: some are rooted on drives C: and D:, and others, such as \.SVN\ or ONEDRIVE, have no
 * drive or root and can only match part of a path.
 */
namespace EVRINO.BelsaTix.Infos.Diagnostics.Datas
{
    public static class Datas_Files
    {
        /// <summary>
        /// The getter builds a new list on every access and calls GetFolderPath twenty times each
        /// time, so a loop should read it once into a local. Changes a caller makes to the returned
        /// list are not kept.
        /// </summary>
        public static List<string> Dirs_Exlude
        {
            // ToUpper follows the current culture, so a caller using an ordinal comparison has to
            // uppercase its path the same way; for example, c:\windows becomes C:\WINDOWS.
            get
            {
                // Special folders that are unavailable on this machine resolve to an empty string,
                // which becomes an empty entry here; GetAllFiles skips those.
                return new List<string>
                {
                    // директории - которые нужно исключить
                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData).ToUpper(),
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData).ToUpper(),
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments).ToUpper(),
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles).ToUpper(),
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFilesX86).ToUpper(),
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonPrograms).ToUpper(),
                    Environment.GetFolderPath(Environment.SpecialFolder.Windows).ToUpper(),
                    Environment.GetFolderPath(Environment.SpecialFolder.System).ToUpper(),
                    Environment.GetFolderPath(Environment.SpecialFolder.SystemX86).ToUpper(),
                    Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles).ToUpper(),
                    Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86).ToUpper(),
                    Environment.GetFolderPath(Environment.SpecialFolder.Programs).ToUpper(),
                    Environment.GetFolderPath(Environment.SpecialFolder.Cookies).ToUpper(),
                    Environment.GetFolderPath(Environment.SpecialFolder.Favorites).ToUpper(),
                    Environment.GetFolderPath(Environment.SpecialFolder.Fonts).ToUpper(),
                    Environment.GetFolderPath(Environment.SpecialFolder.History).ToUpper(),
                    Environment.GetFolderPath(Environment.SpecialFolder.InternetCache).ToUpper(),
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData).ToUpper(),
                    Environment.GetFolderPath(Environment.SpecialFolder.Recent).ToUpper(),
                    Environment.GetFolderPath(Environment.SpecialFolder.Resources).ToUpper(),
                    System.IO.Path.GetTempPath().ToUpper(),
                    @"C:\$WINDOWS.~BT".ToUpper(),
                    @"C:\$Recycle.Bin".ToUpper(),
                    @"C:\$Windows.~WS".ToUpper(),
                    @"D:\$Recycle.Bin".ToUpper(),
                    @"platforms\android".ToUpper(),
                    @"sources\android".ToUpper(),
                    @"\.svn\".ToUpper(),
                    @"Microsoft\Windows\Containers\Layers".ToUpper(),
                    @"Users\All Users".ToUpper(),
                    @"Users\Все пользователи".ToUpper(),
                    @"nuget\packages".ToUpper(),
                    @"iclouddrive".ToUpper(),
                    @"iCloud Drive".ToUpper(),
                    @"onedrive".ToUpper(),
                    @"One Drive".ToUpper()
                };
            }
        }
    }
}
