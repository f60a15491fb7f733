using System;
using AppKit;
using Foundation;

namespace Client
{
    /// <summary>
    /// The banner at the top of a dialog: an image and a title.
    /// </summary>
    [Register("HeaderView")]
    public class HeaderView : NSView
    {
        public HeaderView(IntPtr handle) : base(handle)
        {
        }

        [Export("initWithCoder:")]
        public HeaderView(NSCoder coder) : base(coder)
        {
        }

        public NSImage Image { get; set; }

        public string Title { get; set; }
    }
}
