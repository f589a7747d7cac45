/*
 * Stops, starts, restarts and changes the start mode of Windows services by name through
 * ServiceController, and each call opens and disposes its own controller. Every method catches any
 * exception, logs it with the service name and returns false, so callers only ever see a bool.
 * Stop, Start and Restart wait up to ten seconds for the target status and report whether it was
 * reached.
 */
using System;
using System.ServiceProcess;
using Microsoft.Extensions.Logging;
using EVRINO.BelsaTix.Infos.Corrections.Helpers;
using EVRINO.Belsatix.Common;

namespace EVRINO.BelsaTix.Infos.Corrections
{
    public static class Corr_Programms_Services
    {
        private static readonly Microsoft.Extensions.Logging.ILogger _log = AppLog.CreateLogger(typeof(Corr_Programms_Services));

        public static bool Stop(string ServiceName)
        {
            try
            {
                using (var serv = new ServiceController(ServiceName))
                {
                    serv.Stop();
                    // WaitForStatus throws when the ten-second wait runs out, which lands in the
                    // catch below, so a slow stop returns false instead of blocking longer.
                    serv.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 0, 10));
                    return serv.Status == ServiceControllerStatus.Stopped;
                }
            }
            catch (Exception ex)
            {
                _log.LogError(ex, "Не удалось остановить службу. ~ ServiceName='{ServiceName}'", ServiceName);
                return false;
            }
        }
        public static bool Start(string ServiceName)
        {
            try
            {
                using (var serv = new ServiceController(ServiceName))
                {
                    serv.Start();
                    serv.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 0, 10));
                    return serv.Status == ServiceControllerStatus.Running;
                }
            }
            catch (Exception ex)
            {
                _log.LogError(ex, "Не удалось запустить службу. ~ ServiceName='{ServiceName}'", ServiceName);
                return false;
            }
        }
        public static bool Restart(string ServiceName)
        {
            try
            {
                using (var serv = new System.ServiceProcess.ServiceController(ServiceName))
                {
                    // Status is read once here, so a service that is not Running (for example
                    // already Stopped) skips the stop and goes straight to Start.
                    if (serv.Status == ServiceControllerStatus.Running)
                    {
                        // Stop works through its own controller and waits up to ten seconds for
                        // the stopped state before Start is issued on this one.
                        Stop(ServiceName);
                    }
                    serv.Start();
                    serv.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 0, 10));
                    return serv.Status == ServiceControllerStatus.Running;
                }
            }
            catch (Exception ex)
            {
                _log.LogError(ex, "Не удалось перезапустить службу. ~ ServiceName='{ServiceName}'", ServiceName);
                return false;
            }
        }

        public static bool ChangeStartMode(string ServiceName, ServiceStartMode StartMode)
        {
            try
            {
                using (var serv = new System.ServiceProcess.ServiceController(ServiceName))
                {
                    // True means only that the helper returned without throwing, and any exception
                    // from it is logged below and yields false.
                    H_WinService.ChangeStartMode(serv, StartMode);
                    return true;
                }
            }
            catch (Exception ex)
            {
                _log.LogError(ex, $"Не удалось изменить тип запуска службы. ~ ServiceName='{ServiceName}' StartMode='{StartMode}'");
                return false;
            }
        }
    }
}
