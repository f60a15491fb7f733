// Stand-in for Xamarin.Mac's Security.SecKind: the kinds of keychain item a query can ask for.
namespace Security
{
    public enum SecKind
    {
        Certificate,
        Identity,
    }
}
