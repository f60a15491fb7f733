using System;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Kernel;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Who is working: the data source's user and the user of this machine, and what the data
    /// source lets that user do. Entries of the user's private vault are the user's own.
    /// </summary>
    public static class SecurityManager
    {
        /// <summary>
        /// The ID of the data source's current user.
        /// </summary>
        public static Guid UserInfoID
        {
            get { return User?.ID ?? Guid.Empty; }
        }

        /// <summary>
        /// The user name the data source was opened with.
        /// </summary>
        public static string CurrentLoggedUserName
        {
            get { return User?.Name; }
        }

        /// <summary>
        /// The user logged on to this machine.
        /// </summary>
        public static string CurrentWindowsUserName
        {
            get { return Environment.UserName; }
        }

        public static bool IsAdministrator
        {
            get { return User?.IsAdministrator == true; }
        }

        public static bool CanAdd
        {
            get { return IsAdministrator || User?.CanAdd == true; }
        }

        public static bool CanExport
        {
            get { return IsAdministrator || User?.CanExport == true; }
        }

        public static bool CanImport
        {
            get { return IsAdministrator || User?.CanImport == true; }
        }

        public static bool CanMove
        {
            get { return IsAdministrator || User?.CanMove == true; }
        }

        public static bool CanViewInformations
        {
            get { return IsAdministrator || User?.CanViewInformations == true; }
        }

        private static UserInfo User
        {
            get { return ConnectionService.DataSource?.CurrentUser; }
        }

        public static bool CanViewPassword(Connection connection)
        {
            return connection != null && (connection.IsPrivate || IsAdministrator || User?.CanViewPassword == true);
        }

        /// <summary>
        /// Whether an entry can be added beside the selected one, or at the root. Child entries
        /// take no siblings.
        /// </summary>
        public static bool EnableAdd(Connection connection, bool isRootSelected)
        {
            if (PrivateConnectionService.IsCurrent)
            {
                return true;
            }

            return CanAdd && (isRootSelected || connection == null || !connection.IsChild);
        }

        public static bool EnableDelete(Connection connection)
        {
            return connection != null && (connection.IsPrivate || IsAdministrator || User?.CanDelete == true);
        }

        public static bool EnableEdit(Connection connection)
        {
            return connection != null && (connection.IsPrivate || IsAdministrator || User?.CanEdit == true);
        }
    }
}
