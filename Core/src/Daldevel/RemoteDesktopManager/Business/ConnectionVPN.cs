namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The VPN an entry opens, or the settings of a VPN entry.
    /// </summary>
    public class ConnectionVPN
    {
        public VPNMode Mode { get; set; }

        public VPNApplication Application { get; set; }

        public string ApplicationSubType { get; set; }
    }
}
