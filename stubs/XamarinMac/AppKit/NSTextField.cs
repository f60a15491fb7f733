// Stand-in for Xamarin.Mac's AppKit.NSTextField: a control whose value is text.
namespace AppKit
{
    public class NSTextField : NSControl
    {
    }
}
