namespace Daldevel.RemoteDesktopManager.Business.DataSources
{
    /// <summary>
    /// The to-dos of a MariaDB/MySQL data source.
    /// </summary>
    public class MySQLTodoSubDataSource : DatabaseTodoSubDataSource
    {
    }
}
