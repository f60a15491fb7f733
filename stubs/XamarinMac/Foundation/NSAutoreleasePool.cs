// Stand-in for Xamarin.Mac's Foundation.NSAutoreleasePool. Managed objects need no pool: disposing
// it releases nothing.
namespace Foundation
{
    public class NSAutoreleasePool : NSObject
    {
    }
}
