// Stand-in for Xamarin.Mac's AppKit.NSApplicationDelegate: what the application tells its delegate
// when it has launched and when it terminates.
using Foundation;

namespace AppKit
{
    public class NSApplicationDelegate : NSObject
    {
        public virtual void DidFinishLaunching(NSNotification notification)
        {
        }

        public virtual void WillTerminate(NSNotification notification)
        {
        }
    }
}
