using Microsoft.Extensions.Logging;
using System;
using System.Diagnostics;
using System.IO;
using EVRINO.Belsatix.Others.Sing_Box;
using EVRINO.Belsatix.Others.Sing_Box.ConfigBuilder;
using EVRINO.Belsatix.Others.Sing_Box.Helpers;

namespace EVRINO.Belsatix.Common
{
    /// <summary>
    /// Shadowsocks in proxy mode: runs the "sing-box" kernel (sing-box\sing-box.exe beside the app)
    /// with the link's config, whose local mixed inbound sets the system proxy. Holds at most one
    /// process in static state, apart from SingBox_Kernel's.
    /// </summary>
    public static class ShadowSocks_Kernel
    {
        public static ILogger Logger { get; set; } = AppLog.CreateLogger(typeof(ShadowSocks_Kernel));

        private static Process? _process;

        private static string? configPath;

        /// <summary>
        /// Stops the previous process first; false when that fails, when the link gives no config
        /// or when the kernel can't be started.
        /// </summary>
        public static bool Start(string ssLink)
        {
            try
            {
                if (!Stop())
                {
                    return false;
                }

                string executablePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sing-box", "sing-box.exe");

                if (!File.Exists(executablePath))
                {
                    H_SingBox.CopyResource(@"sing-box\sing-box.exe", Resource.sing_box);
                }

                if (!File.Exists(executablePath))
                {
                    throw new FileNotFoundException("Не найден sing-box.exe.", executablePath);
                }

                string config = SingBoxConfigBuilder.BuildFromUrl(ssLink, [], []);

                if (string.IsNullOrWhiteSpace(config))
                {
                    return false;
                }

                configPath = H_Config.GenerateConfig(config);

                if (string.IsNullOrWhiteSpace(configPath))
                {
                    return false;
                }

                var process = new Process
                {
                    StartInfo = new ProcessStartInfo
                    {
                        FileName = executablePath,
                        Arguments = "run -c \"" + Path.GetFullPath(configPath) + "\"",
                        WorkingDirectory = Path.GetDirectoryName(executablePath),
                        RedirectStandardOutput = true,
                        RedirectStandardError = true,
                        UseShellExecute = false,
                        CreateNoWindow = true
                    }
                };

                process.OutputDataReceived += (s, e) => CheckOutput(process, e.Data);
                process.ErrorDataReceived += (s, e) => CheckOutput(process, e.Data);

                if (!process.Start())
                {
                    process.Dispose();
                    throw new InvalidOperationException("Не удалось запустить sing-box.");
                }

                _process = process;

                process.BeginOutputReadLine();
                process.BeginErrorReadLine();

                return true;
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Ошибка запуска Shadowsocks.");
                Stop();

                return false;
            }
        }

        /// <summary>
        /// Kills the process and deletes its config folder. False only when the process can't be
        /// stopped.
        /// </summary>
        public static bool Stop()
        {
            Process? process = _process;

            if (process != null)
            {
                try
                {
                    if (!process.HasExited)
                    {
                        process.Kill();

                        if (!process.WaitForExit(5000))
                        {
                            Logger.LogError("sing-box (Shadowsocks) не завершился за 5 секунд.");
                            return false;
                        }
                    }

                    _process = null;
                    process.Dispose();
                }
                catch (Exception ex)
                {
                    Logger.LogError(ex, "Ошибка остановки Shadowsocks.");
                    return false;
                }
            }

            if (!string.IsNullOrWhiteSpace(configPath) && H_Config.DeleteConfig(configPath))
            {
                configPath = null;
            }

            return true;
        }

        /// <summary>
        /// Only that the process is alive, as SingBox_Kernel does.
        /// </summary>
        public static bool CheckConnection()
        {
            try
            {
                return _process != null && !_process.HasExited;
            }
            catch
            {
                return false;
            }
        }

        private static void CheckOutput(Process process, string? line)
        {
            if (string.IsNullOrWhiteSpace(line) || !ReferenceEquals(process, _process))
            {
                return;
            }

            if (line.Contains("FATAL", StringComparison.OrdinalIgnoreCase) ||
                line.Contains("ERROR", StringComparison.OrdinalIgnoreCase))
            {
                Logger.LogError("Ошибка sing-box (Shadowsocks): " + line);
            }
            else if (line.Contains("sing-box started", StringComparison.OrdinalIgnoreCase))
            {
                Logger.LogInformation("Shadowsocks подключен.");
            }
        }
    }
}
