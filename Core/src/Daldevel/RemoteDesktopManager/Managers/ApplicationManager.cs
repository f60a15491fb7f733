using Daldevel.RemoteDesktopManager.Kernel;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class ApplicationManager
    {
        public static bool IsRemoteDesktopManager
        {
            get { return ApplicationService.IsRemoteDesktopManager; }
        }
    }
}
