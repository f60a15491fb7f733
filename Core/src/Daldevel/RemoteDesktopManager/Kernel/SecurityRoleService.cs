using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Kernel
{
    public static class SecurityRoleService
    {
        public static bool CanExecuteInventoryReport(Connection connection)
        {
            return connection != null && SecurityRoleManager.HasAccess(SecurityRoleDataSourceRight.CanExecuteInventoryReport);
        }

        public static bool CanViewConnectionHistory(Connection connection)
        {
            return connection != null && SecurityRoleManager.HasAccess(SecurityRoleDataSourceRight.CanViewConnectionHistory);
        }
    }
}
