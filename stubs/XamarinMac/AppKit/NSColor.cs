// Stand-in for Xamarin.Mac's AppKit.NSColor: a grey level and its opacity (the control text colour
// is black). Nothing is drawn with it.
using System;
using Foundation;

namespace AppKit
{
    public class NSColor : NSObject
    {
        private NSColor(nfloat white, nfloat alpha)
        {
            this.White = white;
            this.Alpha = alpha;
        }

        public static NSColor ControlText { get; } = new NSColor(0, 1);

        public nfloat White { get; }

        public nfloat Alpha { get; }

        public static NSColor FromCalibratedWhite(nfloat white, nfloat alpha)
        {
            return new NSColor(white, alpha);
        }
    }
}
