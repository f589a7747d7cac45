using EVRINO.BelsaTix.Infos.OsParams;

namespace EVRINO.Belsatix.App.Main.Helpers;

/// <summary>
/// Writes the machine's OS, processor, memory and disks to the log at start, so that a log sent
/// to support tells what the program ran on.
/// </summary>
public static class H_SystemInfoLogger
{
    private static readonly ILogger _log = AppLog.CreateLogger(typeof(H_SystemInfoLogger));

    /// <summary>
    /// Runs in the App constructor: a failure is only logged, the start goes on.
    /// </summary>
    public static void LogSystemInfo()
    {
        try
        {
            _log.LogInformation("ОС: {Os}, {Bit}", Sysinfo_Os.Get_OS_FullName(), Sysinfo_Os.Get_OS_Bit());
            _log.LogInformation("Процессор: {Cpu}, ядер: {Cores}", Sysinfo_Cpu.Get_CPU_Name(), Sysinfo_Cpu.Get_CPU_Cores());
            _log.LogInformation("ОЗУ: {Ram} Гб", Sysinfo_Ram.Get_RAM_Capacity_GB());
            foreach (var disk in Sysinfo_Disk.GetDisks())
            {
                _log.LogInformation("Диск {Name} ({DiskType}, {FileSystem}{OsDisk}): {Size} Гб, свободно {Free} Гб ({FreePersent}%)",
                    disk.Name, disk.DiskType, disk.FileSystem, disk.IsOsDisk ? ", системный" : "", disk.Size, disk.Size_Free, disk.Size_Free_Persent);
            }
        }
        catch (Exception ex)
        {
            _log.LogError(ex, "Не удалось получить сведения о системе");
        }
    }
}
