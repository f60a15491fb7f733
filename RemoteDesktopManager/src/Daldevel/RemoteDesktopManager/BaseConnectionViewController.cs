using System;
using System.Collections.Generic;
using System.Linq;
using Client;
using CoreGraphics;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Properties;
using Foundation;

namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// The editor of an entry, shown inside ConnectionHostViewController. It works on a model of
    /// the entry; the host asks it before OK and gives it the type chosen.
    /// </summary>
    public class BaseConnectionViewController : BaseViewController
    {
        private string savedGroup;

        public BaseConnectionViewController(IntPtr handle) : base(handle)
        {
            this.Initialize(new Connection());
        }

        [Export("initWithCoder:")]
        public BaseConnectionViewController(NSCoder coder) : base(coder)
        {
            this.Initialize(new Connection());
        }

        public BaseConnectionViewController(Connection connection, string nibName, NSBundle bundle) : base(nibName, bundle)
        {
            this.Initialize(connection);
        }

        [Export("ConnectionModel")]
        public ConnectionModel ConnectionModel { get; private set; }

        public Connection Connection
        {
            get { return this.ConnectionModel.Connection; }
        }

        /// <summary>
        /// The entry is not in the data source yet.
        /// </summary>
        public bool IsNew
        {
            get { return ConnectionManager.FindConnection(this.Connection.ID.ToString()) == null; }
        }

        /// <summary>
        /// Set before the view is shown.
        /// </summary>
        public ConnectionEditMode ConnectionEditMode { get; set; }

        public bool IsTemplateMode
        {
            get { return this.ConnectionEditMode == ConnectionEditMode.Template; }
        }

        /// <summary>
        /// The name a session left without one takes: its host.
        /// </summary>
        public string DefaultName
        {
            get { return this.Connection.Host; }
        }

        /// <summary>
        /// Whether the entry may be saved in the group: the data source takes changes (online, or
        /// offline with offline edits allowed) and the user may add the entry there or, for an
        /// entry already saved, edit it and, to move it to another group, move entries. Says why
        /// when it may not.
        /// </summary>
        public bool CanSaveInGroup(string group, bool isNew)
        {
            var dataSource = ConnectionManager.DataSource;
            bool allowed;
            if (dataSource == null || (dataSource.IsOffline && !dataSource.Settings.AllowOfflineEdit))
            {
                allowed = false;
            }
            else if (isNew)
            {
                var groupConnection = Kernel.ConnectionService.Connections.FirstOrDefault(c => c.ConnectionType == ConnectionType.Group && c.Group == group);
                allowed = SecurityManager.EnableAdd(groupConnection, string.IsNullOrEmpty(group));
            }
            else
            {
                allowed = SecurityManager.EnableEdit(this.Connection) && (group == this.savedGroup || this.Connection.IsPrivate || SecurityManager.CanMove);
            }

            if (!allowed)
            {
                Kernel.UIService.ShowValidationMessage(MsgResources.YouAreNotAllowedToSaveInThisGroup);
            }

            return allowed;
        }

        /// <summary>
        /// Makes the entry of the first type chosen.
        /// </summary>
        public virtual void SaveSelectedType(IEnumerable<IConnectionTypeDescriptor> selectedTypeDescriptors)
        {
            this.Connection.ConnectionType = ConnectionTypeDescriptor.ToConnectionType(selectedTypeDescriptors.First().TypeValue);
        }

        /// <summary>
        /// The view would like the size it was laid out with.
        /// </summary>
        public virtual void CalculatePreferredSize()
        {
            var view = (ConnectionView)this.View;
            view.PreferredSize = new CGSize(view.Frame.Width, view.Frame.Height);
        }

        private void Initialize(Connection connection)
        {
            this.ConnectionModel = new ConnectionModel(connection);
            this.savedGroup = GroupConnectionTypeManager.SanitizeGroup(connection.Group);
        }
    }
}
