using System;
using System.Collections.Generic;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The entries whose session is open, and whether each is shown embedded in the main window.
    /// </summary>
    public static class OpenedConnectionManager
    {
        private static readonly Dictionary<Guid, bool> opened = new Dictionary<Guid, bool>();

        /// <summary>
        /// The list of opened sessions is the list being shown.
        /// </summary>
        public static bool IsCurrent { get; set; }

        public static void Opened(Connection connection, bool embedded)
        {
            opened[connection.ID] = embedded;
        }

        public static void Closed(Connection connection)
        {
            opened.Remove(connection.ID);
        }

        public static bool IsOpened(Connection connection)
        {
            return connection != null && opened.ContainsKey(connection.ID);
        }

        public static bool IsOpenedEmbedded(Connection connection)
        {
            bool embedded;
            return connection != null && opened.TryGetValue(connection.ID, out embedded) && embedded;
        }
    }
}
