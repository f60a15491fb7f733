// Stand-in for Xamarin.Mac's AppKit.NSPopUpButton: a button whose value is the item chosen in its
// menu; choosing one is setting its value, as its bindings see it.
namespace AppKit
{
    public class NSPopUpButton : NSButton
    {
    }
}
