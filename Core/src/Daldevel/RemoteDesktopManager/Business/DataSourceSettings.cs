namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The settings a data source keeps for all its users.
    /// </summary>
    public class DataSourceSettings
    {
        /// <summary>
        /// Users may keep their own settings for an entry.
        /// </summary>
        public bool AllowUserSpecificSettings { get; set; }

        /// <summary>
        /// Users may keep settings for an entry on their machine.
        /// </summary>
        public bool AllowLocalSpecificSettings { get; set; }

        public bool DisableLocalFavorites { get; set; }

        /// <summary>
        /// How many former passwords of an entry are kept.
        /// </summary>
        public int PasswordHistory { get; set; }

        /// <summary>
        /// Entries may be changed while the data source is offline.
        /// </summary>
        public bool AllowOfflineEdit { get; set; }
    }
}
