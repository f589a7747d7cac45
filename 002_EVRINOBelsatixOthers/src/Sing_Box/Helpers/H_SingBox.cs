using Microsoft.Extensions.Logging;
using System;
using System.IO;
using EVRINO.Belsatix.Common;
using EVRINO.Belsatix.Common.Helpers;

namespace EVRINO.Belsatix.Others.Sing_Box.Helpers
{
    public static class H_SingBox
    {
        static readonly ILogger _log = AppLog.CreateLogger(typeof(H_SingBox));

        /// <summary>
        /// Writes a kernel kept in the resources to the path, taken relative to the app base
        /// directory. An empty resource (the placeholder in place of the kernel) writes nothing, so
        /// the caller finds no file.
        /// </summary>
        public static void CopyResource(string RelativePath, byte[] Data)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, RelativePath.Replace('\\', Path.DirectorySeparatorChar));

            if (Data == null || Data.Length == 0)
            {
                _log.LogWarning($"Ресурс для {RelativePath} пуст: ядро нужно положить в {path}.");
                return;
            }

            Directory.CreateDirectory(Path.GetDirectoryName(path)!);
            File.WriteAllBytes(path, Data);
        }

        /// <summary>
        /// Adds an inbound allow rule for sing-box\sing-box.exe to the Windows firewall (netsh, run
        /// as administrator).
        /// </summary>
        public static void AllowSingBoxThrouFirewall()
        {
            string program = Path.GetFullPath(@"sing-box\sing-box.exe");

            H_CmdRun.Start_OutGet_866("netsh",
                $"advfirewall firewall add rule name=\"sing-box\" dir=in action=allow program=\"{program}\" enable=yes",
                true, true, false);
        }
    }
}
