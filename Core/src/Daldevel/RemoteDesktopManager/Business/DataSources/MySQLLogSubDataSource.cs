namespace Daldevel.RemoteDesktopManager.Business.DataSources
{
    /// <summary>
    /// The MariaDB/MySQL data source keeps no session log and no entry history.
    /// </summary>
    public class MySQLLogSubDataSource : LogSubDataSource
    {
        /// <inheritdoc />
        public override bool IsSupported => false;

        /// <inheritdoc />
        public override bool IsVersionHistorySupported => false;
    }
}
