// Stand-in for Xamarin.Mac's AppKit.NSResponder: the base of views, windows and controllers.
using System;
using Foundation;

namespace AppKit
{
    public class NSResponder : NSObject
    {
        public NSResponder()
        {
        }

        protected NSResponder(IntPtr handle) : base(handle)
        {
        }

        /// <summary>
        /// Asked when the window makes it its first responder; it accepts.
        /// </summary>
        public virtual bool BecomeFirstResponder()
        {
            return true;
        }
    }
}
