using Daldevel.RemoteDesktopManager.Business.DataSources;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class DataSourceManager
    {
        /// <summary>
        /// The open data source; null until one is opened.
        /// </summary>
        public static ConnectionDataSource DataSource { get; set; }
    }
}
