namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Whether an entry can be checked out, and whether it must be before it is used.
    /// </summary>
    public enum CheckOutMode
    {
        None,
        Optional,
        Required
    }
}
