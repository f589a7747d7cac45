using System;
using System.Text;
using System.Web;

namespace EVRINO.Belsatix.Others.Sing_Box.Servers
{
    public class ShadowsocksServer
    {
        public string Server { get; set; }
        public int Server_port { get; set; }
        public string Method { get; set; }
        public string Password { get; set; }
        public string Plugin { get; set; }
        public string Plugin_opts { get; set; }

        /// <summary>
        /// Reads both link forms: SIP002 "ss://userinfo@host:port/?plugin=...#name", where userinfo
        /// is base64url of "method:password" or, percent-encoded, the pair itself; and the older
        /// "ss://base64(method:password@host:port)#name". Returns null for anything else, or when
        /// the method, password, host or port is missing.
        /// </summary>
        public static ShadowsocksServer? GetServer(string ssUrl)
        {
            if (string.IsNullOrWhiteSpace(ssUrl) || !ssUrl.StartsWith("ss://", StringComparison.OrdinalIgnoreCase))
                return null;

            string body = ssUrl.Trim()[5..];
            int hash = body.IndexOf('#');
            if (hash >= 0)
                body = body[..hash];

            string userInfo;
            string hostPart;
            int at = body.LastIndexOf('@');
            if (at >= 0)
            {
                userInfo = Uri.UnescapeDataString(body[..at]);
                if (!userInfo.Contains(':'))
                    userInfo = DecodeBase64(userInfo);
                hostPart = body[(at + 1)..];
            }
            else
            {
                string decoded = DecodeBase64(body);
                at = decoded?.LastIndexOf('@') ?? -1;
                if (at < 0)
                    return null;
                userInfo = decoded[..at];
                hostPart = decoded[(at + 1)..];
            }

            int colon = userInfo?.IndexOf(':') ?? -1;
            if (colon <= 0 || colon == userInfo.Length - 1)
                return null;

            if (!Uri.TryCreate("ss://" + hostPart, UriKind.Absolute, out var uri) ||
                string.IsNullOrEmpty(uri.Host) || uri.Port < 1 || uri.Port > 65535)
                return null;

            // plugin=name;opt1;opt2: the name, then its options as the kernel takes them.
            string plugin = HttpUtility.ParseQueryString(uri.Query)["plugin"];
            int semicolon = plugin?.IndexOf(';') ?? -1;

            return new ShadowsocksServer
            {
                Method = userInfo[..colon],
                Password = userInfo[(colon + 1)..],
                Server = uri.IdnHost,
                Server_port = uri.Port,
                Plugin = semicolon < 0 ? plugin : plugin[..semicolon],
                Plugin_opts = semicolon < 0 ? null : plugin[(semicolon + 1)..]
            };
        }

        /// <summary>
        /// Standard or URL-safe base64, padding optional; null when it is not base64.
        /// </summary>
        private static string DecodeBase64(string value)
        {
            string s = value.Trim().Replace('-', '+').Replace('_', '/');
            s = s.PadRight(s.Length + (4 - s.Length % 4) % 4, '=');
            try
            {
                return Encoding.UTF8.GetString(Convert.FromBase64String(s));
            }
            catch (FormatException)
            {
                return null;
            }
        }
    }
}
