using System.Linq;
using AppKit;
using Client;
using Client.Controls;
using CoreGraphics;
using Daldevel.RemoteDesktopManager.Business;
using Foundation;

namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// The window that edits an entry: the entry's editor, the list of the types the entry can
    /// take and a sidebar, above OK and Cancel. OK asks the editor first, then gives it the type
    /// chosen.
    /// </summary>
    [Register("ConnectionHostViewController")]
    public class ConnectionHostViewController : BaseViewController
    {
        private readonly BaseConnectionViewController controller;

        private readonly ConnectionType type;

        private bool canChangeType;

        private bool showSidebar;

        /// <summary>
        /// The type is the kind of what is edited: for Credential, the entry's credentials.
        /// </summary>
        public ConnectionHostViewController(BaseConnectionViewController controller, Connection connection, ConnectionType type, ConnectionOverrideMode overrideMode) : base("ConnectionHostViewController", NSBundle.MainBundle)
        {
            this.controller = controller;
            this.Connection = connection;
            this.type = type;
        }

        [Outlet]
        private TreeListView tlTypes { get; set; }

        [Outlet]
        private NSView vSidebar { get; set; }

        [Outlet]
        private NSView vContent { get; set; }

        public Connection Connection { get; }

        public bool CanChangeType
        {
            get
            {
                return this.canChangeType;
            }
            set
            {
                this.canChangeType = value;
                if (this.tlTypes != null)
                {
                    this.tlTypes.Hidden = !value;
                }
            }
        }

        public bool ShowSidebar
        {
            get
            {
                return this.showSidebar;
            }
            set
            {
                this.showSidebar = value;
                if (this.vSidebar != null)
                {
                    this.vSidebar.Hidden = !value;
                }
            }
        }

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();

            var model = this.type == ConnectionType.Credential
                ? new ConnectionItemListViewModel { CanLoadCredentialTypes = true }
                : new ConnectionItemListViewModel { CanLoadSessionTypes = true, CanLoadVPNTypes = true, CanLoadSyncTypes = true, CanLoadDataEntryTypes = true, CanLoadDocumentTypes = true, CanLoadContactTypes = true };
            var current = this.CurrentTypeValue();
            this.tlTypes.Nodes = model.GetTypeDescriptors().Select(d => new TreeListNode(d.Name, d)).ToArray();
            this.tlTypes.SelectedNodes = this.tlTypes.Nodes.Where(n => Equals(((IConnectionTypeDescriptor)n.Tag).TypeValue, current)).Take(1).ToArray();
            this.tlTypes.Hidden = !this.canChangeType;
            this.vSidebar.Hidden = !this.showSidebar;

            this.vContent.AddSubview(this.controller.View);
            this.controller.CalculatePreferredSize();
            var size = ((ConnectionView)this.controller.View).PreferredSize;
            this.vContent.Frame = new CGRect(this.vContent.Frame.X, this.vContent.Frame.Y, size.Width, size.Height);
        }

        public override bool OnBeforeOKClick()
        {
            if (!base.OnBeforeOKClick() || !this.controller.OnBeforeOKClick())
            {
                return false;
            }

            if (this.canChangeType && this.tlTypes.SelectedNodes.Length > 0)
            {
                this.controller.SaveSelectedType(this.tlTypes.SelectedNodes.Select(n => (IConnectionTypeDescriptor)n.Tag));
            }

            return true;
        }

        /// <summary>
        /// The type value of the entry's current type, where the entry keeps it.
        /// </summary>
        private object CurrentTypeValue()
        {
            switch (this.type)
            {
                case ConnectionType.Credential:
                    return this.Connection.Credentials.CredentialType;
                case ConnectionType.VPN:
                    return this.Connection.VPN.Application;
                case ConnectionType.Sync:
                    return this.Connection.Sync.SyncType;
                case ConnectionType.DataEntry:
                    return this.Connection.DataEntry.ConnectionType;
                default:
                    return this.type;
            }
        }
    }
}
