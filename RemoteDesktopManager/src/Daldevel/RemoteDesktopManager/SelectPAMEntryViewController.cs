using System.Linq;
using System.Windows.Forms;
using Client;
using Client.Controls;
using Client.Scaffolds;
using Daldevel.Server.ApiWrapper.Models.Pam.Dto;
using Foundation;

namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// Chooses an account of a privileged access server's tree; OK needs an account (an item
    /// without children) chosen.
    /// </summary>
    [Register("SelectPAMEntryViewController")]
    public class SelectPAMEntryViewController : BaseViewController
    {
        private readonly BrokeringTreeItem root;

        public SelectPAMEntryViewController(BrokeringTreeItem root) : base("SelectPAMEntryViewController", NSBundle.MainBundle)
        {
            this.root = root;
        }

        [Outlet]
        private TreeListView tlEntries { get; set; }

        public string EntryID { get; private set; }

        public string EntryName { get; private set; }

        public DialogResult ShowDialog()
        {
            return DialogHelper.RunSheetForController(this);
        }

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();
            this.tlEntries.Nodes = this.root.Children.Select(Node).ToArray();
        }

        public override bool OnBeforeOKClick()
        {
            var account = this.tlEntries.SelectedNodes.Select(n => (BrokeringTreeItem)n.Tag).FirstOrDefault(i => i.Children == null || i.Children.Count == 0);
            if (!base.OnBeforeOKClick() || account == null)
            {
                return false;
            }

            this.EntryID = account.ID;
            this.EntryName = account.Name;
            return true;
        }

        private static TreeListNode Node(BrokeringTreeItem item)
        {
            var node = new TreeListNode(item.Name, item);
            item.Children?.ForEach(child => node.Add(Node(child)));
            return node;
        }
    }
}
