namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Where a session is shown.
    /// </summary>
    public enum ConnectionDisplayMode
    {
        Docked,
        External,
        MMTabBar
    }
}
