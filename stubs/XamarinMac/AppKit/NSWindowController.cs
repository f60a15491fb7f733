// Stand-in for Xamarin.Mac's AppKit.NSWindowController: the owner of a window.
namespace AppKit
{
    public class NSWindowController : NSResponder
    {
        public NSWindowController(NSWindow window)
        {
            this.Window = window;
        }

        public NSWindow Window { get; set; }

        public virtual void Close()
        {
            this.Window?.Close();
        }
    }
}
