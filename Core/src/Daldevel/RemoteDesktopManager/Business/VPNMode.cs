namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// When an entry's VPN is opened.
    /// </summary>
    public enum VPNMode
    {
        None,
        Always
    }
}
