using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Kernel;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Which tools the menus offer for an entry.
    /// </summary>
    public static class SessionToolManager
    {
        /// <summary>
        /// The tools of the program itself (ping, trace route, wake-on-LAN, ...) work on the host
        /// of a session.
        /// </summary>
        public static bool IsNativeSessionToolVisible(Connection connection, string toolTag)
        {
            return !string.IsNullOrEmpty(toolTag) && connection != null && ConnectionTypeService.IsSessionType(connection.ConnectionType);
        }

        /// <summary>
        /// A session tool entry works on sessions of the kind named by its sub type, or on every
        /// session when it names none.
        /// </summary>
        public static bool IsSessionToolVisible(Connection connection, Connection tool)
        {
            return connection != null && ConnectionTypeService.IsSessionType(connection.ConnectionType)
                && (string.IsNullOrEmpty(tool.ConnectionSubType) || tool.ConnectionSubType == connection.ConnectionType.ToString());
        }
    }
}
