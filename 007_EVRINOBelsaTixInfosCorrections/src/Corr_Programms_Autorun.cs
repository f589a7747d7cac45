using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using EVRINO.Belsatix.Common;

namespace EVRINO.BelsaTix.Infos.Corrections
{
    /// <summary>
    /// Switches programs in the autorun on and off the way Windows' own startup list does (the
    /// StartupApproved values, so the entry itself stays), and removes them from the autorun.
    /// Entries are Run values of HKCU/HKLM (and HKLM's 32-bit view) and files in the user's and
    /// the common Startup folder.
    /// </summary>
    public static class Corr_Programms_Autorun
    {
        private static readonly ILogger _log = AppLog.CreateLogger(typeof(Corr_Programms_Autorun));

        private const string Key_Run = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
        private const string Key_Run32 = @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Run";
        private const string Key_Approved = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\StartupApproved\";

        public static bool Enable(string ProgramName) => SetApproved(ProgramName, true);

        public static bool Disable(string ProgramName) => SetApproved(ProgramName, false);

        /// <summary>
        /// Deletes the Run value (IsRegistry) or the file in the Startup folder; IsLocalMachine
        /// picks HKLM and the common Startup folder. ProgrammPath is used only to find the file
        /// in the Startup folder, never to delete anything outside it. False when nothing was
        /// found or the deletion was refused.
        /// </summary>
        public static bool DelFromAutoRun(string ProgramName, string ProgrammPath, bool IsLocalMachine, bool IsRegistry)
        {
            bool deleted = false;
            try
            {
                if (IsRegistry)
                {
                    RegistryKey hive = IsLocalMachine ? Registry.LocalMachine : Registry.CurrentUser;
                    foreach (string key_run in IsLocalMachine ? new[] { Key_Run, Key_Run32 } : new[] { Key_Run })
                    {
                        using RegistryKey? key = hive.OpenSubKey(key_run, true);
                        if (key?.GetValue(ProgramName) == null) continue;
                        key.DeleteValue(ProgramName);
                        deleted = true;
                    }
                }
                else
                {
                    foreach (string file in StartupFiles(IsLocalMachine ? Environment.SpecialFolder.CommonStartup : Environment.SpecialFolder.Startup, ProgramName, ProgrammPath))
                    {
                        File.Delete(file);
                        deleted = true;
                    }
                }
            }
            catch (Exception ex)
            {
                _log.LogError(ex, "Не удалось удалить программу из автозагрузки. ~ ProgramName='{ProgramName}'", ProgramName);
                return false;
            }
            if (!deleted)
                _log.LogWarning("Программа не найдена в автозагрузке. ~ ProgramName='{ProgramName}'", ProgramName);
            return deleted;
        }

        /// <summary>
        /// Writes the StartupApproved value of every place the program starts from: 12 bytes, the
        /// first 2 = on, 3 = off, then the time it was switched off. False when the program is in
        /// no autorun place or a value could not be written (HKLM needs admin rights).
        /// </summary>
        private static bool SetApproved(string ProgramName, bool Enabled)
        {
            byte[] data = new byte[12];
            data[0] = Enabled ? (byte)2 : (byte)3;
            if (!Enabled) BitConverter.GetBytes(DateTime.Now.ToFileTime()).CopyTo(data, 4);

            bool found = false;
            try
            {
                foreach ((RegistryKey hive, string approved, string value_name) in Places(ProgramName))
                {
                    using RegistryKey key = hive.CreateSubKey(Key_Approved + approved, true);
                    key.SetValue(value_name, data, RegistryValueKind.Binary);
                    found = true;
                }
            }
            catch (Exception ex)
            {
                _log.LogError(ex, "Не удалось изменить автозагрузку программы. ~ ProgramName='{ProgramName}' Enabled='{Enabled}'", ProgramName, Enabled);
                return false;
            }
            if (!found)
                _log.LogWarning("Программа не найдена в автозагрузке. ~ ProgramName='{ProgramName}'", ProgramName);
            return found;
        }

        /// <summary>
        /// The autorun places of a program: hive, StartupApproved subkey and value name there.
        /// </summary>
        private static List<(RegistryKey, string, string)> Places(string ProgramName)
        {
            var result = new List<(RegistryKey, string, string)>();
            foreach ((RegistryKey hive, string key_run, string approved) in new[] {
                (Registry.CurrentUser, Key_Run, "Run"), (Registry.LocalMachine, Key_Run, "Run"), (Registry.LocalMachine, Key_Run32, "Run32") })
            {
                using RegistryKey? key = hive.OpenSubKey(key_run);
                if (key?.GetValue(ProgramName) != null) result.Add((hive, approved, ProgramName));
            }
            foreach (string file in StartupFiles(Environment.SpecialFolder.Startup, ProgramName, null))
                result.Add((Registry.CurrentUser, "StartupFolder", Path.GetFileName(file)));
            foreach (string file in StartupFiles(Environment.SpecialFolder.CommonStartup, ProgramName, null))
                result.Add((Registry.LocalMachine, "StartupFolder", Path.GetFileName(file)));
            return result;
        }

        /// <summary>
        /// Files of that Startup folder named like the program (with or without extension) or
        /// at the given path.
        /// </summary>
        private static List<string> StartupFiles(Environment.SpecialFolder StartupFolder, string ProgramName, string? ProgrammPath)
        {
            string folder = Environment.GetFolderPath(StartupFolder);
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder)) return [];
            return Directory.GetFiles(folder).Where(f =>
                string.Equals(Path.GetFileName(f), ProgramName, StringComparison.OrdinalIgnoreCase)
                || string.Equals(Path.GetFileNameWithoutExtension(f), ProgramName, StringComparison.OrdinalIgnoreCase)
                || string.Equals(f, ProgrammPath, StringComparison.OrdinalIgnoreCase)).ToList();
        }
    }
}
