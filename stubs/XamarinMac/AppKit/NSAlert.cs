// Stand-in for Xamarin.Mac's AppKit.NSAlert: a panel whose content view holds the message (a text
// field) and the buttons; RunModal runs it as a modal window and returns 1000 + the index of the
// button clicked (NSAlertFirstButtonReturn is 1000).
using System.Collections.Generic;
using Foundation;
using ObjCRuntime;

namespace AppKit
{
    public class NSAlert : NSObject
    {
        private readonly NSTextField messageField = new NSTextField();

        private readonly List<NSButton> buttons = new List<NSButton>();

        public NSAlert()
        {
            this.Window = new NSPanel { ContentView = new NSView() };
            this.Window.ContentView.AddSubview(this.messageField);
        }

        public NSWindow Window { get; }

        public string MessageText
        {
            get { return this.messageField.StringValue; }
            set { this.messageField.StringValue = value; }
        }

        public NSButton AddButton(string title)
        {
            var button = new NSButton { Title = title, Target = this, Action = new Selector("buttonClicked:") };
            this.buttons.Add(button);
            this.Window.ContentView.AddSubview(button);
            return button;
        }

        public long RunModal()
        {
            if (this.buttons.Count == 0)
            {
                this.AddButton("OK");
            }
            var result = NSApplication.SharedApplication.RunModalForWindow(this.Window);
            this.Window.OrderOut(this);
            return result;
        }

        [Export("buttonClicked:")]
        private void ButtonClicked(NSObject sender)
        {
            NSApplication.SharedApplication.StopModalWithCode(1000 + this.buttons.IndexOf((NSButton)sender));
        }
    }
}
