using System.Linq;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Kernel;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// What is selected in the list of entries: some entries, a group with the entries it holds,
    /// or the root of the data source.
    /// </summary>
    public class ConnectionSelection
    {
        public ConnectionSelection(params Connection[] connections)
        {
            this.Connections = connections;
        }

        /// <summary>
        /// The selected entries, or the entries held by the selected group and its subgroups.
        /// </summary>
        public Connection[] Connections { get; private set; }

        public Connection CurrentGroupConnection { get; private set; }

        public bool IsConnectionRootSelected { get; private set; }

        public Connection CurrentConnectionWithGroup
        {
            get { return this.CurrentGroupConnection ?? this.Connections.FirstOrDefault(); }
        }

        /// <summary>
        /// The group with the path, in the repository being shown: its group entry, or a virtual
        /// group when no entry is stored for it.
        /// </summary>
        public static ConnectionSelection OfGroup(string path)
        {
            var connections = PrivateConnectionService.IsCurrent ? PrivateConnectionService.Connections : ConnectionService.Connections;
            var group = connections.FirstOrDefault(c => c.ConnectionType == ConnectionType.Group && c.Group == path)
                ?? new Connection { ConnectionType = ConnectionType.Group, Group = path, Name = path.Split('\\').Last(), GroupDetails = { IsVirtual = true } };
            return new ConnectionSelection(connections.Where(c => c.ConnectionType != ConnectionType.Group && (c.Group == path || (c.Group ?? string.Empty).StartsWith(path + "\\"))).ToArray())
            {
                CurrentGroupConnection = group,
            };
        }

        public static ConnectionSelection OfRoot()
        {
            return new ConnectionSelection { IsConnectionRootSelected = true };
        }
    }
}
