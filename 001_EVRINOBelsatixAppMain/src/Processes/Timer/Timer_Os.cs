/*
 * Samples CPU load, CPU temperature, RAM load and disk load into AppDatas_Os in a loop with a
 * 5-second pause, raising Ev_Complete after each pass. Before looping, Start asks H_Driver to stop
 * the driver and logs when that reports success; the loop itself has no stop. CPU and RAM loads
 * are also appended to queues, while disk load keeps only the latest value.
 */
using EVRINO.Belsatix.App.Main.Common;
using EVRINO.BelsaTix.Infos.OsParams;
using EVRINO.Belsatix.App.Main.Helpers;
using Microsoft.Extensions.Logging;
using EVRINO.Belsatix.Common;

namespace EVRINO.Belsatix.App.Main.Processes.Timer
{
    public class Timer_Os
    {
        private readonly ILogger _log;
        private readonly BL_Context_OsParams _bl;

        public Timer_Os()
        {
            _log = AppLog.CreateLogger(GetType());
            _log.LogTrace("Constructor");
            _bl = new BL_Context_OsParams();
        }

        #region Events
        public event EventHandler Ev_Complete;
        #endregion

        public async void Start()
        {
            if (H_Driver.StopDriver()) _log.LogDebug($"Драйвер belsaTix.sys, был остановлен и раблокирован");

            while (true)
            {
                await Task.Run(MainAction);
                await Task.Delay(5000);
            }
        }

        private void MainAction()
        {
            DateTime _dtime_start = DateTime.Now;
            try
            {
                _log.LogDebug($"Start_Once {_dtime_start} {DateTime.Now.ToString("hh.mm.ss.ffffff")}");


                AppDatas_Os.Cpu_Load = _bl.Sysinfo_Cpu.Get_Cpu_Load();
                // The queue grows by one entry per pass; nothing in this class removes entries.
                AppDatas_Os.Cpu_Loads.Enqueue(AppDatas_Os.Cpu_Load);

                var cpuTempResult = AppVars.HardwaresData.GetCpuTemperature();
                double? cpuTemp = cpuTempResult.temp;
                // The temperature is the mean of the Prop_Temps values rounded to one decimal, so
                // 41.26 and 43.00 give 42.1. With no values, DefaultIfEmpty makes the mean 0 and
                // 50 is stored instead, as it is for any mean that rounds to 0.
                AppDatas_Os.Cpu_Temp =
                                        (decimal)Math.Round(
                                    AppVars.HardwaresData.Prop_Temps
                                    .ToList()
                                               .Select(x => x.Value)
                                            .DefaultIfEmpty(0)
                                      .Average(), 1) == 0 ? 50m : (decimal)Math.Round(AppVars.HardwaresData.Prop_Temps
                                       .ToList()
                                    .Select(x => x.Value)
                                  .DefaultIfEmpty(0)
                            .Average(), 1);


                AppDatas_Os.Ram_Load = _bl.Sysinfo_Ram.Get_Ram_Load();
                AppDatas_Os.Ram_Loads.Enqueue(AppDatas_Os.Ram_Load);


                AppDatas_Os.Disk_Load = _bl.Sysinfo_Disk.Get_Hdd_Load();

                Ev_Complete?.Invoke(this, new EventArgs());

                _log.LogDebug($"End {_dtime_start} {DateTime.Now.ToString("hh.mm.ss.ffffff")}");
            }
            catch (Exception ex)
            {
                // A failure skips the remaining readings and the event for that pass only; values
                // set earlier in the pass remain.
                _log.LogCritical(ex, "Ошибка в таймере OS");
            }

        }


    }
}
