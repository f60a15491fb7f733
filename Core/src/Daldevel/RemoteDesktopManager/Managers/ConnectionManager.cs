using System.Linq;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Kernel;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class ConnectionManager
    {
        public static ConnectionDataSource DataSource
        {
            get { return ConnectionService.DataSource; }
        }

        public static DataSourceSettings DataSourceSettings
        {
            get { return ConnectionService.DataSourceSettings; }
        }

        /// <summary>
        /// A data source is open and online.
        /// </summary>
        public static bool IsReady
        {
            get { return DataSource != null && !DataSource.IsOffline; }
        }

        /// <summary>
        /// A data source is open, online or offline.
        /// </summary>
        public static bool IsReadyOrOffline
        {
            get { return DataSource != null; }
        }

        public static Connection FindConnection(string id)
        {
            return ConnectionService.FindConnection(id);
        }

        /// <summary>
        /// One entry whose session is open, so its session can be brought to the front.
        /// </summary>
        public static bool CanFocusConnection(Connection[] connections)
        {
            return connections.Length == 1 && OpenedConnectionManager.IsOpened(connections[0]);
        }

        public static bool CanCloseConnections(Connection[] connections)
        {
            return connections.Any(OpenedConnectionManager.IsOpened);
        }

        public static bool CanLogOffConnections(Connection[] connections)
        {
            return connections.Any(c => OpenedConnectionManager.IsOpened(c) && ConnectionTypeService.IsRemoteDesktop(c.ConnectionType));
        }
    }
}
