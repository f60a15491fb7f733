namespace Daldevel.RemoteDesktopManager.Business
{
    public enum ConnectionOverrideMode
    {
        Default,
        Disable
    }
}
