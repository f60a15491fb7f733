namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The kind of a data entry.
    /// </summary>
    public enum DataEntryConnectionType
    {
        Web,
        OnePasswordPassword
    }
}
