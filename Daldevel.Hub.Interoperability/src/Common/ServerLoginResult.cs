namespace Daldevel.Hub.Interoperability.Common
{
    public enum ServerLoginResult
    {
        Success,
        Deny
    }
}
