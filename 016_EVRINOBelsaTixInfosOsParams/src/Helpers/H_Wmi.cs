using System.Management;
using Microsoft.Extensions.Logging;
using EVRINO.Belsatix.Common;

namespace EVRINO.BelsaTix.Infos.OsParams.Helpers
{
    /// <summary>
    /// Запросы WMI (root\cimv2) для классов Sysinfo_*.
    /// </summary>
    internal static class H_Wmi
    {
        private static readonly ILogger _log = AppLog.CreateLogger(typeof(H_Wmi));

        /// <summary>
        /// The non-empty values of one property over every object the query returns, as trimmed
        /// text. A failed query is logged and gives an empty list.
        /// </summary>
        public static List<string> GetValues(string Wql, string Property)
        {
            var list = new List<string>();
            try
            {
                using var searcher = new ManagementObjectSearcher(Wql);
                foreach (var obj in searcher.Get())
                {
                    using (obj)
                    {
                        var val = obj[Property]?.ToString()?.Trim();
                        if (!string.IsNullOrEmpty(val)) list.Add(val);
                    }
                }
            }
            catch (Exception ex)
            {
                _log.LogError(ex, "Ошибка запроса WMI ~ {Wql}", Wql);
            }
            return list;
        }
    }
}
