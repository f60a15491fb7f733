namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Where a document keeps its data.
    /// </summary>
    public enum DocumentDataMode
    {
        Blob,
        Link
    }
}
