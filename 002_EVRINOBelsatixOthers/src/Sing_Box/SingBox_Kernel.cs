/*
 * Keeps at most one tracked sing-box process and reports its state through two static events.
 * Start and Start_Trojan each build a config from a connection link, write it to a temp file
 * through H_Config and launch an executable on that file. Stop kills the tracked process, deletes
 * the config and clears the tag. All state is static and shared by every caller: the process, the
 * config path and the link it was started with. CheckOutput watches the process output and raises
 * OnConnected or OnFailed.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using EVRINO.Belsatix.Common;
using EVRINO.Belsatix.Others.Sing_Box.ConfigBuilder;
using EVRINO.Belsatix.Others.Sing_Box.Helpers;

namespace EVRINO.Belsatix.Others.Sing_Box
{
    public class SingBox_Kernel
    {
        #region Events

        /// <summary>
        /// Raised with the stored link when an output line from the current process contains
        /// "sing-box started". Handlers run on the thread that reads process output.
        /// </summary>
        public static event Action<string> OnConnected;

        /// <summary>
        /// Raised with a message for launch, stop and config-deletion failures, and for output
        /// lines containing FATAL or ERROR.
        /// </summary>
        public static event Action<string> OnFailed;

        #endregion

        #region Define

        /// <summary>
        /// Only the process stored here counts as current; CheckOutput drops lines from any other
        /// process.
        /// </summary>
        private static System.Diagnostics.Process? _singBoxProcess;

        private static string? _currentServerTag;

        private static string? configPath;

        #endregion

        public static bool Start(string ConnectionString, List<string> UrlExceprions = null, List<string> IpExceptions = null)
        {
            try
            {
                // The executable is copied and the firewall step runs only when the sing-box
                // folder, relative to the working directory, does not exist yet. An existing
                // folder is used as is.
                if (!Directory.Exists("sing-box"))
                {
                    Directory.CreateDirectory("sing-box");

                    H_SingBox.CopyResource(@"sing-box\sing-box.exe", Resource.sing_box);

                    H_SingBox.AllowSingBoxThrouFirewall();
                }

                // The result of Stop is ignored here, so a previous process that fails to exit
                // does not block this start.
                Stop();

                string ConfigBox = SingBoxConfigBuilder.BuildFromUrl(ConnectionString, H_Url.GetHostList(UrlExceprions), IpExceptions);

                configPath = H_Config.GenerateConfig(ConfigBox);
                if (string.IsNullOrWhiteSpace(configPath))
                {
                    return false;
                }

                var psi = new ProcessStartInfo
                {
                    FileName = @"sing-box\sing-box.exe",
                    Arguments = "run -c \"" + configPath + "\"",
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    UseShellExecute = false,
                    WindowStyle = ProcessWindowStyle.Hidden,
                    Verb = "runas"
                };

                // The process is stored before it starts because CheckOutput compares each sender
                // against this field. Its very first lines are then accepted.
                _singBoxProcess = new Process { StartInfo = psi };

                _singBoxProcess.OutputDataReceived += (s, e) =>
                    CheckOutput((Process)s, e.Data);

                _singBoxProcess.ErrorDataReceived += (s, e) =>
                    CheckOutput((Process)s, e.Data);

                try
                {
                    _singBoxProcess.Start();
                }
                catch
                {
                    // A failed launch clears the field and rethrows to the outer catch. That catch
                    // raises OnFailed and deletes the config.
                    _singBoxProcess.Dispose();
                    _singBoxProcess = null;
                    throw;
                }

                _singBoxProcess.BeginOutputReadLine();
                _singBoxProcess.BeginErrorReadLine();

                _currentServerTag = ConnectionString;

                return true;
            }
            catch(Exception ex)
            {
                OnFailed?.Invoke("Ошибка запуска: " + ex.Message);

                if(configPath != null)
                {
                    H_Config.DeleteConfig(configPath);
                }

                return false;
            }
        }

        public static bool Start_Trojan(
            string ConnectionString,
            List<string>? UrlExceprions = null,
            List<string>? IpExceptions = null)
        {
            try
            {
                // Unlike Start, this method stops when the previous process cannot be ended,
                // because Stop then leaves that process and its config in place.
                if (!Stop())
                {
                    OnFailed?.Invoke("Не удалось остановить предыдущий sing-box.");
                    return false;
                }

                string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
                string helperDirectory = Path.Combine(baseDirectory, "sing-box-trojan");
                string executablePath = Path.Combine(helperDirectory, "sing-box-trojan.exe");

                Directory.CreateDirectory(helperDirectory);

                if (!File.Exists(executablePath))
                {
                    H_SingBox.CopyResource(
                        @"sing-box-trojan\sing-box-trojan.exe",
                        Resource.sing_box_trojan);
                }

                // Checked again after the copy, because the copy is given a relative path. This
                // makes sure the exe exists at the absolute path that is launched.
                if (!File.Exists(executablePath))
                {
                    throw new FileNotFoundException(
                        "Не найден sing-box-trojan.exe.",
                        executablePath);
                }

                string ConfigBox = SingBoxConfigBuilder.BuildFromUrl(ConnectionString, H_Url.GetHostList(UrlExceprions), IpExceptions);

                if (string.IsNullOrWhiteSpace(ConfigBox))
                {
                    return false;
                }

                configPath = H_Config.GenerateConfig(ConfigBox);

                if (string.IsNullOrWhiteSpace(configPath))
                {
                    return false;
                }

                return StartProcess(executablePath, ConnectionString);
            }
            catch (Exception ex)
            {
                OnFailed?.Invoke(
                    "Ошибка запуска Trojan через sing-box: " + ex.Message);
                // Stop ends any process already started and removes the config written so far.
                Stop();

                return false;
            }
        }

        /// <summary>
        /// Launches the executable on configPath, which must already be set. The process is
        /// recorded as current only after it has started.
        /// </summary>
        private static bool StartProcess(string executablePath, string connectionString)
        {
            if (string.IsNullOrWhiteSpace(configPath))
            {
                throw new InvalidOperationException(
                    "Путь к конфигурации не задан.");
            }

            var psi = new ProcessStartInfo
            {
                FileName = executablePath,
                Arguments = "run -c \"" + Path.GetFullPath(configPath) + "\"",
                WorkingDirectory = Path.GetDirectoryName(executablePath),
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                CreateNoWindow = true
            };

            var process = new Process
            {
                StartInfo = psi
            };

            process.OutputDataReceived += delegate(object sender, DataReceivedEventArgs args)
            {
                CheckOutput(process, args.Data);
            };

            process.ErrorDataReceived += delegate(object sender, DataReceivedEventArgs args)
            {
                CheckOutput(process, args.Data);
            };

            if (!process.Start())
            {
                process.Dispose();

                throw new InvalidOperationException(
                    "Не удалось запустить sing-box.");
            }

            _currentServerTag = connectionString;
            // Both fields are set before output reading begins, since no output events fire until
            // BeginOutputReadLine. Otherwise early lines would fail CheckOutput's reference check.
            _singBoxProcess = process;

            process.BeginOutputReadLine();
            process.BeginErrorReadLine();

            return true;
        }

        public static bool Stop()
        {
            Process? process = _singBoxProcess;

            if (process != null)
            {
                try
                {
                    // Kill is followed by a wait of at most 5000 ms. On timeout the method returns
                    // false and keeps the process, config path and tag, so a later Stop can try
                    // again.
                    if (!process.HasExited)
                    {
                        process.Kill();

                        if (!process.WaitForExit(5000))
                        {
                            OnFailed?.Invoke(
                                "sing-box не завершился за 5 секунд.");
                            return false;
                        }
                    }

                    _singBoxProcess = null;
                    process.Dispose();
                }
                catch (Exception ex)
                {
                    OnFailed?.Invoke(
                        "Ошибка остановки sing-box: " + ex.Message);
                    return false;
                }
            }

            // The config is removed only once the process is gone or when there was none. With no
            // process at all, Stop still returns true.
            if (!string.IsNullOrWhiteSpace(configPath))
            {
                try
                {
                    H_Config.DeleteConfig(configPath);
                    configPath = null;
                }
                catch (Exception ex)
                {
                    OnFailed?.Invoke(
                        "Не удалось удалить конфигурацию: " + ex.Message);
                }
            }

            _currentServerTag = null;
            return true;
        }

        /// <summary>
        /// Returns true only while a tracked process exists and has not exited. Any exception from
        /// HasExited is reported as not connected.
        /// </summary>
        public static bool CheckConnection()
        {
            try
            {
                return _singBoxProcess != null && !_singBoxProcess.HasExited;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Classifies one output line. Blank lines and lines from a process that is not current are
        /// ignored. "sing-box started" is checked before the error words. FATAL and ERROR match
        /// case-insensitively anywhere in the line, so "error" inside a longer word also raises
        /// OnFailed.
        /// </summary>
        private static void CheckOutput(Process process, string? line)
        {
            if (string.IsNullOrWhiteSpace(line) || !ReferenceEquals(process, _singBoxProcess))
            {
                return;
            }

            if (line.Contains("sing-box started", StringComparison.OrdinalIgnoreCase))
            {
                OnConnected?.Invoke(_currentServerTag ?? "");
                return;
            }

            if (line.Contains("FATAL", StringComparison.OrdinalIgnoreCase) ||
                line.Contains("ERROR", StringComparison.OrdinalIgnoreCase))
            {
                OnFailed?.Invoke("Ошибка sing-box: " + line);
            }
        }
    }
}
