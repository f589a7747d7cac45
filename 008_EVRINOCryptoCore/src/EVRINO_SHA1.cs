using System;
using System.Text;
using System.Security.Cryptography;

namespace EVRINO.Crypto_Core
{
    /// <summary>
    /// Простая обертка для хэширования SHA1
    /// </summary>
    public static class EVRINO_SHA1
    {
        /// <summary>
        /// Хэш SHA1
        /// </summary>
        /// <param name="InputString"> Данные для хэширования </param>
        /// <param name="DebugFlag"> Флаг для перехвата исключения </param>
        /// <returns> Захэшированная строка </returns>
        public static string GetSHA1(string InputString, bool DebugFlag = false)
        {
            string SHA1Str = "";

            try
            {
                SHA1 SHA1Obj = SHA1.Create();
                UTF8Encoding Enc = new UTF8Encoding();
                byte[] Arr = Enc.GetBytes(InputString);
                SHA1Obj.ComputeHash(Arr);
                // Hash holds the 20-byte digest from ComputeHash. Base64 turns it into 28 chars,
                // not hex like EVRINO_MD5.
                if (SHA1Obj != null && SHA1Obj.Hash != null) SHA1Str = Convert.ToBase64String(SHA1Obj.Hash);
            }
            catch
            {
                // A null InputString throws in GetBytes, and without DebugFlag that becomes an
                // empty string.
                if (DebugFlag) { throw; }
                else
                {
                    return "";
                }
            }

            return SHA1Str;
        }
    }
}
