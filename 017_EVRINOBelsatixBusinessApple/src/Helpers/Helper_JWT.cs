/*
 * Decodes the middle, payload segment of a dot-separated token into a dictionary; the signature
 * segment is not read. Any exception, including one from a null token, yields null.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;

namespace EVRINO.Belsatix.Business_Apple.Helpers
{
    public class Helper_JWT
    {
        public static Dictionary<string, object> DecodeJWT(string jwt)
        {
            try
            {
                string[] parts = jwt.Split('.');

                if (parts.Length != 3)
                {
                    throw new ArgumentException("Некорректный JWT-токен");
                }

                string tokenPayload = Base64UrlDecode(parts[1]);
                var payload = JsonSerializer.Deserialize<Dictionary<string, object>>(tokenPayload);
                return payload;
            }
            catch
            {
                return null;
            }
        }

        private static string Base64UrlDecode(string input)
        {
            string output = input.Replace('-', '+').Replace('_', '/');

            // Restores stripped padding: a 6-character segment (6 % 4 = 2) gets "==" to reach 8. A
            // remainder of 1 is left as is, fails to decode, and DecodeJWT then returns null.
            switch (output.Length % 4)
            {
                case 2: output += "=="; break;
                case 3: output += "="; break;
            }

            var bytes = Convert.FromBase64String(output);
            return Encoding.UTF8.GetString(bytes);
        }
    }
}
