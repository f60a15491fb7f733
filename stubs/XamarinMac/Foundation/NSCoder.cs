// Stand-in for Xamarin.Mac's Foundation.NSCoder: what a nib passes to an initWithCoder:
// constructor. The nib loader sets the decoded values on the object itself, so it carries none.
namespace Foundation
{
    public class NSCoder : NSObject
    {
        internal NSCoder()
        {
        }
    }
}
