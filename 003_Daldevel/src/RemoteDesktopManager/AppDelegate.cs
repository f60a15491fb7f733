using System;
using AppKit;
using Daldevel.RemoteDesktopManager.Business.DataSources;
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
        /// The data source opened at launch, if the settings name one.
        /// </summary>
        public MySQLConnectionDataSource DataSource { get; private set; }

        /// <summary>
        /// Opens the MariaDB data source whose connection string the RDM_DATASOURCE setting holds.
        /// </summary>
        public override void DidFinishLaunching(NSNotification notification)
        {
            if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable(MySQLConnectionDataSource.ConnectionStringSetting)))
            {
                this.DataSource = new MySQLConnectionDataSource();
                this.DataSource.Open();
            }
        }
    }
}
