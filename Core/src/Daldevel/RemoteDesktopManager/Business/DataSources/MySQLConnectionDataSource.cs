using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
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

        private const string SELECT_USER = "SELECT * FROM {0}UserInfo WHERE Name = @Name;";

        private const string SELECT_USER_RIGHTS = "SELECT RightName FROM {0}UserRoleRight WHERE UserInfoID = @UserInfoID;";

        private const string SELECT_SETTINGS = "SELECT * FROM {0}DataSourceSettings ORDER BY ID LIMIT 1;";

        /// <summary>
        /// The shared entries and the current user's private ones, in the order of their groups
        /// and names.
        /// </summary>
        private const string SELECT_CONNECTIONS = "SELECT Data FROM {0}Connections WHERE IsPrivate = 0 OR OwnerUserInfoID = @UserInfoID ORDER BY GroupName, Name;";

        private const string SAVE_CONNECTION = "INSERT INTO {0}Connections (ID, Name, GroupName, ConnectionType, IsPrivate, OwnerUserInfoID, Data) VALUES (@ID, @Name, @GroupName, @ConnectionType, @IsPrivate, @OwnerUserInfoID, @Data) ON DUPLICATE KEY UPDATE Name = @Name, GroupName = @GroupName, ConnectionType = @ConnectionType, IsPrivate = @IsPrivate, OwnerUserInfoID = @OwnerUserInfoID, Data = @Data;";

        private bool loaded;

        public MySQLConnectionDataSource()
        {
            this.ConnectionString = Environment.GetEnvironmentVariable(ConnectionStringSetting);
            this.Todo = new MySQLTodoSubDataSource { Parent = this };
            this.Log = new MySQLLogSubDataSource();
            this.Security = new MySQLSecuritySubDataSource();
            this.Attachment = new MySQLAttachmentSubDataSource();
        }

        public string ConnectionString { get; }

        /// <summary>
        /// Connects to the database, creates the tables that are missing, logs the database user
        /// in and loads the entries.
        /// </summary>
        public void Open()
        {
            using (var stream = typeof(MySQLConnectionDataSource).Assembly.GetManifestResourceStream(SchemaResourceName))
            using (var reader = new StreamReader(stream))
            {
                this.ExecuteNonQuery(reader.ReadToEnd());
            }

            this.Refresh();
        }

        /// <summary>
        /// Loads the current user with its rights, the settings and the entries. When the database
        /// can no longer be reached after a first load, the data source goes offline and keeps
        /// what it loaded; the next load that succeeds brings it back online.
        /// </summary>
        public override void Refresh()
        {
            try
            {
                var user = this.LoadUser(new MySqlConnectionStringBuilder(this.ConnectionString).UserID);
                var settings = this.GetData(string.Format(SELECT_SETTINGS, this.SQLTablePrefix)).Rows.Cast<DataRow>().FirstOrDefault();
                var connections = this.GetData(string.Format(SELECT_CONNECTIONS, this.SQLTablePrefix), this.CreateParameter("@UserInfoID", this.GetGuidValue(user.ID)))
                    .Rows.Cast<DataRow>().Select(row => Connection.FromXml((string)row["Data"])).ToArray();

                foreach (var connection in connections)
                {
                    connection.Children = connections.Where(c => c.ParentID == connection.ID).ToArray();
                }

                this.CurrentUser = user;
                this.Settings = settings == null ? new DataSourceSettings() : new DataSourceSettings
                {
                    AllowUserSpecificSettings = Convert.ToBoolean(settings["AllowUserSpecificSettings"]),
                    AllowLocalSpecificSettings = Convert.ToBoolean(settings["AllowLocalSpecificSettings"]),
                    DisableLocalFavorites = Convert.ToBoolean(settings["DisableLocalFavorites"]),
                    PasswordHistory = Convert.ToInt32(settings["PasswordHistory"]),
                    AllowOfflineEdit = Convert.ToBoolean(settings["AllowOfflineEdit"]),
                };
                this.Connections = connections.Where(c => !c.IsPrivate).ToArray();
                this.PrivateConnections = connections.Where(c => c.IsPrivate).ToArray();
                this.IsOffline = false;
                this.loaded = true;
            }
            catch (DbException e) when (this.loaded)
            {
                Kernel.LogService.LogError(e);
                this.IsOffline = true;
            }
        }

        /// <summary>
        /// Stores the entry, replacing the one with its ID. A private entry goes to the current
        /// user's vault.
        /// </summary>
        public override void SaveConnection(Connection connection)
        {
            this.ExecuteNonQuery(
                string.Format(SAVE_CONNECTION, this.SQLTablePrefix),
                this.CreateParameter("@ID", this.GetGuidValue(connection.ID)),
                this.CreateParameter("@Name", connection.Name),
                this.CreateParameter("@GroupName", connection.Group),
                this.CreateParameter("@ConnectionType", connection.ConnectionType.ToString()),
                this.CreateParameter("@IsPrivate", connection.IsPrivate),
                this.CreateParameter("@OwnerUserInfoID", connection.IsPrivate ? this.GetGuidValue(SecurityManager.UserInfoID) : null),
                this.CreateParameter("@Data", connection.ToXml()));
        }

        /// <summary>
        /// The user's row with the rights of its role. A database user without a row owns the data
        /// source: an administrator with an empty ID.
        /// </summary>
        private UserInfo LoadUser(string name)
        {
            var row = this.GetData(string.Format(SELECT_USER, this.SQLTablePrefix), this.CreateParameter("@Name", name)).Rows.Cast<DataRow>().FirstOrDefault();
            if (row == null)
            {
                return new UserInfo { Name = name, IsAdministrator = true };
            }

            var user = new UserInfo
            {
                ID = new Guid(row["ID"].ToString()),
                Name = name,
                IsAdministrator = Convert.ToBoolean(row["IsAdministrator"]),
                CanAdd = Convert.ToBoolean(row["CanAdd"]),
                CanEdit = Convert.ToBoolean(row["CanEdit"]),
                CanDelete = Convert.ToBoolean(row["CanDelete"]),
                CanImport = Convert.ToBoolean(row["CanImport"]),
                CanExport = Convert.ToBoolean(row["CanExport"]),
                CanMove = Convert.ToBoolean(row["CanMove"]),
                CanViewPassword = Convert.ToBoolean(row["CanViewPassword"]),
                CanViewInformations = Convert.ToBoolean(row["CanViewInformations"]),
            };
            foreach (DataRow right in this.GetData(string.Format(SELECT_USER_RIGHTS, this.SQLTablePrefix), this.CreateParameter("@UserInfoID", this.GetGuidValue(user.ID))).Rows)
            {
                SecurityRoleDataSourceRight value;
                if (Enum.TryParse((string)right["RightName"], out value))
                {
                    user.RoleRights.Add(value);
                }
            }

            return user;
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
