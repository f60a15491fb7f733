using System.Collections.Generic;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Kernel;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class ConnectionTypeManager
    {
        /// <summary>
        /// Sessions whose client runs only on Windows.
        /// </summary>
        private static readonly HashSet<ConnectionType> windowsOnly = new HashSet<ConnectionType>
        {
            ConnectionType.AmmyyAdmin, ConnectionType.Dameware, ConnectionType.PCAnywhere, ConnectionType.Radmin, ConnectionType.VirtualPC,
        };

        /// <summary>
        /// Sessions with a client on this machine, documents, VPNs and tools open; groups,
        /// information and credentials do not.
        /// </summary>
        public static bool SupportOpen(ConnectionType type, string subType)
        {
            return (ConnectionTypeService.IsSessionType(type) && !windowsOnly.Contains(type)) || type == ConnectionType.Document || type == ConnectionType.VPN
                || type == ConnectionType.SessionTool || type == ConnectionType.Macro || type == ConnectionType.Ping;
        }
    }
}
