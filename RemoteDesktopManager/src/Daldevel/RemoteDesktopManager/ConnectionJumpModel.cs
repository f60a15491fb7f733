using System;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// The jump host of an entry: the entry of the host its session goes through.
    /// </summary>
    public class ConnectionJumpModel
    {
        private readonly Connection connection;

        public ConnectionJumpModel(Connection connection)
        {
            this.connection = connection;
        }

        /// <summary>
        /// Null when the session goes straight to its host, or the jump entry is no longer there.
        /// </summary>
        public Connection JumpConnection
        {
            get { return this.connection.JumpConnectionID == Guid.Empty ? null : ConnectionManager.FindConnection(this.connection.JumpConnectionID.ToString()); }
            set { this.connection.JumpConnectionID = value == null ? Guid.Empty : value.ID; }
        }
    }
}
