using System;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Who is working: the data source's user and the user of this machine.
    /// </summary>
    public static class SecurityManager
    {
        /// <summary>
        /// The ID of the data source's current user.
        /// </summary>
        public static Guid UserInfoID { get; set; }

        /// <summary>
        /// The user name the data source was opened with.
        /// </summary>
        public static string CurrentLoggedUserName { get; set; }

        /// <summary>
        /// The user logged on to this machine.
        /// </summary>
        public static string CurrentWindowsUserName
        {
            get { return Environment.UserName; }
        }
    }
}
