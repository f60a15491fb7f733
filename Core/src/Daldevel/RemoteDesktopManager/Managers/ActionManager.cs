using System.Linq;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Kernel;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// What the actions on an entry can do with it.
    /// </summary>
    public static class ActionManager
    {
        public static bool CanCopyUserName(Connection connection)
        {
            return connection != null && !string.IsNullOrEmpty(GetCredentials(connection)?.UserName);
        }

        public static bool CanCopyPassword(Connection connection)
        {
            return SecurityManager.CanViewPassword(connection) && !string.IsNullOrEmpty(GetCredentials(connection)?.Password);
        }

        public static bool CanCopyDomain(Connection connection)
        {
            return connection != null && !string.IsNullOrEmpty(GetCredentials(connection)?.Domain);
        }

        public static bool CanCopyConnectionString(Connection connection)
        {
            return ConnectionTypeService.SupportConnectionString(connection) && !string.IsNullOrEmpty(connection.Host);
        }

        public static bool CanCopyHostName(Connection[] connections)
        {
            return connections.Any(c => !string.IsNullOrEmpty(c.Host));
        }

        /// <summary>
        /// A data entry's URL, or the address of a web page session.
        /// </summary>
        public static bool CanCopyUrl(Connection connection)
        {
            return connection != null && (!string.IsNullOrEmpty(connection.DataEntry.Url) || (connection.ConnectionType == ConnectionType.WebBrowser && !string.IsNullOrEmpty(connection.Host)));
        }

        public static bool CanViewPasswordHistory(Connection connection)
        {
            return SecurityRoleManager.CanViewPasswordHistory(connection) && SecurityManager.CanViewPassword(connection);
        }

        /// <summary>
        /// The credentials the entry uses: those of the credential entry it names, or its own.
        /// </summary>
        private static ConnectionCredentials GetCredentials(Connection connection)
        {
            if (string.IsNullOrEmpty(connection.CredentialConnectionID))
            {
                return connection.Credentials;
            }

            return ConnectionService.FindConnection(connection.CredentialConnectionID)?.Credentials;
        }

        /// <summary>
        /// The name of the entry of the user's private vault that holds the user's personal
        /// credentials.
        /// </summary>
        public const string PersonalCredentialsName = "My Personal Credentials";

        /// <summary>
        /// Lets the person pick one of the credentials; null when cancelled.
        /// </summary>
        public static Connection BrowseCredentials(Connection[] credentials)
        {
            return UIService.ConnectionPicker?.Invoke(credentials);
        }

        /// <summary>
        /// Opens the current user's personal credentials in the credential editor, on a copy that
        /// is saved in the private vault on OK. The entry is made the first time.
        /// </summary>
        public static void EditMyPersonalCredentials()
        {
            var dataSource = ConnectionService.DataSource;
            if (dataSource == null || UIService.CredentialEditor == null)
            {
                return;
            }

            var personal = PrivateConnectionService.Connections.FirstOrDefault(c => c.ConnectionType == ConnectionType.Credential && c.Name == PersonalCredentialsName)
                ?? new Connection { Name = PersonalCredentialsName, ConnectionType = ConnectionType.Credential, IsPrivate = true, Credentials = { CredentialType = CredentialTypeService.Default } };
            var edited = personal.Clone(true, false);
            if (UIService.CredentialEditor(edited))
            {
                dataSource.SaveConnection(edited);
                dataSource.Refresh();
            }
        }
    }
}
