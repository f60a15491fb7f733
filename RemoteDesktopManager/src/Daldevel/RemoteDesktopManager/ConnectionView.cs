using System;
using AppKit;
using Client;
using CoreGraphics;
using Foundation;

namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// The view of an entry's editor: it tells when it is put into a window, and keeps the size it
    /// would like its host to give it.
    /// </summary>
    [Register("ConnectionView")]
    public class ConnectionView : BaseView
    {
        public ConnectionView(IntPtr handle) : base(handle)
        {
        }

        [Export("initWithCoder:")]
        public ConnectionView(NSCoder coder) : base(coder)
        {
        }

        public event Action DidMoveToWindow;

        public CGSize PreferredSize { get; set; }

        public override void ViewDidMoveToWindow()
        {
            this.DidMoveToWindow?.Invoke();
        }
    }
}
