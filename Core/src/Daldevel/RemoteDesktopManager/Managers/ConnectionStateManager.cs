namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class ConnectionStateManager
    {
        /// <summary>
        /// The data source keeps the check-out state of its entries for all its users.
        /// </summary>
        public static bool IsSupported
        {
            get { return ConnectionManager.DataSource?.IsAdvancedDataSource == true; }
        }
    }
}
