namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The data of a data entry.
    /// </summary>
    public class ConnectionDataEntry
    {
        public DataEntryConnectionType ConnectionType { get; set; }

        public string Url { get; set; }

        /// <summary>
        /// The kind the entry is handled as.
        /// </summary>
        public DataEntryConnectionType CommonConnectionType()
        {
            return this.ConnectionType;
        }
    }
}
