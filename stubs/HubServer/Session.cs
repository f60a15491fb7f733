// Stands in for a Hub server's sign-in session: the session key the caller sent at sign-in.
using Daldevel.Hub.Interoperability.Common;
using Daldevel.Utils;

namespace HubServer
{
    /// <summary>
    /// Encrypts and decrypts with the session key of one signed-in caller, as the caller's
    /// RestClient does with the same key.
    /// </summary>
    internal class Session : IEncrypter, IDecrypter
    {
        public Session(byte[] sessionKey)
        {
            this.SessionKey = sessionKey;
        }

        public bool IsSessionEncrypter => true;

        public bool IsSessionDecrypter => true;

        private byte[] SessionKey { get; set; }

        public byte[] Encrypt(byte[] plainData)
        {
            return EncryptionUtils.AesWithIVEncrypt(plainData, this.SessionKey);
        }

        public byte[] Decrypt(byte[] cipherData)
        {
            return EncryptionUtils.AesWithIVDecrypt(cipherData, this.SessionKey);
        }
    }
}
