using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Client.Scaffolds;
using Daldevel.RemoteDesktopManager.Business;
using Foundation;

namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// Edits the credentials an entry holds: its fields are bound to them.
    /// </summary>
    [Register("ConnectionCredentialsViewController")]
    public class ConnectionCredentialsViewController : BaseConnectionViewController
    {
        public ConnectionCredentialsViewController(IntPtr handle) : base(handle)
        {
        }

        [Export("initWithCoder:")]
        public ConnectionCredentialsViewController(NSCoder coder) : base(coder)
        {
        }

        public ConnectionCredentialsViewController(Connection connection) : base(connection, "ConnectionCredentialsViewController", NSBundle.MainBundle)
        {
        }

        /// <summary>
        /// Opens the entry's credentials in the entry editor window; true when closed with OK.
        /// </summary>
        public static bool Edit(Connection connection)
        {
            using (var credentialViewController = new ConnectionCredentialsViewController(connection))
            using (var hostForm = new ConnectionHostViewController(credentialViewController, connection, ConnectionType.Credential, ConnectionOverrideMode.Disable))
            {
                return DialogHelper.RunSheetForController(hostForm) == DialogResult.OK;
            }
        }

        /// <summary>
        /// The type chosen is the kind of credential.
        /// </summary>
        public override void SaveSelectedType(IEnumerable<IConnectionTypeDescriptor> selectedTypeDescriptors)
        {
            this.Connection.Credentials.CredentialType = (string)selectedTypeDescriptors.First().TypeValue;
        }
    }
}
