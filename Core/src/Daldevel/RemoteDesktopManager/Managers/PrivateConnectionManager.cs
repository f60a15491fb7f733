using Daldevel.RemoteDesktopManager.Kernel;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class PrivateConnectionManager
    {
        public static bool IsCurrent
        {
            get { return PrivateConnectionService.IsCurrent; }
        }
    }
}
