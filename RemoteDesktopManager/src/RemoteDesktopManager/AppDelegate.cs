using System;
using AppKit;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Managers;
using Foundation;

namespace RemoteDesktopManager
{
    public class AppDelegate : NSApplicationDelegate
    {
        /// <summary>
        /// The launch arguments, without the process serial number.
        /// </summary>
        public string[] Arguments { get; set; }

        /// <summary>
        /// Opens the MariaDB data source whose connection string the RDM_DATASOURCE setting holds, if
        /// any, as the application's data source.
        /// </summary>
        public override void DidFinishLaunching(NSNotification notification)
        {
            if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable(MySQLConnectionDataSource.ConnectionStringSetting)))
            {
                var dataSource = new MySQLConnectionDataSource();
                dataSource.Open();
                DataSourceManager.DataSource = dataSource;
            }
        }
    }
}
