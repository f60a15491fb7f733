// Stand-in for Xamarin.Mac's AppKit.NSWindow: a window holding a content view; it can be the key
// window and carry a sheet. It draws nothing.
using Foundation;

namespace AppKit
{
    public class NSWindow : NSResponder
    {
        private NSView contentView;

        public string Title { get; set; } = string.Empty;

        public NSView ContentView
        {
            get
            {
                return this.contentView;
            }
            set
            {
                if (this.contentView != null)
                {
                    this.contentView.HostWindow = null;
                }
                this.contentView = value;
                if (value != null)
                {
                    value.HostWindow = this;
                    value.MovedToWindow();
                }
            }
        }

        public bool IsVisible { get; private set; }

        public NSWindow SheetParent { get; internal set; }

        public void MakeKeyAndOrderFront(NSObject sender)
        {
            this.IsVisible = true;
            NSApplication.SharedApplication.KeyWindow = this;
        }

        public void OrderOut(NSObject sender)
        {
            this.IsVisible = false;
            if (NSApplication.SharedApplication.KeyWindow == this)
            {
                NSApplication.SharedApplication.KeyWindow = null;
            }
        }

        public virtual void Close()
        {
            this.OrderOut(this);
        }
    }
}
