using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Kernel
{
    /// <summary>
    /// The current user's private vault in the open data source.
    /// </summary>
    public static class PrivateConnectionService
    {
        public static bool IsCurrent
        {
            get { return ConnectionService.DataSource?.IsPrivateVaultCurrent == true; }
        }

        public static Connection[] Connections
        {
            get { return ConnectionService.DataSource?.PrivateConnections ?? new Connection[0]; }
        }

        public static Connection[] CredentialsAndCredentialDataEntries
        {
            get { return ConnectionService.CredentialsAndDataEntries(Connections); }
        }
    }
}
