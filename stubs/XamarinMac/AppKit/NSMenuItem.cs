// Stand-in for Xamarin.Mac's AppKit.NSMenuItem: an item of a menu and the object it stands for.
using Foundation;

namespace AppKit
{
    public class NSMenuItem : NSObject
    {
        public NSObject RepresentedObject { get; set; }
    }
}
