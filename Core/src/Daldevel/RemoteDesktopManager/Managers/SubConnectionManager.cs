namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class SubConnectionManager
    {
        /// <summary>
        /// The data source keeps entries as children of other entries.
        /// </summary>
        public static bool IsSupported
        {
            get { return ConnectionManager.DataSource?.IsAdvancedDataSource == true; }
        }
    }
}
