/*
 * Writes a config text into a fresh folder under the system temp directory, and later removes that
 * folder. GenerateConfig returns the path of the written config.json, or null after logging a
 * failure. DeleteConfig takes that same path and deletes its parent folder recursively.
 */
using Microsoft.Extensions.Logging;
using System;
using System.IO;
using EVRINO.Belsatix.Common;

namespace EVRINO.Belsatix.Others.Sing_Box.Helpers
{

    public static class H_Config
    {
        static readonly ILogger _log = AppLog.CreateLogger(typeof(H_Config));

        public static string GenerateConfig(string Config)
        {

            // A new GUID for each call gives every config its own folder, so separate calls do not
            // overwrite each other's file.
            var guid = Guid.NewGuid();

            var ConfigFolderPath = Path.Combine(Path.GetTempPath(), guid.ToString());

            var ConfigFilePath = Path.Combine(ConfigFolderPath, "config.json");

            try
            {
                if (!Directory.Exists(ConfigFolderPath))
                {
                    Directory.CreateDirectory(ConfigFolderPath);
                }

                File.WriteAllText(ConfigFilePath, Config);

                return ConfigFilePath;
            }
            catch(Exception ex)
            {
                _log.LogError(ex, "Ошибка создания конфига.");
                return null;
            }
        }

        public static bool DeleteConfig(string ConfigPath)
        {
            try
            {
                // The folder to remove is the parent of the given file path. Any exception is
                // logged and reported as false instead of being thrown.
                var ConfigFolderPath = Path.GetDirectoryName(ConfigPath);

                if (ConfigFolderPath != null &&!Directory.Exists(ConfigPath))
                {
                    Directory.Delete(ConfigFolderPath, true);
                }

                return true;
            }
            catch(Exception ex)
            {
                _log.LogError(ex, "Ошибка удаления конфига.");
                return false;
            }
        }
    }
}
