/*
 * Generates the PKCE code verifier, the state value and a device id once per instance, and keeps
 * the client credentials the authenticator sends.
 */
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace EVRINO.Belsatix.Business_Yandex
{
    internal class Yandex_Context
    {
        public string Device_Id { get; private set; }
        public string Prompt { get; set; }
        public readonly string Client_Id = "YOUR_CLIENT_ID";
        public readonly string Client_Secret = "YOUR_CLIENT_SECRET";

        public string Code_Verifier { get; private set; }
        public string State { get; private set; }
        public DateTime Access_Date { get; private set; }

        public Yandex_Context(string prompt = "1")
        {
            // 32 random bytes give a 64-character uppercase hex string, which is within the 43–128
            // characters PKCE allows.
            Code_Verifier = Convert.ToHexString(RandomNumberGenerator.GetBytes(32));
            State = Guid.NewGuid().ToString();
            // Equals DateTime.MinValue.
            Access_Date = new DateTime();

            // Hashes the host name with MD5 into 32 hex characters, so every instance on one
            // machine sends the same device id.
            Device_Id = CreateSHA256(Dns.GetHostName());
            Prompt = prompt;
        }

        private string CreateSHA256(string input)
        {
            MD5 md5 = MD5.Create();
            byte[] bytes = Encoding.ASCII.GetBytes(input);

            return Convert.ToHexString(md5.ComputeHash(bytes));
        }
    }
}
