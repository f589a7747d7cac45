using System;
using System.Web;

namespace EVRINO.Belsatix.Others.Sing_Box.Servers
{
    public class VlessServer
    {
        public string Uuid { get; set; }
        public string Server { get; set; }
        public int Server_port { get; set; }
        public string Type { get; set; }
        public string Server_name { get; set; }
        public string Fingerprint { get; set; }
        public string Public_key { get; set; }
        public string Short_id { get; set; }
        public string Security { get; set; }

        public static VlessServer Parse(string url)
        {
            if (!url.StartsWith("vless://"))
                throw new ArgumentException("Invalid VLESS URL");

            var uri = new Uri(url);
            var query = HttpUtility.ParseQueryString(uri.Query);

            // A missing security, type or fp falls back to "reality", "tcp" or "random", while
            // pbk, sni and sid stay null. A link carrying only ?pbk=K yields Security "reality",
            // Fingerprint "random" and Public_key "K".
            return new VlessServer
            {
                Uuid = uri.UserInfo,
                Server = uri.Host,
                Server_port = uri.Port,
                Public_key = query["pbk"],
                Security = query["security"] ?? "reality",
                Type = query["type"] ?? "tcp",
                Fingerprint = query["fp"] ?? "random",
                Server_name = query["sni"],
                Short_id = query["sid"],
            };
        }
    }
}
