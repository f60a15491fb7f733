using System;
using System.Linq;
using Security;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class KeychainManager
    {
        /// <summary>
        /// Tells whether the keychain holds a certificate with that thumbprint.
        /// </summary>
        public static bool IsValidateCertificate(string thumbprint)
        {
            return Contains(SecKind.Certificate, thumbprint);
        }

        /// <summary>
        /// Tells whether the keychain holds the private key of the certificate with that thumbprint.
        /// </summary>
        public static bool IsCertificateHasPrivateKey(string thumbprint)
        {
            return Contains(SecKind.Identity, thumbprint);
        }

        private static bool Contains(SecKind kind, string thumbprint)
        {
            SecStatusCode status;
            var items = SecKeyChain.QueryAsConcreteType(new SecRecord(kind), int.MaxValue, out status);
            return status == SecStatusCode.Success && items
                .Select(i => (i as SecIdentity)?.Certificate ?? (SecCertificate)i)
                .Any(c => string.Equals(c.ToX509Certificate2().Thumbprint, thumbprint, StringComparison.OrdinalIgnoreCase));
        }
    }
}
