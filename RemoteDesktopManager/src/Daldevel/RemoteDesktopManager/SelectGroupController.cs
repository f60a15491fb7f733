using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Client;
using Client.Controls;
using Client.Scaffolds;
using Daldevel.RemoteDesktopManager.Business;
using Foundation;

namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// The group tree of the entries given, under a root node whose tag is the empty path; each
    /// group node's tag is its path. It can also list the entries in their groups, their tag being
    /// the entry.
    /// </summary>
    [Register("SelectGroupController")]
    public class SelectGroupController : BaseViewController
    {
        private TreeListNode[] nodes = new TreeListNode[0];

        public SelectGroupController() : base("SelectGroupController", NSBundle.MainBundle)
        {
        }

        [Outlet]
        private TreeListView tlGroups { get; set; }

        /// <summary>
        /// Lists the groups of the entries that are not credentials.
        /// </summary>
        public bool ShowSessionGroup { get; set; }

        public bool ShowCredentialGroup { get; set; }

        public bool ShowConnections { get; set; }

        public bool AllowsMultipleSelection { get; set; }

        public TreeListNode[] SelectedNodes
        {
            get { return this.tlGroups.SelectedNodes; }
        }

        /// <summary>
        /// Lets the person pick one of the entries, shown in their groups; null when cancelled.
        /// </summary>
        public static Connection BrowseConnection(Connection[] connections)
        {
            var controller = new SelectGroupController { ShowSessionGroup = true, ShowCredentialGroup = true, ShowConnections = true };
            controller.LoadConnectionList(connections);
            if (DialogHelper.RunSheetForController(controller) != DialogResult.OK)
            {
                return null;
            }

            return controller.SelectedNodes.Select(n => n.Tag).OfType<Connection>().FirstOrDefault();
        }

        public void LoadConnectionList(Connection[] connections)
        {
            var root = new TreeListNode("Root", string.Empty);
            var groups = new Dictionary<string, TreeListNode> { { string.Empty, root } };
            var shown = connections.Where(c => c.ConnectionType == ConnectionType.Credential ? this.ShowCredentialGroup : this.ShowSessionGroup);
            foreach (var connection in shown.OrderBy(c => c.Group).ThenBy(c => c.Name))
            {
                var group = GroupNode(groups, connection.Group ?? string.Empty);
                if (this.ShowConnections && connection.ConnectionType != ConnectionType.Group)
                {
                    group.Add(new TreeListNode(connection.Name, connection));
                }
            }

            this.nodes = new[] { root };
            if (this.tlGroups != null)
            {
                this.tlGroups.Nodes = this.nodes;
            }
        }

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();
            this.tlGroups.Nodes = this.nodes;
            this.tlGroups.AllowsMultipleSelection = this.AllowsMultipleSelection;
        }

        private static TreeListNode GroupNode(Dictionary<string, TreeListNode> groups, string path)
        {
            TreeListNode node;
            if (!groups.TryGetValue(path, out node))
            {
                var slash = path.LastIndexOf('\\');
                node = GroupNode(groups, slash < 0 ? string.Empty : path.Substring(0, slash)).Add(new TreeListNode(path.Substring(slash + 1), path));
                groups[path] = node;
            }

            return node;
        }
    }
}
