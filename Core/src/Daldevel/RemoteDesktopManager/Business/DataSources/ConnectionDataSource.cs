namespace Daldevel.RemoteDesktopManager.Business.DataSources
{
    /// <summary>
    /// Where the entries are kept: what a data source holds once loaded, and what it supports.
    /// </summary>
    public abstract class ConnectionDataSource
    {
        /// <summary>
        /// A data source with users, rights and settings of its own.
        /// </summary>
        public virtual bool IsAdvancedDataSource
        {
            get { return false; }
        }

        /// <summary>
        /// The entries come from a repository kept outside the data source.
        /// </summary>
        public virtual bool IsExternalRepository
        {
            get { return false; }
        }

        /// <summary>
        /// The shared entries, children included.
        /// </summary>
        public Connection[] Connections { get; protected set; } = new Connection[0];

        /// <summary>
        /// The entries of the current user's private vault.
        /// </summary>
        public Connection[] PrivateConnections { get; protected set; } = new Connection[0];

        /// <summary>
        /// The private vault is the repository being shown rather than the shared entries.
        /// </summary>
        public bool IsPrivateVaultCurrent { get; set; }

        public DataSourceSettings Settings { get; protected set; } = new DataSourceSettings();

        public UserInfo CurrentUser { get; protected set; }

        /// <summary>
        /// The data source can no longer be reached; the entries loaded last stay in use.
        /// </summary>
        public bool IsOffline { get; protected set; }

        public LogSubDataSource Log { get; protected set; }

        public SecuritySubDataSource Security { get; protected set; }

        public TodoSubDataSource Todo { get; protected set; }

        /// <summary>
        /// Stores the entry, replacing the one with its ID.
        /// </summary>
        public abstract void SaveConnection(Connection connection);

        /// <summary>
        /// Loads again what the data source holds.
        /// </summary>
        public abstract void Refresh();
    }
}
