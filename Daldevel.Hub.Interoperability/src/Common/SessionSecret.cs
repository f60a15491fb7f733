using System.Text;
using Daldevel.Utils;

namespace Daldevel.Hub.Interoperability.Common
{
    /// <summary>
    /// A secret string travels as the hex of its UTF-8 bytes encrypted with the session key.
    /// </summary>
    internal static class SessionSecret
    {
        public static string Encrypt(string value, IEncrypter encrypter)
        {
            return value == null ? null : StringUtils.ByteArrayToHexString(encrypter.Encrypt(Encoding.UTF8.GetBytes(value)));
        }

        public static string Decrypt(string value, IDecrypter decrypter)
        {
            return value == null ? null : Encoding.UTF8.GetString(decrypter.Decrypt(StringUtils.HexStringToByteArray(value)));
        }
    }
}
