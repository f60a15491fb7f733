using System;
using System.Data;
using System.IO;
using Daldevel.RemoteDesktopManager.Managers;
using MySqlConnector;

namespace Daldevel.RemoteDesktopManager.Business.DataSources
{
    /// <summary>
    /// A data source kept in a MariaDB or MySQL database.
    /// </summary>
    public class MySQLConnectionDataSource : DatabaseConnectionDataSource
    {
        /// <summary>
        /// The environment setting that holds the connection string.
        /// </summary>
        public const string ConnectionStringSetting = "RDM_DATASOURCE";

        private const string SchemaResourceName = "Daldevel.RemoteDesktopManager.Schema.MySQL.sql";

        public MySQLConnectionDataSource()
        {
            this.ConnectionString = Environment.GetEnvironmentVariable(ConnectionStringSetting);
            this.Todo = new MySQLTodoSubDataSource { Parent = this };
        }

        public string ConnectionString { get; }

        /// <summary>
        /// Connects to the database, creates the tables that are missing and logs the database user
        /// in.
        /// </summary>
        public void Open()
        {
            using (var stream = typeof(MySQLConnectionDataSource).Assembly.GetManifestResourceStream(SchemaResourceName))
            using (var reader = new StreamReader(stream))
            {
                this.ExecuteNonQuery(reader.ReadToEnd());
            }

            SecurityManager.CurrentLoggedUserName = new MySqlConnectionStringBuilder(this.ConnectionString).UserID;
        }

        /// <inheritdoc />
        public override IDbDataParameter CreateParameter(string name, object value)
        {
            return new MySqlParameter(name, value ?? DBNull.Value);
        }

        /// <summary>
        /// GUIDs are stored as their 36-character text.
        /// </summary>
        public override object GetGuidValue(Guid? value)
        {
            return value == null ? DBNull.Value : (object)value.Value.ToString();
        }

        /// <inheritdoc />
        protected override IDbConnection CreateConnection()
        {
            return new MySqlConnection(this.ConnectionString);
        }
    }
}
