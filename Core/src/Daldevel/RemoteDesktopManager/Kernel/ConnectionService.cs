using System;
using System.Linq;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Kernel
{
    /// <summary>
    /// The shared entries of the open data source.
    /// </summary>
    public static class ConnectionService
    {
        public static ConnectionDataSource DataSource
        {
            get { return DataSourceManager.DataSource; }
        }

        public static DataSourceSettings DataSourceSettings
        {
            get { return DataSource?.Settings; }
        }

        public static Connection[] Connections
        {
            get { return DataSource?.Connections ?? new Connection[0]; }
        }

        public static Connection[] Credentials
        {
            get { return Connections.Where(c => c.ConnectionType == ConnectionType.Credential).ToArray(); }
        }

        public static Connection[] CredentialsAndCredentialDataEntries
        {
            get { return CredentialsAndDataEntries(Connections); }
        }

        /// <summary>
        /// The shared or private entry with the ID; null when there is none.
        /// </summary>
        public static Connection FindConnection(string id)
        {
            Guid guid;
            if (DataSource == null || !Guid.TryParse(id, out guid))
            {
                return null;
            }

            return DataSource.Connections.Concat(DataSource.PrivateConnections).FirstOrDefault(c => c.ID == guid);
        }

        internal static Connection[] CredentialsAndDataEntries(Connection[] connections)
        {
            return connections.Where(c => c.ConnectionType == ConnectionType.Credential || c.ConnectionType == ConnectionType.DataEntry).ToArray();
        }
    }
}
