namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// What copying an entry's credentials puts on the clipboard.
    /// </summary>
    public enum CredentialCopyOptionMode
    {
        CopyUserNameAndPassword,
        CopyUserName,
        DoNotCopy
    }
}
