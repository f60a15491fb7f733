/*
 * Registers a nib-loadable view class with the Objective-C runtime; it adds nothing to BaseView
 * and has no outlets to release.
 */
using System;
using Foundation;
using AppKit;
using Daldevel.RemoteDesktopManager.Interfaces;
using Client;

namespace Daldevel.RemoteDesktopManager
{
    [Register("EmbeddedRemoteProgramsView")]
    public class EmbeddedRemoteProgramsView : BaseView
    {
        public EmbeddedRemoteProgramsView (IntPtr handle) : base (handle)
        {
        }

		[Export("initWithCoder:")]
        public EmbeddedRemoteProgramsView (NSCoder coder) : base (coder)
        {
		}

        private void ReleaseDesignerOutlets()
        {
        }
    }
}
