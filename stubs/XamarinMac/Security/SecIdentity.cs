// Stand-in for Xamarin.Mac's Security.SecIdentity: a keychain certificate with its private key.
using Foundation;

namespace Security
{
    public class SecIdentity : NSObject
    {
        internal SecIdentity(SecCertificate certificate, SecKey privateKey)
        {
            this.Certificate = certificate;
            this.PrivateKey = privateKey;
        }

        public SecCertificate Certificate { get; }

        public SecKey PrivateKey { get; }
    }
}
