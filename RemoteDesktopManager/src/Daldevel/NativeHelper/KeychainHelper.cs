using Foundation;
using Security;

namespace Daldevel.NativeHelper
{
    public static class KeychainHelper
    {
        /// <summary>
        /// The identities (certificates with their private key) of the keychain, or null when it has none.
        /// </summary>
        public static NSArray AllIdentitites
        {
            get
            {
                SecStatusCode status;
                var identities = SecKeyChain.QueryAsConcreteType(new SecRecord(SecKind.Identity), int.MaxValue, out status);
                return status == SecStatusCode.Success ? NSArray.FromNSObjects(identities) : null;
            }
        }
    }
}
