namespace Daldevel.Hub.Interoperability.Common
{
    public interface IDecrypter
    {
        bool IsSessionDecrypter { get; }

        byte[] Decrypt(byte[] cipherData);
    }
}
