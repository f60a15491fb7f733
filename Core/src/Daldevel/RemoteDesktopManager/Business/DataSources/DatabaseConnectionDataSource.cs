using System;
using System.Data;

namespace Daldevel.RemoteDesktopManager.Business.DataSources
{
    /// <summary>
    /// A data source kept in a database. Each command runs on a connection of its own, or on the
    /// connection of the transaction it is given.
    /// </summary>
    public abstract class DatabaseConnectionDataSource : ConnectionDataSource
    {
        /// <summary>
        /// Put in front of every table name.
        /// </summary>
        public virtual string SQLTablePrefix
        {
            get { return string.Empty; }
        }

        /// <inheritdoc />
        public override bool IsAdvancedDataSource
        {
            get { return true; }
        }

        public DatabaseAttachmentSubDataSource Attachment { get; protected set; }

        /// <summary>
        /// A parameter of the database's provider; null is sent as NULL.
        /// </summary>
        public abstract IDbDataParameter CreateParameter(string name, object value);

        /// <summary>
        /// The GUID as the database stores it; null gives DBNull.
        /// </summary>
        public abstract object GetGuidValue(Guid? value);

        protected abstract IDbConnection CreateConnection();

        public int ExecuteNonQuery(string sql, IDbTransaction transaction, params IDbDataParameter[] parameters)
        {
            if (transaction == null)
            {
                return this.ExecuteNonQuery(sql, parameters);
            }

            using (var command = CreateCommand(transaction.Connection, sql, parameters))
            {
                command.Transaction = transaction;
                return command.ExecuteNonQuery();
            }
        }

        public int ExecuteNonQuery(string sql, params IDbDataParameter[] parameters)
        {
            using (var connection = this.OpenConnection())
            using (var command = CreateCommand(connection, sql, parameters))
            {
                return command.ExecuteNonQuery();
            }
        }

        public int ExecuteScalar(string sql, params IDbDataParameter[] parameters)
        {
            using (var connection = this.OpenConnection())
            using (var command = CreateCommand(connection, sql, parameters))
            {
                return Convert.ToInt32(command.ExecuteScalar());
            }
        }

        public DataTable GetData(string sql, params IDbDataParameter[] parameters)
        {
            using (var connection = this.OpenConnection())
            using (var command = CreateCommand(connection, sql, parameters))
            using (var reader = command.ExecuteReader())
            {
                var table = new DataTable();
                table.Load(reader);
                return table;
            }
        }

        private IDbConnection OpenConnection()
        {
            var connection = this.CreateConnection();
            connection.Open();
            return connection;
        }

        private static IDbCommand CreateCommand(IDbConnection connection, string sql, IDbDataParameter[] parameters)
        {
            var command = connection.CreateCommand();
            command.CommandText = sql;
            foreach (var parameter in parameters)
            {
                command.Parameters.Add(parameter);
            }

            return command;
        }
    }
}
