using Daldevel.RemoteDesktopManager.Kernel;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class TodoManager
    {
        public static bool IsSupported
        {
            get { return ConnectionService.DataSource?.Todo?.IsSupported == true; }
        }
    }
}
