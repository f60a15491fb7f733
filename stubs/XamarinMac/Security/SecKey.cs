// Stand-in for Xamarin.Mac's Security.SecKey: a private key of the keychain. The store's
// certificate holds it, or (as Mono's store keeps them) the user's key store holds it in the
// container named after the certificate's thumbprint.
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Foundation;

namespace Security
{
    public class SecKey : NSObject
    {
        private SecKey(AsymmetricAlgorithm key)
        {
            this.Key = key;
        }

        internal AsymmetricAlgorithm Key { get; }

        internal static SecKey Of(X509Certificate2 certificate)
        {
            if (certificate.HasPrivateKey)
            {
                return new SecKey(certificate.PrivateKey);
            }
            try
            {
                var key = new RSACryptoServiceProvider(new CspParameters { KeyContainerName = certificate.Thumbprint, Flags = CspProviderFlags.UseExistingKey });
                return key.PublicOnly ? null : new SecKey(key);
            }
            catch (CryptographicException)
            {
                return null;
            }
        }
    }
}
