using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Kernel
{
    /// <summary>
    /// The kinds of credential an entry can hold.
    /// </summary>
    public static class CredentialTypeService
    {
        /// <summary>
        /// A user name, a domain and a password.
        /// </summary>
        public const string Default = "Default";

        /// <summary>
        /// A credential entry whose children are the credentials to choose from: a session linked to
        /// it keeps the one chosen as its dynamic value.
        /// </summary>
        public const string List = "List";

        public static string[] CredentialTypes
        {
            get { return new[] { Default, List }; }
        }

        /// <summary>
        /// The linked credential is a list; an empty list counts only with allowEmpty.
        /// </summary>
        public static bool SupportCredentialDynamicValue(string credentialConnectionId, bool allowEmpty)
        {
            var credential = ConnectionService.FindConnection(credentialConnectionId);
            return credential != null && credential.Credentials.CredentialType == List && (allowEmpty || credential.Children.Length > 0);
        }

        /// <summary>
        /// Lets the person choose, for the entry, one credential of the list: its ID is the value and
        /// its name the description. Null without a list.
        /// </summary>
        public static CredentialDynamicParameterBrowseResult BrowseDynamicValue(Connection connection, Connection credentialConnection, string value, string description)
        {
            if (credentialConnection == null)
            {
                return null;
            }

            var chosen = UIService.ConnectionPicker?.Invoke(credentialConnection.Children);
            if (chosen == null)
            {
                return new CredentialDynamicParameterBrowseResult { Result = false, Value = value, Description = description };
            }

            return new CredentialDynamicParameterBrowseResult { Result = true, Value = chosen.ID.ToString(), Description = chosen.Name };
        }
    }
}
