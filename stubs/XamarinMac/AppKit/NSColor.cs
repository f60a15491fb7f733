// Stand-in for Xamarin.Mac's AppKit.NSColor: a colour, told apart from others by being another
// object. Nothing is drawn with it.
using System;
using Foundation;

namespace AppKit
{
    public class NSColor : NSObject
    {
        public static NSColor ControlText { get; } = new NSColor();

        public static NSColor FromCalibratedWhite(nfloat white, nfloat alpha)
        {
            return new NSColor();
        }
    }
}
