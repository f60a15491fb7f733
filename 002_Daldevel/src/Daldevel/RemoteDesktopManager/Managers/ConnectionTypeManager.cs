using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Kernel;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class ConnectionTypeManager
    {
        /// <summary>
        /// Sessions, documents, VPNs and tools open; groups, information and credentials do not.
        /// </summary>
        public static bool SupportOpen(ConnectionType type, string subType)
        {
            return ConnectionTypeService.IsSessionType(type) || type == ConnectionType.Document || type == ConnectionType.VPN
                || type == ConnectionType.SessionTool || type == ConnectionType.Macro || type == ConnectionType.Ping;
        }
    }
}
