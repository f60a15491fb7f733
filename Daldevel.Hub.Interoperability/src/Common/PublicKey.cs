namespace Daldevel.Hub.Interoperability.Common
{
    /// <summary>
    /// The server's RSA public key, both parts as hex strings.
    /// </summary>
    public class PublicKey
    {
        public string Exponent { get; set; }

        public string Modulus { get; set; }
    }
}
