using System;
using System.Linq;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Managers;
using Security.Tests.Mac;
using MacClient = RemoteDesktopManager.Client;

namespace Security.Tests
{
    /// <summary>
    /// The program started as its users start it, on a MariaDB data source named by the
    /// RDM_DATASOURCE setting.
    /// </summary>
    internal static class ProgramHost
    {
        /// <summary>
        /// Starts the program on the database with these entries saved in it.
        /// </summary>
        public static MySQLConnectionDataSource Start(MariaDbFixture database, params Connection[] connections)
        {
            return Start(database.ConnectionString, connections);
        }

        public static MySQLConnectionDataSource Start(string connectionString, params Connection[] connections)
        {
            Person.StartsAfresh();
            Environment.SetEnvironmentVariable(MySQLConnectionDataSource.ConnectionStringSetting, connectionString);
            MacClient.Main(new string[0]);
            var dataSource = (MySQLConnectionDataSource)DataSourceManager.DataSource;
            foreach (var connection in connections)
            {
                dataSource.SaveConnection(connection);
            }

            dataSource.Refresh();
            return dataSource;
        }

        public static void Stop(MariaDbFixture database)
        {
            DataSourceManager.DataSource = null;
            Environment.SetEnvironmentVariable(MySQLConnectionDataSource.ConnectionStringSetting, null);
            database.Execute("DROP TABLE IF EXISTS rdm.Connections, rdm.DataSourceSettings, rdm.UserInfo, rdm.UserRoleRight");
        }

        public static Connection Find(string name)
        {
            return ConnectionService.Connections.Concat(PrivateConnectionService.Connections).Single(c => c.Name == name);
        }
    }
}
