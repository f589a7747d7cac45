using System;
using System.Collections.Generic;
using System.Linq;

namespace EVRINO.Belsatix.Others.Sing_Box.Helpers
{
    public static class H_Url
    {
        /// <summary>
        /// The host of each entry, for absolute URLs ("https://api.host/path") and bare hosts
        /// ("host", "host:8080", "host/path") alike. Blank and unreadable entries are skipped,
        /// repeats dropped; a null list gives an empty one.
        /// </summary>
        public static List<string> GetHostList(List<string>? urlsOrHosts)
        {
            var hosts = new List<string>();

            foreach (string entry in urlsOrHosts ?? [])
            {
                if (string.IsNullOrWhiteSpace(entry))
                    continue;

                string value = entry.Trim();
                if (!value.Contains("://"))
                    value = "http://" + value;

                if (Uri.TryCreate(value, UriKind.Absolute, out var uri) && !string.IsNullOrEmpty(uri.Host))
                    hosts.Add(uri.IdnHost);
            }

            return hosts.Distinct(StringComparer.OrdinalIgnoreCase).ToList();
        }

        /// <summary>
        /// True only for a dotted IPv4 address: four decimal parts 0..255.
        /// </summary>
        public static bool CheckIfCorrectIP(string ip)
        {
            string[] parts = (ip ?? "").Trim().Split('.');

            return parts.Length == 4 &&
                parts.All(x => x.Length is > 0 and <= 3 && x.All(char.IsAsciiDigit) && int.Parse(x) <= 255);
        }
    }
}
