// Stand-in for Xamarin.Mac's Security.SecKeyChain. The keychain is the user's X.509 store
// (CurrentUser\My): its certificates are the keychain's certificates, and those whose private key
// is at hand are its identities.
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using Foundation;

namespace Security
{
    public static class SecKeyChain
    {
        /// <summary>
        /// The items of the query's kind, at most max of them; null with ItemNotFound when there is none.
        /// </summary>
        public static NSObject[] QueryAsConcreteType(SecRecord query, int max, out SecStatusCode result)
        {
            var items = new List<NSObject>();
            using (var store = new X509Store(StoreName.My, StoreLocation.CurrentUser))
            {
                store.Open(OpenFlags.ReadOnly);
                foreach (var certificate in store.Certificates)
                {
                    if (items.Count == max)
                    {
                        break;
                    }
                    if (query.Kind == SecKind.Certificate)
                    {
                        items.Add(new SecCertificate(certificate));
                        continue;
                    }
                    var privateKey = SecKey.Of(certificate);
                    if (privateKey != null)
                    {
                        items.Add(new SecIdentity(new SecCertificate(certificate), privateKey));
                    }
                }
            }
            result = items.Count > 0 ? SecStatusCode.Success : SecStatusCode.ItemNotFound;
            return items.Count > 0 ? items.ToArray() : null;
        }
    }
}
