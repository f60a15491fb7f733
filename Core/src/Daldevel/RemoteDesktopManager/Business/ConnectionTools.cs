namespace Daldevel.RemoteDesktopManager.Business
{
    public class ConnectionTools
    {
        public bool IntelAMTIsSupported { get; set; }
    }
}
