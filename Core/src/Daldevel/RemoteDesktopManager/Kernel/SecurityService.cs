using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Kernel
{
    public static class SecurityService
    {
        /// <summary>
        /// The current user with the rights the data source gives.
        /// </summary>
        public static UserInfo CustomSecurity
        {
            get { return ConnectionService.DataSource?.CurrentUser; }
        }
    }
}
