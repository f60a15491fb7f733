// Stand-in for Xamarin.Mac's AppKit.NSPanel: a secondary window, such as a sheet or an alert.
namespace AppKit
{
    public class NSPanel : NSWindow
    {
    }
}
