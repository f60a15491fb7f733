namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The source a synchronizer entry reads.
    /// </summary>
    public enum SyncConnectionType
    {
        None,
        ActiveDirectory
    }
}
