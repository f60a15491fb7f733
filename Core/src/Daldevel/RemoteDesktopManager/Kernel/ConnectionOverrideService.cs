namespace Daldevel.RemoteDesktopManager.Kernel
{
    /// <summary>
    /// Settings of an entry kept for one user instead of the entry's own.
    /// </summary>
    public static class ConnectionOverrideService
    {
        /// <summary>
        /// A data source with users keeps each user's settings of an entry.
        /// </summary>
        public static bool ConnectionUserOverrideEnabled
        {
            get { return ConnectionService.DataSource?.IsAdvancedDataSource == true; }
        }

        /// <summary>
        /// This machine keeps settings of the entries of any open data source.
        /// </summary>
        public static bool ConnectionLocalOverrideEnabled
        {
            get { return ConnectionService.DataSource != null; }
        }
    }
}
