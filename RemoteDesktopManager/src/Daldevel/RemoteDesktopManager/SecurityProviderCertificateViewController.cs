/*
 * Lets the user pick a keychain identity whose certificate thumbprint becomes the dialog's result,
 * and validates it before OK is accepted. Clicking the select button lists readable identities in
 * a sheet. When the sheet ends, the chosen identity's thumbprint is stored through the Thumbprint
 * setter, which raises key-value change notices and re-evaluates the OK button. The OK button
 * stays disabled while the thumbprint is empty, and OnBeforeOKClick still checks the certificate
 * and its private key through KeychainManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldevel.NativeHelper;
using Security;
using Foundation;
using AppKit;
using ObjCRuntime;
using Client;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Properties;

namespace Daldevel.RemoteDesktopManager
{
    [Register("SecurityProviderCertificateViewController")]
    public class SecurityProviderCertificateViewController : BaseViewController
    {
        public SecurityProviderCertificateViewController(IntPtr handle) : base(handle)
        {
        }

        [Export("initWithCoder:")]
        public SecurityProviderCertificateViewController(NSCoder coder) : base(coder)
        {
        }

        public SecurityProviderCertificateViewController() : base("SecurityProviderCertificateViewController", NSBundle.MainBundle)
        {
        }

        [Outlet]
        private HeaderView hvHeaderView { get; set; }

        private void ReleaseDesignerOutlets()
        {
            if (hvHeaderView != null)
            {
                hvHeaderView.Dispose();
                hvHeaderView = null;
            }
        }

        private string _thumbprint;

        [Export("thumbprint")]
        public string Thumbprint
        {
            get
            {
                // Both empty and null yield string.Empty, so callers never receive null.
                if (!string.IsNullOrEmpty(_thumbprint))
                {
                    return _thumbprint;
                }
                return string.Empty;
            }
            set
            {
                // The Will/Did pair brackets the change so key-value observers of thumbprint see
                // it; the OK button is updated in between, after the new value is stored.
                WillChangeValue("thumbprint");

                _thumbprint = value;

                this.SetOkButtonState();

                DidChangeValue("thumbprint");
            }
        }

        /// <summary>
        /// This selector must match the string passed to BeginSheet in SelectCertificateClicked, or
        /// the sheet cannot call back here.
        /// </summary>
        [Export("createPanelDidEnd:returnCode:contextInfo:")]
        private void CreatePanelDidEnd(NSWindow sheet, int returnCode, IntPtr contextInfo)
        {
            ChooseIdentityPanel identityPanel = ChooseIdentityPanel.SharedChooseIdentityPanel;
            // The shared panel holds the selected identity; with a zero handle, Thumbprint is left
            // unchanged.
            if (identityPanel.Identity != IntPtr.Zero)
            {
                var certificate = KeychainCertificate.FromIdentity(identityPanel.Identity);
                // Thumbprint is set only when a managed X509 form of the certificate could be
                // built.
                if (certificate.X509Certificate2 != null)
                {
                    this.Thumbprint = certificate.X509Certificate2.Thumbprint;
                }
            }
        }

        /// <summary>
        /// Gets the view.
        /// </summary>
        /// <value>The view.</value>
		public new SecurityProviderCertificateView View
		{
			get { return (SecurityProviderCertificateView)base.View; }
		}

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();

            this.hvHeaderView.Image = Daldevel.RemoteDesktopManager.Managers.ImageResources.RibbonSecurityProviderLarge;
            this.hvHeaderView.Title = Properties.UIResources.FrmSecurityProviderCertificate_WizardTitle;

            // Applies the OK state for the current thumbprint; with no thumbprint yet, an attached
            // dialog host gets a disabled OK button.
            this.SetOkButtonState();
        }

        public override bool OnBeforeOKClick()
        {
            // Checks run in order and stop at the first failure: base validation, then a valid
            // certificate, then one with a private key. Each failure shows its own message and
            // blocks OK.
            if (base.OnBeforeOKClick() == false)
            {
                return false;
            }
            if (!KeychainManager.IsValidateCertificate(this.Thumbprint))
            {
                MessageDialog.Show(MsgResources.InvalidCertificateThumbprintSpecified);
                return false;
            }
            if (!KeychainManager.IsCertificateHasPrivateKey(this.Thumbprint))
            {
                MessageDialog.Show(MsgResources.InvalidCertificateNoPrivateKeyFound);
                return false;
            }
            return true;
        }

        [Action("butSelectCertificateClick:")]
        private void SelectCertificateClicked(NSObject sender)                                         //Click event handler for the SelectCertifate button
        {
            // A null or empty identity list returns without showing the sheet.
            NSArray identities = KeychainHelper.AllIdentitites;
            if (identities == null)
            {
                return;
            }
            IntPtr[] ids = identities.ToManagedArray<NSObject>().Select(i => i.Handle).ToArray();
            if (ids.Length == 0)
            {
                return;
            }

            // Keeps only identities whose certificate (as X509Certificate2, which the sort below
            // reads) and private key can both be read, keyed by identity handle. A repeated handle
            // would make Add throw.
            var readableIdentities = new Dictionary<IntPtr, KeychainCertificate>();
            foreach (var id in ids)
            {
                var cert = KeychainCertificate.FromIdentity(id);
                if (cert != null)
                {
                    var x509 = cert.X509Certificate2;
                    if (x509 != null)
                    {
                        var key = cert.PrivateKey;
                        if (key != null)
                        {
                            readableIdentities.Add(id, cert);
                        }
                    }
                }
            }

            // Sorts by the certificate's friendly name and keeps only the identity handles, which
            // NSArray.FromIntPtrs wraps for the panel.
            IntPtr[] identitiesFiltered = (from k in readableIdentities orderby k.Value.X509Certificate2.FriendlyName select k.Key).ToArray();

            ChooseIdentityPanel panel = ChooseIdentityPanel.SharedChooseIdentityPanel;
            // Passes this controller's handle as the delegate so the panel invokes
            // createPanelDidEnd on it when the sheet ends.
            panel.BeginSheet(this.View.Window, this.Handle, new Selector("createPanelDidEnd:returnCode:contextInfo:"), IntPtr.Zero, NSArray.FromIntPtrs(identitiesFiltered), Properties.UIResources.FrmSecurityProviderCertificate_WizardTitle);
        }

        private void SetOkButtonState()
        {
            // When no DialogHost is attached, the call does nothing.
            if (DialogHost != null)
            {
                DialogHost.OKButton.Enabled = !string.IsNullOrEmpty(this.Thumbprint);
            }
        }
    }
}
