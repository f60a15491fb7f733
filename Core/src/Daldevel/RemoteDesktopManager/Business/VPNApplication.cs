namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The program a VPN entry starts.
    /// </summary>
    public enum VPNApplication
    {
        None,
        OpenVPN
    }
}
