/*
 * Asks for a shared passphrase and its confirmation, and enables OK only while the two match. The
 * passphrase field and the quality meter are both bound to the exported password key, so each
 * keystroke goes through the Password setter, which notifies observers and recomputes the OK
 * button. The confirmation setter does the same. OnBeforeOKClick repeats the equality check after
 * the base validation.
 */
using System;
using Foundation;
using AppKit;
using Client;
using Client.Controls;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager
{
    [Register("SecurityProviderSharePasswordViewController")]
    public class SecurityProviderSharePasswordViewController : BaseViewController
    {
        public SecurityProviderSharePasswordViewController(IntPtr handle) : base(handle)
        {
        }

        [Export("initWithCoder:")]
        public SecurityProviderSharePasswordViewController(NSCoder coder) : base(coder)
        {
        }

        public SecurityProviderSharePasswordViewController() : base("SecurityProviderSharePasswordViewController", NSBundle.MainBundle)
        {
        }

        [Outlet]
        private HeaderView hvHeaderView { get; set; }

        [Outlet]
        private PasswordQualityView pqPasswordQuality { get; set; }

        [Outlet]
        private RDMPasswordView pvPassphrase { get; set; }

        private void ReleaseDesignerOutlets()
        {
            if (hvHeaderView != null)
            {
                hvHeaderView.Dispose();
                hvHeaderView = null;
            }

            if (pvPassphrase != null)
            {
                pvPassphrase.Dispose();
                pvPassphrase = null;
            }

            if (pqPasswordQuality != null)
            {
                pqPasswordQuality.Dispose();
                pqPasswordQuality = null;
            }
        }

        /// <summary>
        /// Backing field; the getter maps null to an empty string.
        /// </summary>
        private string _password;
        [Export("password")]
        public string Password
        {
            get
            {
                if (_password != null)
                {
                    return _password;
                }
                return string.Empty;
            }
            set
            {
                // Bracketing the assignment with WillChangeValue and DidChangeValue lets bound
                // views, such as the quality meter, see the new value.
                WillChangeValue("password");

                _password = value;
                SetOkButtonState();

                DidChangeValue("password");
            }
        }

        /// <summary>
        /// Gets the view.
        /// </summary>
        /// <value>The view.</value>
        public new SecurityProviderSharePasswordView View
        {
            get { return (SecurityProviderSharePasswordView)base.View; }
        }

        private string _passwordConfirmation;
        [Export("passwordConfirmation")]
        private string PasswordConfirmation
        {
            get
            {
                // Unlike Password, this getter returns null when unset. Initially Password is ""
                // and PasswordConfirmation is null, so the comparison is false and OK stays
                // disabled until a confirmation is set.
                return _passwordConfirmation;
            }
            set
            {
                WillChangeValue("passwordConfirmation");

                _passwordConfirmation = value;

                SetOkButtonState();

                DidChangeValue("passwordConfirmation");
            }
        }

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();

            this.hvHeaderView.Image = Daldevel.RemoteDesktopManager.Managers.ImageResources.RibbonSecurityProviderLarge;
            this.hvHeaderView.Title = Properties.UIResources.FrmSecurityProviderSharePassword_WizardTitle;

            // Continuous updating pushes each keystroke into Password rather than waiting for
            // editing to end, keeping the OK state and quality meter current.
            this.pvPassphrase.TextField.Bind(new NSString("password"), this, "password", NSDictionary.FromObjectAndKey(NSNumber.FromBoolean(true), AppkitConstants.NSContinuouslyUpdatesValueBindingOption));
            // The quality view observes the same password key, with no binding options.
            this.pqPasswordQuality.Bind(new NSString("password"), this, "password", ObjectHelper.NSDictionaryEmpty);

            this.SetOkButtonState();
        }


        public override bool OnBeforeOKClick()
        {
            if (base.OnBeforeOKClick() == false)
            {
                return false;
            }

            // This is plain string equality; an empty password with an empty confirmation passes
            // this check.
            return this.Password == this.PasswordConfirmation;
        }

        private void SetOkButtonState()
        {
            if (DialogHost != null)
            {
                // Mirrors the check in OnBeforeOKClick; without a DialogHost, nothing changes.
                DialogHost.OKButton.Enabled = this.Password == this.PasswordConfirmation;
            }
        }
    }
}
