namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The settings of a synchronizer entry.
    /// </summary>
    public class ConnectionSync
    {
        public SyncConnectionType SyncType { get; set; }

        public string ConnectionSubType { get; set; }
    }
}
