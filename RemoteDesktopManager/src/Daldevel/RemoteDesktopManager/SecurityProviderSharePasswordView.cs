using System;
using Foundation;
using Client;

namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// Shared passphrase view.
    /// </summary>
    [Register("SecurityProviderSharePasswordView")]
    public class SecurityProviderSharePasswordView : BaseView
    {
        public SecurityProviderSharePasswordView(IntPtr handle) : base(handle)
        {
        }

        [Export("initWithCoder:")]
        public SecurityProviderSharePasswordView(NSCoder coder) : base(coder)
        {
        }
    }
}
