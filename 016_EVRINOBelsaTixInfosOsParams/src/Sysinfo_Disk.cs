using System.Diagnostics;
using System.Management;
using Microsoft.Extensions.Logging;
using EVRINO.Belsatix.Common;
using EVRINO.BelsaTix.Infos.OsParams.Common;
using EVRINO.BelsaTix.Infos.OsParams.Definitions;

namespace EVRINO.BelsaTix.Infos.OsParams
{
    /// <summary>
    /// Диски: логические диски (DriveInfo), их физический диск и тип (WMI), загрузка (счетчик
    /// производительности).
    /// </summary>
    public class Sysinfo_Disk
    {
        private static readonly ILogger _log = AppLog.CreateLogger(typeof(Sysinfo_Disk));

        private PerformanceCounter? _counter;

        /// <summary>
        /// Ready local and removable drives with a size. Sizes are GB rounded to two places, and
        /// Size_Uzed is Size minus Size_Free after rounding, so the two add up to Size exactly.
        /// PhyzicalName is the model of the physical disk (as the hardware sensors name it),
        /// DiskType SSD/HDD where Windows knows it.
        /// </summary>
        public static List<CDiskInfo> GetDisks()
        {
            var list = new List<CDiskInfo>();
            var osRoot = Path.GetPathRoot(Environment.SystemDirectory);

            foreach (var drive in DriveInfo.GetDrives())
            {
                try
                {
                    if (drive.DriveType != DriveType.Fixed && drive.DriveType != DriveType.Removable) continue;
                    if (!drive.IsReady || drive.TotalSize <= 0) continue;

                    var size = Math.Round(drive.TotalSize / Consts_OsParams.Gb_Bytes_Size, 2);
                    var free = Math.Round(drive.TotalFreeSpace / Consts_OsParams.Gb_Bytes_Size, 2);
                    var (phyzical, mediaType) = GetPhyzicalDisk(drive.Name);

                    list.Add(new CDiskInfo
                    {
                        Name = drive.Name,
                        RootDir = drive.RootDirectory.FullName,
                        Label = drive.VolumeLabel,
                        FileSystem = drive.DriveFormat,
                        DiskType = mediaType ?? (drive.DriveType == DriveType.Removable ? "Съемный диск" : "Локальный диск"),
                        PhyzicalName = phyzical,
                        Size = size,
                        Size_Free = free,
                        Size_Uzed = size - free,
                        Size_Free_Quota = Math.Round(drive.AvailableFreeSpace / Consts_OsParams.Gb_Bytes_Size, 2),
                        Size_Free_Persent = Math.Round((decimal)drive.TotalFreeSpace / drive.TotalSize * 100, 2),
                        IsOsDisk = !string.IsNullOrEmpty(osRoot) && string.Equals(drive.Name, osRoot, StringComparison.OrdinalIgnoreCase)
                    });
                }
                catch (Exception ex)
                {
                    _log.LogError(ex, "Не удалось прочитать диск ~ {Name}", drive.Name);
                }
            }

            return list;
        }

        /// <summary>
        /// Total disk load in percent (100 minus the idle time of all physical disks) since the
        /// previous call on this instance. A failed read is logged and gives 0.
        /// </summary>
        public byte Get_Hdd_Load()
        {
            try
            {
                _counter ??= new PerformanceCounter("PhysicalDisk", "% Idle Time", "_Total");
                return (byte)Math.Clamp(Math.Round(100 - _counter.NextValue()), 0, 100);
            }
            catch (Exception ex)
            {
                _log.LogError(ex, "Не удалось получить загрузку диска");
                return 0;
            }
        }

        /// <summary>
        /// Model of the physical disk under a drive (Win32_LogicalDisk → partition → disk drive)
        /// and its media type from the storage WMI (MSFT_PhysicalDisk). "" and null when unknown.
        /// </summary>
        private static (string Phyzical, string? MediaType) GetPhyzicalDisk(string DriveName)
        {
            try
            {
                var deviceId = DriveName.TrimEnd('\\');
                using var partitions = new ManagementObjectSearcher(
                    $"ASSOCIATORS OF {{Win32_LogicalDisk.DeviceID='{deviceId}'}} WHERE AssocClass = Win32_LogicalDiskToPartition");
                foreach (var partition in partitions.Get())
                {
                    using (partition)
                    using (var drives = new ManagementObjectSearcher(
                        $"ASSOCIATORS OF {{Win32_DiskPartition.DeviceID='{partition["DeviceID"]}'}} WHERE AssocClass = Win32_DiskDriveToDiskPartition"))
                    {
                        foreach (var disk in drives.Get())
                        {
                            using (disk)
                            {
                                return (disk["Model"]?.ToString()?.Trim() ?? "", GetMediaType(disk["Index"]?.ToString()));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _log.LogError(ex, "Не удалось определить физический диск ~ {Name}", DriveName);
            }
            return ("", null);
        }

        private static string? GetMediaType(string? DiskIndex)
        {
            if (DiskIndex == null) return null;
            using var searcher = new ManagementObjectSearcher(@"root\Microsoft\Windows\Storage",
                $"SELECT MediaType FROM MSFT_PhysicalDisk WHERE DeviceId = '{DiskIndex}'");
            foreach (var obj in searcher.Get())
            {
                using (obj)
                {
                    return Convert.ToInt32(obj["MediaType"]) switch
                    {
                        3 => "HDD",
                        4 => "SSD",
                        5 => "SCM",
                        _ => null
                    };
                }
            }
            return null;
        }
    }
}
