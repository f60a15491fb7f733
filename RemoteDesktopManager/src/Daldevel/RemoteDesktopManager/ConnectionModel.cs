using System;
using System.Linq;
using AppKit;
using Client;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;
using Foundation;

namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// An entry as its editor binds to it: each property reads and writes the entry, and tells its
    /// observers when it changes.
    /// </summary>
    [Register("ConnectionModel")]
    public class ConnectionModel : NSObject
    {
        private NSImage image;

        private ConnectionModel credentialConnection;

        private bool credentialConnectionLookedUp;

        public ConnectionModel(Connection connection)
        {
            this.Connection = connection;
            // An entry that is not a session logs on nowhere: it takes its credentials from no source.
            this.AvailableCredentialModes = NSArray<ValueItem>.FromNSObjects(Enum.GetValues(typeof(CredentialMode)).Cast<CredentialMode>().Where(m => m == CredentialMode.None || Kernel.ConnectionTypeService.IsSessionType(connection.ConnectionType)).Select(m => new ValueItem((int)m, m.ToString())).ToArray());
            this.AvailableDisplayModes = NSArray<ValueItem>.FromNSObjects(Enum.GetValues(typeof(ConnectionDisplayMode)).Cast<ConnectionDisplayMode>().Select(m => new ValueItem((int)m, m.ToString())).ToArray());
            this.Jump = new ConnectionJumpModel(connection);
        }

        [Export("Connection")]
        public Connection Connection { get; }

        [Export("AvailableCredentialModes")]
        public NSArray<ValueItem> AvailableCredentialModes { get; }

        [Export("AvailableDisplayModes")]
        public NSArray<ValueItem> AvailableDisplayModes { get; }

        [Export("CredentialSourceModeValue")]
        public ValueItem CredentialSourceModeValue
        {
            get { return this.AvailableCredentialModes.ToManagedArray().FirstOrDefault(m => m.Value == (int)this.Connection.CredentialMode); }
            set
            {
                this.WillChangeValue("CredentialSourceModeValue");
                this.Connection.CredentialMode = value == null ? CredentialMode.None : (CredentialMode)value.Value;
                this.DidChangeValue("CredentialSourceModeValue");
            }
        }

        /// <summary>
        /// Setting it also changes the key path Connection.DisplayMode.
        /// </summary>
        [Export("DisplayModeValue")]
        public ValueItem DisplayModeValue
        {
            get { return this.AvailableDisplayModes.ToManagedArray().FirstOrDefault(m => m.Value == (int)this.Connection.DisplayMode); }
            set
            {
                this.WillChangeValue("DisplayModeValue");
                this.WillChangeValue("Connection.DisplayMode");
                this.Connection.DisplayMode = value == null ? ConnectionDisplayMode.Docked : (ConnectionDisplayMode)value.Value;
                this.DidChangeValue("Connection.DisplayMode");
                this.DidChangeValue("DisplayModeValue");
            }
        }

        /// <summary>
        /// The transport of the session type.
        /// </summary>
        [Export("TransportTypeValue")]
        public int TransportTypeValue
        {
            get { return this.Connection.SubMode; }
            set
            {
                this.WillChangeValue("TransportTypeValue");
                this.Connection.SubMode = value;
                this.DidChangeValue("TransportTypeValue");
            }
        }

        [Export("CredentialConnectionID")]
        public string CredentialConnectionID
        {
            get { return this.Connection.CredentialConnectionID; }
        }

        /// <summary>
        /// The linked credential: the entry the ID names or, for the empty GUID, the first
        /// credential of the credential group. Setting it links that entry.
        /// </summary>
        [Export("CredentialConnection")]
        public ConnectionModel CredentialConnection
        {
            get
            {
                if (!this.credentialConnectionLookedUp)
                {
                    var found = this.Connection.CredentialConnectionID == Guid.Empty.ToString()
                        ? Kernel.ConnectionService.Credentials.FirstOrDefault(c => c.Group == this.Connection.CredentialConnectionGroup)
                        : ConnectionManager.FindConnection(this.Connection.CredentialConnectionID);
                    this.credentialConnection = found == null ? null : new ConnectionModel(found);
                    this.credentialConnectionLookedUp = true;
                }

                return this.credentialConnection;
            }
            set
            {
                this.SetCredentialConnection(value);
            }
        }

        /// <summary>
        /// The credential of the private vault that the entry is linked to.
        /// </summary>
        [Export("PersonalCredentialConnection")]
        public ConnectionModel PersonalCredentialConnection
        {
            get { return this.CredentialConnection; }
            set { this.SetCredentialConnection(value); }
        }

        [Export("CredentialConnectionGroup")]
        public string CredentialConnectionGroup
        {
            get
            {
                return this.Connection.CredentialConnectionGroup;
            }
            set
            {
                this.WillChangeValue("CredentialConnectionGroup");
                this.Connection.CredentialConnectionGroup = value;
                this.credentialConnectionLookedUp = false;
                this.DidChangeValue("CredentialConnectionGroup");
            }
        }

        [Export("CredentialDynamicValue")]
        public string CredentialDynamicValue
        {
            get
            {
                return this.Connection.CredentialDynamicValue;
            }
            set
            {
                this.WillChangeValue("CredentialDynamicValue");
                this.Connection.CredentialDynamicValue = value;
                this.DidChangeValue("CredentialDynamicValue");
            }
        }

        [Export("CredentialDynamicDescription")]
        public string CredentialDynamicDescription
        {
            get
            {
                return this.Connection.CredentialDynamicDescription;
            }
            set
            {
                this.WillChangeValue("CredentialDynamicDescription");
                this.Connection.CredentialDynamicDescription = value;
                this.DidChangeValue("CredentialDynamicDescription");
            }
        }

        [Export("PamCredentialID")]
        public string PamCredentialID
        {
            get
            {
                return this.Connection.PamCredentialID;
            }
            set
            {
                this.WillChangeValue("PamCredentialID");
                this.Connection.PamCredentialID = value;
                this.DidChangeValue("PamCredentialID");
            }
        }

        [Export("PamCredentialName")]
        public string PamCredentialName
        {
            get
            {
                return this.Connection.PamCredentialName;
            }
            set
            {
                this.WillChangeValue("PamCredentialName");
                this.Connection.PamCredentialName = value;
                this.DidChangeValue("PamCredentialName");
            }
        }

        [Export("Name")]
        public string Name
        {
            get
            {
                return this.Connection.Name;
            }
            set
            {
                this.WillChangeValue("Name");
                this.Connection.Name = value;
                this.DidChangeValue("Name");
            }
        }

        [Export("TemplateName")]
        public string TemplateName
        {
            get
            {
                return this.Connection.TemplateName;
            }
            set
            {
                this.WillChangeValue("TemplateName");
                this.Connection.TemplateName = value;
                this.DidChangeValue("TemplateName");
            }
        }

        [Export("Group")]
        public string Group
        {
            get
            {
                return this.Connection.Group;
            }
            set
            {
                this.WillChangeValue("Group");
                this.Connection.Group = value;
                this.DidChangeValue("Group");
            }
        }

        [Export("ConnectionSubType")]
        public string ConnectionSubType
        {
            get
            {
                return this.Connection.ConnectionSubType;
            }
            set
            {
                this.WillChangeValue("ConnectionSubType");
                this.Connection.ConnectionSubType = value;
                this.DidChangeValue("ConnectionSubType");
            }
        }

        /// <summary>
        /// The image chosen for the entry, kept here since the entry has none of its own; null
        /// shows the default image of its kind.
        /// </summary>
        [Export("Image")]
        public NSImage Image
        {
            get
            {
                return this.image;
            }
            set
            {
                this.WillChangeValue("Image");
                this.image = value;
                this.DidChangeValue("Image");
            }
        }

        public ConnectionJumpModel Jump { get; }

        public ConnectionVPN VPN
        {
            get { return this.Connection.VPN; }
        }

        /// <summary>
        /// Tells the views bound to the entry's credentials that these were replaced.
        /// </summary>
        public void ResetCredentialsModel()
        {
            this.WillChangeValue("Connection.Credentials");
            this.DidChangeValue("Connection.Credentials");
        }

        private void SetCredentialConnection(ConnectionModel value)
        {
            this.WillChangeValue("CredentialConnectionID");
            this.Connection.CredentialConnectionID = value?.Connection.ID.ToString();
            this.credentialConnection = value;
            this.credentialConnectionLookedUp = true;
            this.DidChangeValue("CredentialConnectionID");
        }
    }
}
