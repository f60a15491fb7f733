using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using MySqlConnector;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// A throwaway MariaDB server: a data folder made by mariadb-install-db in a temporary folder,
    /// mariadbd listening only on a socket there, and one empty database. Dispose stops the server
    /// and deletes the folder. The fixture is its own collection definition: test classes marked
    /// [Collection(MariaDbFixture.Collection)] share one server and run one after another.
    /// </summary>
    [CollectionDefinition(Collection)]
    public class MariaDbFixture : ICollectionFixture<MariaDbFixture>, IDisposable
    {
        public const string Collection = "MariaDB";

        private readonly string folder = Path.Combine(Path.GetTempPath(), "rdm-mariadb-" + Guid.NewGuid().ToString("N").Substring(0, 8));

        private readonly Process server;

        public MariaDbFixture()
        {
            var data = Path.Combine(this.folder, "data");
            var socket = Path.Combine(this.folder, "mysqld.sock");
            Directory.CreateDirectory(data);
            Run("mariadb-install-db", $"--no-defaults --datadir={data} --user=root --auth-root-authentication-method=normal --skip-test-db");

            this.server = Process.Start(new ProcessStartInfo("mariadbd",
                $"--no-defaults --datadir={data} --socket={socket} --skip-networking --user=root --pid-file={this.folder}/mysqld.pid --log-error={this.folder}/error.log")
            {
                UseShellExecute = false,
            });

            var root = new MySqlConnectionStringBuilder { Server = socket, ConnectionProtocol = MySqlConnectionProtocol.UnixSocket, UserID = "root", Pooling = false };
            this.RootConnectionString = root.ConnectionString;
            for (var attempt = 0; ; attempt++)
            {
                try
                {
                    this.Execute("CREATE DATABASE rdm");
                    break;
                }
                catch (MySqlException) when (attempt < 300 && !this.server.HasExited)
                {
                    Thread.Sleep(100);
                }
            }

            root.Database = "rdm";
            this.ConnectionString = root.ConnectionString;
        }

        /// <summary>
        /// Root on the test database.
        /// </summary>
        public string ConnectionString { get; }

        /// <summary>
        /// Root on the server, no database chosen.
        /// </summary>
        public string RootConnectionString { get; }

        public void Execute(string sql)
        {
            using (var connection = new MySqlConnection(this.RootConnectionString))
            using (var command = new MySqlCommand(sql, connection))
            {
                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        public void Dispose()
        {
            try
            {
                this.Execute("SHUTDOWN");
            }
            catch (MySqlException)
            {
            }

            if (!this.server.WaitForExit(30000))
            {
                this.server.Kill();
                this.server.WaitForExit();
            }

            Directory.Delete(this.folder, true);
        }

        private static void Run(string file, string arguments)
        {
            using (var process = Process.Start(new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    throw new InvalidOperationException(file + " failed with exit code " + process.ExitCode);
                }
            }
        }
    }
}
