namespace Daldevel.Hub.Interoperability.Common
{
    /// <summary>
    /// Sign-in request: the master key encrypted with the session key, and the session key
    /// encrypted with the server's public key, both as hex.
    /// </summary>
    public class AssetLogin
    {
        public string SafePassword { get; set; }

        public string SafeSessionKey { get; set; }
    }
}
