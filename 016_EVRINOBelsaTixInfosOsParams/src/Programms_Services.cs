using System.Management;
using System.ServiceProcess;
using Microsoft.Extensions.Logging;
using EVRINO.Belsatix.Common;
using EVRINO.BelsaTix.Infos.OsParams.Definitions;
using EVRINO.BelsaTix.Infos.OsParams.Helpers;

namespace EVRINO.BelsaTix.Infos.OsParams
{
    /// <summary>
    /// Службы ПК (ServiceController, описание из WMI Win32_Service).
    /// </summary>
    public static class Programms_Services
    {
        private static readonly ILogger _log = AppLog.CreateLogger(typeof(Programms_Services));

        /// <summary>
        /// Services of this machine. ServiceName, when given, keeps only those whose system or
        /// display name contains it (any case); Flag_OnlyRunning keeps only running ones. The ID
        /// comes from the service name, so a row keeps it between refreshes.
        /// </summary>
        public static List<CProgramm_Service> GetList(string? ServiceName, bool Flag_OnlyRunning)
        {
            var list = new List<CProgramm_Service>();
            var descriptions = GetDescriptions();

            foreach (var serv in ServiceController.GetServices())
            {
                using (serv)
                {
                    try
                    {
                        if (ServiceName != null
                            && !serv.ServiceName.Contains(ServiceName, StringComparison.OrdinalIgnoreCase)
                            && !serv.DisplayName.Contains(ServiceName, StringComparison.OrdinalIgnoreCase))
                            continue;

                        var status = serv.Status;
                        if (Flag_OnlyRunning && status != ServiceControllerStatus.Running) continue;

                        var startType = serv.StartType;
                        list.Add(new CProgramm_Service
                        {
                            ID = H_StableId.Get(serv.ServiceName),
                            ServiceName = serv.ServiceName,
                            DisplayName = serv.DisplayName,
                            Description = descriptions.TryGetValue(serv.ServiceName, out var d) ? d : "",
                            CurrentStatus = GetStatus_Str(status),
                            Flag_IsRunning = status == ServiceControllerStatus.Running,
                            RunType = startType,
                            RunType_Str = GetRunType_Str(startType)
                        });
                    }
                    catch (Exception ex)
                    {
                        _log.LogError(ex, "Не удалось прочитать службу ~ ServiceName='{ServiceName}'", serv.ServiceName);
                    }
                }
            }

            return list;
        }

        private static Dictionary<string, string> GetDescriptions()
        {
            var dict = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            try
            {
                using var searcher = new ManagementObjectSearcher("SELECT Name, Description FROM Win32_Service");
                foreach (var obj in searcher.Get())
                {
                    using (obj)
                    {
                        if (obj["Name"] is string name)
                            dict[name] = obj["Description"]?.ToString() ?? "";
                    }
                }
            }
            catch (Exception ex)
            {
                _log.LogError(ex, "Не удалось получить описания служб из WMI");
            }
            return dict;
        }

        private static string GetStatus_Str(ServiceControllerStatus Status) => Status switch
        {
            ServiceControllerStatus.Running => "Выполняется",
            ServiceControllerStatus.Stopped => "Остановлена",
            ServiceControllerStatus.Paused => "Приостановлена",
            ServiceControllerStatus.StartPending => "Запускается",
            ServiceControllerStatus.StopPending => "Останавливается",
            ServiceControllerStatus.ContinuePending => "Возобновляется",
            ServiceControllerStatus.PausePending => "Приостанавливается",
            _ => Status.ToString()
        };

        private static string GetRunType_Str(ServiceStartMode Mode) => Mode switch
        {
            ServiceStartMode.Automatic => "Автоматически",
            ServiceStartMode.Manual => "Вручную",
            ServiceStartMode.Disabled => "Отключена",
            ServiceStartMode.Boot => "Загрузка",
            ServiceStartMode.System => "Система",
            _ => Mode.ToString()
        };
    }
}
