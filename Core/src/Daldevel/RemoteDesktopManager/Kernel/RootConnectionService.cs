using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Kernel
{
    public static class RootConnectionService
    {
        /// <summary>
        /// The root holds the data source's own settings, which only an administrator edits.
        /// </summary>
        public static bool CanEditRoot
        {
            get { return SecurityManager.IsAdministrator; }
        }
    }
}
