namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A right the user's role gives on the data source.
    /// </summary>
    public enum SecurityRoleDataSourceRight
    {
        EnableMacroExecution,
        CanForceCheckin,
        CanManageTemplate,
        CanUseRemoteControl,
        CanUseRemoteTools,
        CanViewLogReport,
        CanViewPasswordHistory,
        CanViewConnectionHistory,
        CanExecuteInventoryReport
    }
}
