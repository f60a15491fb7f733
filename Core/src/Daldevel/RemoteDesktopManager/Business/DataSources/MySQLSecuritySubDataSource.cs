namespace Daldevel.RemoteDesktopManager.Business.DataSources
{
    /// <summary>
    /// The users and rights of a MariaDB/MySQL data source, kept in its UserInfo and
    /// UserRoleRight tables.
    /// </summary>
    public class MySQLSecuritySubDataSource : SecuritySubDataSource
    {
        /// <inheritdoc />
        public override bool IsSupported => true;
    }
}
