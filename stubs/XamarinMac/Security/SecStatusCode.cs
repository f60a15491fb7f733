// Stand-in for Xamarin.Mac's Security.SecStatusCode: the outcome of a keychain call.
namespace Security
{
    public enum SecStatusCode
    {
        Success = 0,
        ItemNotFound = -25300,
    }
}
