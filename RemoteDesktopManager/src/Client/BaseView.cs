using System;
using AppKit;
using Foundation;

namespace Client
{
    public class BaseView : NSView
    {
        public BaseView(IntPtr handle) : base(handle)
        {
        }

        [Export("initWithCoder:")]
        public BaseView(NSCoder coder) : base(coder)
        {
        }
    }
}
