using AppKit;
using Daldevel.RemoteDesktopManager.Interfaces;
using Foundation;
using ObjCRuntime;

namespace Client
{
    /// <summary>
    /// A dialog window that hosts a view controller's view above OK and Cancel buttons. OK closes it
    /// only when the controller agrees.
    /// </summary>
    public class DialogWindowController : NSWindowController, IDialogHost
    {
        private readonly BaseViewController controller;

        public DialogWindowController(BaseViewController controller) : base(new NSPanel { ContentView = new NSView() })
        {
            this.controller = controller;
            this.OKButton = new NSButton { Title = "OK", Target = this, Action = new Selector("okClicked:") };
            this.CancelButton = new NSButton { Title = "Cancel", Target = this, Action = new Selector("cancelClicked:") };
            controller.DialogHost = this;
            this.Window.ContentView.AddSubview(controller.View);
            this.Window.ContentView.AddSubview(this.OKButton);
            this.Window.ContentView.AddSubview(this.CancelButton);
        }

        public NSButton OKButton { get; }

        public NSButton CancelButton { get; }

        /// <summary>
        /// Runs the dialog as a modal window; NSModalResponse.OK when it was closed with OK.
        /// </summary>
        public long RunModal()
        {
            var result = NSApplication.SharedApplication.RunModalForWindow(this.Window);
            this.Close();
            return result;
        }

        [Export("okClicked:")]
        private void OKClicked(NSObject sender)
        {
            if (this.controller.OnBeforeOKClick())
            {
                NSApplication.SharedApplication.StopModalWithCode((long)NSModalResponse.OK);
            }
        }

        [Export("cancelClicked:")]
        private void CancelClicked(NSObject sender)
        {
            NSApplication.SharedApplication.StopModalWithCode((long)NSModalResponse.Cancel);
        }
    }
}
