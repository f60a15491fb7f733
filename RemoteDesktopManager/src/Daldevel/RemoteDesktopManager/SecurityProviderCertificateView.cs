/*
 * Provides the nib-backed view that SecurityProviderCertificateViewController casts its View to;
 * it adds nothing to BaseView.
 */
using System;
using Foundation;
using AppKit;
using Client;
using Daldevel.NativeHelper;
using Daldevel.RemoteDesktopManager.Interfaces;
using Daldevel.RemoteDesktopManager.Managers;
using Security;

namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// Certificate view.
    /// </summary>
    [Register("SecurityProviderCertificateView")]
    public class SecurityProviderCertificateView : BaseView
    {
        public SecurityProviderCertificateView(IntPtr handle) : base(handle)
        {
        }

        /// <summary>
        /// Exported as initWithCoder: so the runtime can create this view when loading it from an
        /// archived nib.
        /// </summary>
        [Export("initWithCoder:")]
        public SecurityProviderCertificateView(NSCoder coder) : base(coder)
        {
        }

        private void ReleaseDesignerOutlets()
        {
        }
    }
}
