using System;
using System.Security.Cryptography.X509Certificates;
using ObjCRuntime;
using Security;

namespace Daldevel.NativeHelper
{
    /// <summary>
    /// A keychain identity's certificate and private key.
    /// </summary>
    public class KeychainCertificate
    {
        private KeychainCertificate(SecCertificate certificate, SecKey privateKey)
        {
            this.Certificate = certificate;
            this.PrivateKey = privateKey;
        }

        public SecCertificate Certificate { get; }

        public SecKey PrivateKey { get; }

        public X509Certificate2 X509Certificate2
        {
            get { return this.Certificate?.ToX509Certificate2(); }
        }

        /// <summary>
        /// The certificate of the identity with that handle, or null when the handle is not an identity.
        /// </summary>
        public static KeychainCertificate FromIdentity(IntPtr identity)
        {
            var secIdentity = Runtime.GetNSObject<SecIdentity>(identity);
            return secIdentity == null ? null : new KeychainCertificate(secIdentity.Certificate, secIdentity.PrivateKey);
        }
    }
}
