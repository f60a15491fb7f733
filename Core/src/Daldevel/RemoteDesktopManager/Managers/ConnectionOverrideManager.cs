using Daldevel.RemoteDesktopManager.Kernel;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class ConnectionOverrideManager
    {
        public static bool ConnectionUserOverrideEnabled
        {
            get { return ConnectionOverrideService.ConnectionUserOverrideEnabled; }
        }

        public static bool ConnectionLocalOverrideEnabled
        {
            get { return ConnectionOverrideService.ConnectionLocalOverrideEnabled; }
        }
    }
}
