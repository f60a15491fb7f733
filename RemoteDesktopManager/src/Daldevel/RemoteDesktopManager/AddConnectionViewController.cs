using System.Linq;
using Client;
using Client.Controls;
using Daldevel.RemoteDesktopManager.Business;
using Foundation;

namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// Lists the types its model allows; OK needs one chosen, and makes a new entry of each type
    /// chosen.
    /// </summary>
    [Register("AddConnectionViewController")]
    public class AddConnectionViewController : BaseViewController
    {
        private readonly ConnectionItemListViewModel model;

        public AddConnectionViewController(ConnectionItemListViewModel model) : base("AddConnectionViewController", NSBundle.MainBundle)
        {
            this.model = model;
        }

        [Outlet]
        private TreeListView tlTypes { get; set; }

        public Connection[] GetList()
        {
            return this.tlTypes.SelectedNodes.Select(n => ConnectionTypeDescriptor.CreateConnection((IConnectionTypeDescriptor)n.Tag)).ToArray();
        }

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();
            this.tlTypes.Nodes = this.model.GetTypeDescriptors().Select(d => new TreeListNode(d.Name, d)).ToArray();
        }

        public override bool OnBeforeOKClick()
        {
            return base.OnBeforeOKClick() && this.tlTypes.SelectedNodes.Length > 0;
        }
    }
}
