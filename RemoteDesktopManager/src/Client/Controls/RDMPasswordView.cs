using System;
using AppKit;
using Foundation;

namespace Client.Controls
{
    /// <summary>
    /// A password entry: a secure text field.
    /// </summary>
    [Register("RDMPasswordView")]
    public class RDMPasswordView : NSView
    {
        public RDMPasswordView(IntPtr handle) : base(handle)
        {
            this.Initialize();
        }

        [Export("initWithCoder:")]
        public RDMPasswordView(NSCoder coder) : base(coder)
        {
            this.Initialize();
        }

        public NSTextField TextField { get; private set; }

        private void Initialize()
        {
            this.TextField = new NSSecureTextField();
            this.AddSubview(this.TextField);
        }
    }
}
