using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace EVRINO.Crypto_Core
{
    /// <summary>
    /// Простая обертка для хэширования MD5
    /// </summary>
    public static class EVRINO_MD5
    {
      /// <summary>
      /// Возвращает хэш-сумму файла, размещеннного в указанном пути Path.
      /// </summary>
      /// <param name="Path"> Путь к файлу </param>
      /// <param name="FlagDebug"> Флаг для перехвата исключений </param>
      /// <returns> Хэш-сумма файла </returns>
      public static string GetHash_ByFilePath(string Path, bool FlagDebug = false)
        {
            // File.Exists is also false for a null or empty path or an inaccessible location.
            // FlagDebug then decides between an exception and null.
            if (!File.Exists(Path))
            {
                if (FlagDebug)
                {
                    throw new FileNotFoundException("По переданному пути файла Path='" + Path + "' файл не обнаружен");
                }
                else
                {
                    return null;
                }
            }

            try
            {
                using (MD5 MD5Obj = MD5.Create())
                {
                    using (FileStream Str = File.OpenRead(Path))
                    {
                        // Lowercase hex, 32 chars for the 16-byte digest.
                        return Convert.ToHexString(MD5Obj.ComputeHash(Str)).ToLower();
                    }
                }
            }
            catch
            {
                if (FlagDebug) { throw; }
                else
                {
                    return null;
                }
            }
        }


      /// <summary>
      /// String с захэшированными данными
      /// </summary>
      /// <param name="Input"> Данные для хэширования </param>
      /// <returns> String с захэшированными данными </returns>
      public static string GetHash_ByString(string Input)
        {
            byte[] HashData = MD5.HashData(Encoding.UTF8.GetBytes(Input));
            // Uppercase hex, unlike GetHash_ByFilePath, so the two outputs match only
            // case-insensitively. A null Input throws.
            return Convert.ToHexString(HashData);
        }
    }
}
