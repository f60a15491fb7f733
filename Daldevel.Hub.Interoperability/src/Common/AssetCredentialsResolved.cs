namespace Daldevel.Hub.Interoperability.Common
{
    /// <summary>
    /// The password an entry resolves to, its own or its linked source's.
    /// </summary>
    public class AssetCredentialsResolved
    {
        public string Password { get; set; }

        public void Decrypt(IDecrypter decrypter)
        {
            this.Password = SessionSecret.Decrypt(this.Password, decrypter);
        }
    }
}
