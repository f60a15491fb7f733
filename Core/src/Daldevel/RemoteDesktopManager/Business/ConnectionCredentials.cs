namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The credentials an entry holds itself.
    /// </summary>
    public class ConnectionCredentials
    {
        /// <summary>
        /// The kind of credential a credential entry holds.
        /// </summary>
        public string CredentialType { get; set; }

        public string UserName { get; set; }

        public string Domain { get; set; }

        public string Password { get; set; }
    }
}
