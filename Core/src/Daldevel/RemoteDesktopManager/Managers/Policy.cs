namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Restrictions an administrator sets for the machine.
    /// </summary>
    public class Policy
    {
        public bool DisableOpenWithParameters { get; set; }

        public bool DisableImportInPrivateVault { get; set; }

        /// <summary>
        /// The private vault takes credentials only.
        /// </summary>
        public bool PrivateVaultCredentialsOnly { get; set; }
    }
}
