// Stand-in for Xamarin.Mac's AppKit.NSViewController: its view is loaded from its nib, with the
// controller as the nib's owner, the first time the view is asked for.
using System;
using Foundation;

namespace AppKit
{
    public class NSViewController : NSResponder
    {
        private NSView view;

        protected NSViewController(IntPtr handle) : base(handle)
        {
        }

        [Export("initWithCoder:")]
        public NSViewController(NSCoder coder)
        {
        }

        public NSViewController(string nibNameOrNull, NSBundle nibBundleOrNull)
        {
            this.NibName = nibNameOrNull;
            this.NibBundle = nibBundleOrNull;
        }

        public string NibName { get; }

        public NSBundle NibBundle { get; }

        [Export("view")]
        public virtual NSView View
        {
            get
            {
                if (this.view == null)
                {
                    this.LoadView();
                }
                return this.view;
            }
            set
            {
                this.view = value;
            }
        }

        public virtual void LoadView()
        {
            NSArray topLevelObjects;
            new NSNib(this.NibName ?? this.GetType().Name, this.NibBundle).InstantiateNibWithOwnerAndTopLevelObjects(this, out topLevelObjects);
        }
    }
}
