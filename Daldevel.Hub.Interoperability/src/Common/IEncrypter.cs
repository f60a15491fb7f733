namespace Daldevel.Hub.Interoperability.Common
{
    public interface IEncrypter
    {
        bool IsSessionEncrypter { get; }

        byte[] Encrypt(byte[] plainData);
    }
}
