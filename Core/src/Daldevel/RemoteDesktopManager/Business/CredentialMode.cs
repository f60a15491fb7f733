namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Where a session takes its credentials from.
    /// </summary>
    public enum CredentialMode
    {
        None,
        Embedded,
        Credential,
        PrivateVault,
        CredentialProvider,
        CredentialProviderSearch,
        PrivilegedAccessManagement
    }
}
