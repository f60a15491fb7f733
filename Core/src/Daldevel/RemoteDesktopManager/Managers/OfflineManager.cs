using Daldevel.RemoteDesktopManager.Kernel;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class OfflineManager
    {
        public static bool IsOffline
        {
            get { return OfflineService.IsOffline; }
        }

        public static bool IsOnlineOrWritableOffline
        {
            get { return OfflineService.IsOnlineOrWritableOffline; }
        }
    }
}
