using System;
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
    /// Chooses the jump host of an entry among the data source's jump entries; OK with none chosen
    /// leaves the entry without one.
    /// </summary>
    [Register("ConnectionJumpViewController")]
    public class ConnectionJumpViewController : BaseViewController
    {
        private readonly Guid connectionId;

        private readonly ConnectionJumpModel jump;

        public ConnectionJumpViewController(Guid connectionId, ConnectionJumpModel jump) : base("ConnectionJumpViewController", NSBundle.MainBundle)
        {
            this.connectionId = connectionId;
            this.jump = jump;
        }

        [Outlet]
        private TreeListView tlJumps { get; set; }

        public DialogResult ShowDialog()
        {
            return DialogHelper.RunSheetForController(this);
        }

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();
            var current = this.jump.JumpConnection;
            this.tlJumps.Nodes = Kernel.ConnectionService.Connections
                .Where(c => c.ConnectionType == ConnectionType.Jump && c.ID != this.connectionId)
                .Select(c => new TreeListNode(c.Name, c)).ToArray();
            this.tlJumps.SelectedNodes = this.tlJumps.Nodes.Where(n => ((Connection)n.Tag).ID == current?.ID).ToArray();
        }

        public override bool OnBeforeOKClick()
        {
            if (!base.OnBeforeOKClick())
            {
                return false;
            }

            this.jump.JumpConnection = this.tlJumps.SelectedNodes.Select(n => (Connection)n.Tag).FirstOrDefault();
            return true;
        }
    }
}
