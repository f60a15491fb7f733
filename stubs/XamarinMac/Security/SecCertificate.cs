// Stand-in for Xamarin.Mac's Security.SecCertificate: a keychain certificate, held as the
// X509Certificate2 of the store.
using System.Security.Cryptography.X509Certificates;
using Foundation;

namespace Security
{
    public class SecCertificate : NSObject
    {
        private readonly X509Certificate2 certificate;

        public SecCertificate(X509Certificate2 certificate)
        {
            this.certificate = certificate;
        }

        public X509Certificate2 ToX509Certificate2()
        {
            return this.certificate;
        }
    }
}
