// Stand-in for Xamarin.Mac's AppKit.NSSecureTextField: a text field for secrets.
namespace AppKit
{
    public class NSSecureTextField : NSTextField
    {
    }
}
