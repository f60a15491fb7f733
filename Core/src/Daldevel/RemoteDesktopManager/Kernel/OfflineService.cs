namespace Daldevel.RemoteDesktopManager.Kernel
{
    public static class OfflineService
    {
        public static bool IsOffline
        {
            get { return ConnectionService.DataSource?.IsOffline == true; }
        }

        /// <summary>
        /// Online, or offline with the data source's settings allowing changes.
        /// </summary>
        public static bool IsOnlineOrWritableOffline
        {
            get { return !IsOffline || ConnectionService.DataSourceSettings.AllowOfflineEdit; }
        }
    }
}
