using System;
using System.Web;

namespace EVRINO.Belsatix.Others.Sing_Box.Servers
{
    public class HystriaServer
    {
        public string Uuid { get; set; }
        public string Server { get; set; }
        public int Server_port { get; set; }
        public string Auth { get; set; }
        public bool? Fastopen { get; set; }
        public bool? Insecure { get; set; }

        /// <summary>
        /// The prefix check is case-sensitive. Uuid is the raw user info, not percent-decoded.
        /// Fastopen and Insecure are true only for "1" and are never null. Port is -1 when the link
        /// has none.
        /// </summary>
        public static HystriaServer Parse(string url)
        {
            if (!url.StartsWith("hysteria://"))
                throw new ArgumentException("Invalid hysteria URL");

            var uri = new Uri(url);
            var query = HttpUtility.ParseQueryString(uri.Query);

            return new HystriaServer
            {
                Uuid = uri.UserInfo,
                Server = uri.Host,
                Server_port = uri.Port,
                Fastopen = query["fastopen"] == "1",
                Insecure = query["insecure"] == "1",
                Auth = query["auth"]
            };
        }
    }
}
