using System;
using System.IO;
using System.Security.Cryptography;

namespace Daldevel.Utils
{
    /// <summary>
    /// AES in CBC mode with PKCS7 padding; the random IV stands in front of the cipher text.
    /// </summary>
    public static class EncryptionUtils
    {
        public static byte[] AesWithIVEncrypt(byte[] data, byte[] key)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = key;
                aes.GenerateIV();
                using (var output = new MemoryStream())
                {
                    output.Write(aes.IV, 0, aes.IV.Length);
                    using (var crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        crypto.Write(data, 0, data.Length);
                    }

                    return output.ToArray();
                }
            }
        }

        public static byte[] AesWithIVDecrypt(byte[] data, byte[] key)
        {
            using (var aes = Aes.Create())
            {
                var iv = new byte[aes.BlockSize / 8];
                if (data == null || data.Length < iv.Length)
                {
                    throw new CryptographicException("The data holds no IV");
                }

                Buffer.BlockCopy(data, 0, iv, 0, iv.Length);
                aes.Key = key;
                aes.IV = iv;
                using (var decryptor = aes.CreateDecryptor())
                {
                    return decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
                }
            }
        }
    }
}
