using System;
using AppKit;
using Daldevel.RemoteDesktopManager.Interfaces;
using Foundation;

namespace Client
{
    /// <summary>
    /// A view controller shown in a dialog: the dialog host gives it its OK button, and asks it
    /// before OK closes the dialog.
    /// </summary>
    public class BaseViewController : NSViewController
    {
        public BaseViewController(IntPtr handle) : base(handle)
        {
        }

        [Export("initWithCoder:")]
        public BaseViewController(NSCoder coder) : base(coder)
        {
        }

        public BaseViewController(string nibName, NSBundle bundle) : base(nibName, bundle)
        {
        }

        public IDialogHost DialogHost { get; set; }

        /// <summary>
        /// Tells whether OK may close the dialog.
        /// </summary>
        public virtual bool OnBeforeOKClick()
        {
            return true;
        }
    }
}
