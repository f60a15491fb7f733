using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Kernel
{
    public static class RemoteCommandService
    {
        /// <summary>
        /// Commands run on the host of a remote desktop, PowerShell or Hyper-V entry.
        /// </summary>
        public static bool SupportsRemoteCommands(Connection connection)
        {
            return connection != null && !string.IsNullOrEmpty(connection.Host)
                && (ConnectionTypeService.IsRemoteDesktop(connection.ConnectionType) || connection.ConnectionType == ConnectionType.PowerShell || connection.ConnectionType == ConnectionType.HyperV);
        }
    }
}
