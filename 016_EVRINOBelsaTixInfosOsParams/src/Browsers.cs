using System.Diagnostics;
using Microsoft.Win32;

namespace EVRINO.BelsaTix.Infos.OsParams
{
    /// <summary>
    /// Установленные браузеры: the exe from App Paths in the registry (HKCU, HKLM) or the usual
    /// install folder; the version is the exe's product version.
    /// </summary>
    public static class Browsers
    {
        private const string Key_AppPaths = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\";

        private static readonly string LocalAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        private static readonly string ProgramFiles = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
        private static readonly string ProgramFilesX86 = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);

        public static bool CheckExist_Chrome() => GetPath_Chrome() != null;
        public static string? GetVersion_Chrome() => GetVersion(GetPath_Chrome());

        public static bool CheckExist_Edge() => GetPath_Edge() != null;
        public static string? GetVersion_Edge() => GetVersion(GetPath_Edge());

        public static bool CheckExist_FireFox() => GetPath_FireFox() != null;
        public static string? GetVersion_FireFox() => GetVersion(GetPath_FireFox());

        public static bool CheckExist_Opera() => GetPath_Opera() != null;
        public static string? GetVersion_Opera() => GetVersion(GetPath_Opera());

        public static bool CheckExist_Yandex() => GetPath_Yandex() != null;
        public static string? GetVersion_Yandex() => GetVersion(GetPath_Yandex());

        private static string? GetPath_Chrome() => FindExe("chrome.exe",
            Path.Combine(ProgramFiles, @"Google\Chrome\Application\chrome.exe"),
            Path.Combine(ProgramFilesX86, @"Google\Chrome\Application\chrome.exe"),
            Path.Combine(LocalAppData, @"Google\Chrome\Application\chrome.exe"));

        private static string? GetPath_Edge() => FindExe("msedge.exe",
            Path.Combine(ProgramFilesX86, @"Microsoft\Edge\Application\msedge.exe"),
            Path.Combine(ProgramFiles, @"Microsoft\Edge\Application\msedge.exe"));

        private static string? GetPath_FireFox() => FindExe("firefox.exe",
            Path.Combine(ProgramFiles, @"Mozilla Firefox\firefox.exe"),
            Path.Combine(ProgramFilesX86, @"Mozilla Firefox\firefox.exe"));

        private static string? GetPath_Opera() => FindExe("opera.exe",
            Path.Combine(LocalAppData, @"Programs\Opera\opera.exe"),
            Path.Combine(ProgramFiles, @"Opera\opera.exe"));

        private static string? GetPath_Yandex() => FindExe("browser.exe",
            Path.Combine(LocalAppData, @"Yandex\YandexBrowser\Application\browser.exe"));

        /// <summary>
        /// The App Paths entry of the exe (HKCU first) when its file exists, else the first known
        /// location that exists, else null.
        /// </summary>
        private static string? FindExe(string ExeName, params string[] KnownPaths)
        {
            foreach (var root in new[] { Registry.CurrentUser, Registry.LocalMachine })
            {
                using var key = root.OpenSubKey(Key_AppPaths + ExeName);
                var path = key?.GetValue("")?.ToString()?.Trim('"');
                if (!string.IsNullOrEmpty(path) && File.Exists(path)) return path;
            }
            return KnownPaths.FirstOrDefault(File.Exists);
        }

        private static string? GetVersion(string? ExePath)
        {
            if (ExePath == null) return null;
            return FileVersionInfo.GetVersionInfo(ExePath).ProductVersion;
        }
    }
}
