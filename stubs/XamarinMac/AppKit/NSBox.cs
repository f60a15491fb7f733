// Stand-in for Xamarin.Mac's AppKit.NSBox: a view that frames the views it holds.
namespace AppKit
{
    public class NSBox : NSView
    {
    }
}
