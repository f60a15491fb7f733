using System;
using AppKit;
using Foundation;
using ObjCRuntime;

namespace Client
{
    /// <summary>
    /// A window that shows an exception: its message, its details and a Close button that ends the
    /// window's modal session.
    /// </summary>
    public class ErrorWindowController : NSWindowController
    {
        public ErrorWindowController(Exception exception) : base(new NSWindow { Title = "Unexpected error", ContentView = new NSView() })
        {
            this.Window.ContentView.AddSubview(new NSTextField { StringValue = exception?.Message ?? string.Empty });
            this.Window.ContentView.AddSubview(new NSTextField { StringValue = exception?.ToString() ?? string.Empty });
            this.Window.ContentView.AddSubview(new NSButton { Title = "Close", Target = this, Action = new Selector("closeClicked:") });
        }

        [Export("closeClicked:")]
        private void CloseClicked(NSObject sender)
        {
            NSApplication.SharedApplication.StopModalWithCode((long)NSModalResponse.OK);
            this.Close();
        }
    }
}
