using System;
using System.Web;

namespace EVRINO.Belsatix.Others.Sing_Box.Servers
{
    public class TrojanServer
    {
        public string Password { get; set; }
        public string Server { get; set; }
        public int ServerPort { get; set; }
        public string Type { get; set; }
        public string ServerName { get; set; }
        public string Fingerprint { get; set; }
        public string Security { get; set; }
        public string Path { get; set; }
        public string Host { get; set; }
        public string HeaderType { get; set; }

        /// <summary>
        /// The prefix check is case-sensitive. Password is the raw user info with percent escapes
        /// kept. Security defaults to "tls" and Type to "tcp". Other fields are null when absent.
        /// Query values are decoded, with '+' read as a space.
        /// </summary>
        public static TrojanServer Parse(string url)
        {
            if (!url.StartsWith("trojan://"))
                throw new ArgumentException("Invalid Trojan URL");

            var uri = new Uri(url);
            var query = HttpUtility.ParseQueryString(uri.Query);

            return new TrojanServer
            {
                Password = uri.UserInfo,
                Server = uri.Host,
                ServerPort = uri.Port,
                Security = query["security"] ?? "tls",
                Type = query["type"] ?? "tcp",
                HeaderType = query["headerType"],
                Path = query["path"],
                Host = query["host"],
                ServerName = query["sni"],
                Fingerprint = query["fp"],
            };
        }
    }
}
