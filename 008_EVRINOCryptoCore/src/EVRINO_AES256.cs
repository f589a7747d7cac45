using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace EVRINO.Crypto_Core
{
    /// <summary>
    /// Простая обертка для AES256 шифрования/дешифрования
    /// </summary>
    public class EVRINO_AES256
    {
        /// <summary>
        /// Both arrays are fixed at construction and reused on every call, so the decrypting
        /// instance needs the same Key and IV.
        /// </summary>
        private readonly byte[] _key;
        private readonly byte[] _iv;

      /// <summary>
      /// Создает новый экземпляр класса на основе ключа и инициализационного вектора
      /// </summary>
      /// <param name="Key"> Ключ для шифрования </param>
      /// <param name="IV"> Вектор инициализации </param>
        public EVRINO_AES256(string Key, string IV)
        {
            if (string.IsNullOrWhiteSpace(Key))
            {
                throw new ArgumentNullException(nameof(Key), "Не указан ключ");
            }

            // For ASCII text each char encodes to one byte, so 32 chars give the 32-byte key
            // AES-256 requires.
            if (Key.Length != 32)
            {
                throw new ArgumentOutOfRangeException(nameof(Key), "Количество символов Key должно быть 32");
            }

            if (string.IsNullOrWhiteSpace(IV))
            {
                throw new ArgumentNullException(nameof(IV), "Не указан IV");
            }

            // 16 chars give 16 bytes, the AES block size CBC needs for the IV.
            if (IV.Length != 16)
            {
                throw new ArgumentOutOfRangeException(nameof(IV), "Количество символов IV должно быть 16");
            }

            _key = Encoding.ASCII.GetBytes(Key);
            _iv = Encoding.ASCII.GetBytes(IV);
        }

        /// <summary>
        /// Зашифрованные данные
        /// </summary>
        /// <param name="SourceText"> Данные для шифрования </param>
        /// <returns>Зашифрованный массива байт</returns>
        public byte[] EncryptStringToBytes_Aes(string SourceText)
        {
            // Check arguments.
            if (string.IsNullOrWhiteSpace(SourceText))
            {
                throw new ArgumentNullException(nameof(SourceText), "Задана пустая строка для шифрования");
            }

            byte[] encrypted;

            // Create an Aes object with the specified key and IV.
            using (Aes AesAlg = Aes.Create())
            {
                // KeySize must be set before Key, because changing KeySize discards the current
                // key and would drop _key.
                AesAlg.KeySize = 256;
                AesAlg.Key = _key;
                AesAlg.IV = _iv;
                // Encrypt and decrypt must keep the same key, IV, padding and mode, or decryption
                // fails or yields wrong text.
                AesAlg.Padding = PaddingMode.PKCS7;
                AesAlg.Mode = CipherMode.CBC;

                ICryptoTransform CryptoTransfor = AesAlg.CreateEncryptor(AesAlg.Key, AesAlg.IV);

                // Create the streams used for encryption.
                using (MemoryStream MemoryStr = new MemoryStream())
                {
                    using (CryptoStream CryptoStr = new CryptoStream(MemoryStr, CryptoTransfor, CryptoStreamMode.Write))
                    {
                        // Disposing the writer also disposes the CryptoStream, which writes the
                        // final padded block.
                        using (StreamWriter StreamWr = new StreamWriter(CryptoStr))
                        {
                            //Write all data to the stream.
                            StreamWr.Write(SourceText);
                        }

                        // Read only after the writer is disposed so the last block is included.
                        // PKCS7 rounds up to whole blocks: 5 bytes give 16, exactly 16 give 32.
                        encrypted = MemoryStr.ToArray();
                    }
                }
            }

            // Return encrypted bytes from the memory stream.
            return encrypted;
        }

        /// <summary>
        /// Расшифровка массива данных
        /// </summary>
        /// <param name="SourceBytes"> Массива данных для расшифровки </param>
        /// <param name="BadLogs"> Остановка процесса - причина </param>
        /// <returns> Расшифрованный массив данных </returns>
        public string DecryptStringFromBytes_Aes(byte[] SourceBytes, out string BadLogs)
        {
            // Check arguments.
            if (SourceBytes == null || SourceBytes.Length == 0)
            {
                throw new ArgumentNullException(nameof(SourceBytes), "Задан пустой массив для дешифрования");
            }

            // Declare the string used to hold
            // the decrypted text.
            string plaintext;

            // Create an Aes object with the specified key and IV.
            using (Aes AesAlg = Aes.Create())
            {
                AesAlg.KeySize = 256;
                AesAlg.Key = _key;
                AesAlg.IV = _iv;
                AesAlg.Padding = PaddingMode.PKCS7;
                AesAlg.Mode = CipherMode.CBC;

                ICryptoTransform CryptoTransfor = AesAlg.CreateDecryptor(AesAlg.Key, AesAlg.IV);

                // Create the streams used for decryption.
                using (MemoryStream MemoryStr = new MemoryStream(SourceBytes))
                {
                    using (CryptoStream CryptoStr = new CryptoStream(MemoryStr, CryptoTransfor, CryptoStreamMode.Read))
                    {
                        using (StreamReader StreamRead = new StreamReader(CryptoStr))
                        {
                            // Only failures while reading, such as a wrong key or bad padding,
                            // become a null result with the message in BadLogs. Earlier errors
                            // still throw.
                            try
                            {
                                // Read the decrypted bytes from the decrypting stream
                                // and place them in a string.
                                plaintext = StreamRead.ReadToEnd();
                                BadLogs = null;
                                return plaintext;
                            }
                            catch (Exception E)
                            {
                                BadLogs = E.Message;
                                return null;
                            }
                        }
                    }
                }
            }
        }
    }
}
