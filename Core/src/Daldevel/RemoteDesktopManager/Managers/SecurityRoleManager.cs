using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Kernel;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The rights the current user's role gives; an administrator has them all.
    /// </summary>
    public static class SecurityRoleManager
    {
        public static bool HasAccess(SecurityRoleDataSourceRight right)
        {
            var user = ConnectionService.DataSource?.CurrentUser;
            return user != null && (user.IsAdministrator || user.RoleRights.Contains(right));
        }

        /// <summary>
        /// The former passwords of the user's own private entries are always visible.
        /// </summary>
        public static bool CanViewPasswordHistory(Connection connection)
        {
            return connection != null && (connection.IsPrivate || HasAccess(SecurityRoleDataSourceRight.CanViewPasswordHistory));
        }
    }
}
