/*
 * Runs the general tab of the connection editor: name, group, image, credential source and display
 * mode for the many entry types listed in the attributes below. Its exported properties are
 * key-value compliant, so nib bindings read them and refresh when a setter raises
 * WillChangeValue/DidChangeValue. AwakeFromNib seeds those properties from ConnectionModel and
 * registers observers on five model key paths. ObserveValue then recomputes which credential
 * controls are visible and which display modes are offered. Button actions open pickers or sheets
 * and write the results back into ConnectionModel or Connection. OnBeforeOKClick validates the
 * entry and clears credential fields that the chosen mode does not use. Dispose removes the same
 * observers and releases the outlets.
 */
namespace Daldevel.RemoteDesktopManager
{
    using AppKit;
    using CoreGraphics;
    using Foundation;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using Client;
    using Client.Scaffolds;
    using Core.Graphics;
    using Daldevel.RemoteDesktopManager.Business;
    using Daldevel.RemoteDesktopManager.Business.DataSources;
    using Daldevel.RemoteDesktopManager.Managers;
    using Services;
    using Daldevel.RemoteDesktopManager.Properties;
    using Daldevel.RemoteDesktopManager.Functions;
    using System.Windows.Forms;
    using Daldevel.Utils;

    // Each ViewForConnectionType attribute names one connection type. Register exposes the class
    // to the Objective-C runtime as ConnectionViewController, which is the name the nib refers to.
    [ViewForConnectionType(ConnectionType.Spice)]
    [ViewForConnectionType(ConnectionType.XenServer)]
    [ViewForConnectionType(ConnectionType.Radmin)]
    [ViewForConnectionType(ConnectionType.Bastion)]
    [ViewForConnectionType(ConnectionType.AwsConsole)]
    [ViewForConnectionType(ConnectionType.AwsSsm)]
    [ViewForConnectionType(ConnectionType.AzureBastion)]
    [ViewForConnectionType(ConnectionType.VSphere)]
    [ViewForConnectionType(ConnectionType.Sync)]
    [ViewForConnectionType(ConnectionType.Ec2)]
    [ViewForConnectionType(ConnectionType.Hamachi)]
    [ViewForConnectionType(ConnectionType.SSHShell)]
    [ViewForConnectionType(ConnectionType.PCAnywhere)]
    [ViewForConnectionType(ConnectionType.Dameware)]
    [ViewForConnectionType(ConnectionType.Rlogin)]
    [ViewForConnectionType(ConnectionType.HyperV)]
    [ViewForConnectionType(ConnectionType.VPN)]
    [ViewForConnectionType(ConnectionType.VMware)]
    [ViewForConnectionType(ConnectionType.Telnet)]
    [ViewForConnectionType(ConnectionType.AppleRemoteDesktop)]
    [ViewForConnectionType(ConnectionType.SessionTool)]
    [ViewForConnectionType(ConnectionType.WebBrowser)]
    [ViewForConnectionType(ConnectionType.Putty)]
    [ViewForConnectionType(ConnectionType.ChromeRemoteDesktop)]
    [ViewForConnectionType(ConnectionType.FreeRdp)]
    [ViewForConnectionType(ConnectionType.AmmyyAdmin)]
    [ViewForConnectionType(ConnectionType.LogMeIn)]
    [ViewForConnectionType(ConnectionType.Ftp)]
    [ViewForConnectionType(ConnectionType.TeamViewer)]
    [ViewForConnectionType(ConnectionType.VMwareConsole)]
    [ViewForConnectionType(ConnectionType.XWindow)]
    [ViewForConnectionType(ConnectionType.Scp)]
    [ViewForConnectionType(ConnectionType.Sftp)]
    [ViewForConnectionType(ConnectionType.FileExplorer)]
    [ViewForConnectionType(ConnectionType.S3)]
    [ViewForConnectionType(ConnectionType.OneDrive)]
    [ViewForConnectionType(ConnectionType.Dropbox)]
    [ViewForConnectionType(ConnectionType.AzureStorage)]
    [ViewForConnectionType(ConnectionType.ScreenConnect)]
    [ViewForConnectionType(ConnectionType.ITerm)]
    [ViewForConnectionType(ConnectionType.Terminal)]
    [ViewForConnectionType(ConnectionType.Splashtop)]
    [ViewForConnectionType(ConnectionType.SecureCRT)]
    [ViewForConnectionType(ConnectionType.WebDav)]
    [ViewForConnectionType(ConnectionType.Wayk)]
    [ViewForConnectionType(ConnectionType.Hub)]
    [ViewForConnectionType(ConnectionType.LastPass)]
    [ViewForConnectionType(ConnectionType.KeePass)]
    [ViewForConnectionType(ConnectionType.OnePassword)]
    [ViewForConnectionType(ConnectionType.StickyPassword)]
    [ViewForConnectionType(ConnectionType.Scp)]
    [ViewForConnectionType(ConnectionType.PasswordServer)]
    [ViewForConnectionType(ConnectionType.Proxy)]
    [ViewForConnectionType(ConnectionType.AzureConsole)]
    [ViewForConnectionType(ConnectionType.PowerShell)]
    [ViewForConnectionType(ConnectionType.VMware)]
    [ViewForConnectionType(ConnectionType.Inventory)]
    [ViewForConnectionType(ConnectionType.Kubernetes)]
    [ViewForConnectionType(ConnectionType.Gateway)]
    [ViewForConnectionType(ConnectionType.Jump)]
    [Register("ConnectionViewController")]
    [ViewForConnectionType(ConnectionType.RDPFilename)]
    [ViewForConnectionType(ConnectionType.VirtualBox)]
    [ViewForConnectionType(ConnectionType.DataEntry)]
    [ViewForConnectionType(ConnectionType.Host)]
    [ViewForConnectionType(ConnectionType.RDPConfigured)]
    [ViewForConnectionType(ConnectionType.ActiveDirectory)]
    [ViewForConnectionType(ConnectionType.VMRC)]
    [ViewForConnectionType(ConnectionType.VirtualPC)]
    [ViewForConnectionType(ConnectionType.Citrix)]
    [ViewForConnectionType(ConnectionType.VNC)]
    [ViewForConnectionType(ConnectionType.ICA)]
    [ViewForConnectionType(ConnectionType.Command)]
    [ViewForConnectionType(ConnectionType.Tunnel)]
    [ViewForConnectionType(ConnectionType.DataReport)]
    [ViewForConnectionType(ConnectionType.Contact)]
    [ViewForConnectionType(ConnectionType.Spiceworks)]
    [ViewForConnectionType(ConnectionType.PasswordBox)]
    [ViewForConnectionType(ConnectionType.TrueKey)]
    [ViewForConnectionType(ConnectionType.TeamPass)]
    [ViewForConnectionType(ConnectionType.Macro)]
    [ViewForConnectionType(ConnectionType.Contact)]
    [ViewForConnectionType(ConnectionType.DataEntry)]
    [ViewForConnectionType(ConnectionType.Document)]
    public class ConnectionViewController : BaseConnectionViewController
    {
        // Starts empty. TransportTypeChanged replaces it with the model's display modes, minus
        // those the current transport cannot use.
        NSArray _availableDisplayModes = new NSArray();
        // Every settable exported property here follows the same pattern: the field write is
        // wrapped in WillChangeValue/DidChangeValue with the exact Export key. If the key strings
        // differ, bound controls never see the change.
        [Export("availableDisplayModes")]
        public NSArray AvailableDisplayModes
        {
            get { return _availableDisplayModes; }
            set
            {
                WillChangeValue("availableDisplayModes");
                _availableDisplayModes = value;
                DidChangeValue("availableDisplayModes");
            }
        }
        // Both assignments in this class set it to true: once in AwakeFromNib and again on every
        // credential-related observer callback.
        bool _canChangeCredentialsMode;
        [Export("canChangeCredentialsMode")]
        public bool CanChangeCredentialsMode
        {
            get { return _canChangeCredentialsMode; }
            set
            {
                WillChangeValue("canChangeCredentialsMode");
                _canChangeCredentialsMode = value;
                DidChangeValue("canChangeCredentialsMode");
            }
        }
        // FillFields first sets the field directly, without a notification, during construction.
        // Later the Connection.DisplayMode observer updates it through the setter, so the bound
        // monitor control refreshes.
        bool _displayMonitorEnabled;
        [Export("displayMonitorEnabled")]
        public bool DisplayMonitorEnabled
        {
            get { return _displayMonitorEnabled; }
            set
            {
                WillChangeValue("displayMonitorEnabled");
                _displayMonitorEnabled = value;
                DidChangeValue("displayMonitorEnabled");
            }
        }
        // Computed on read. The data source must be an advanced one and the editor must not be
        // open as a related popup. It has no setter and raises no change notification, so a bound
        // control is not told when either input changes later.
        [Export("isSecurityGroupAvailable")]
        public bool IsSecurityGroupAvailable
        {
            get { return Kernel.ConnectionService.DataSource.IsAdvancedDataSource && ConnectionEditMode != ConnectionEditMode.RelatedPopup; }
        }
        // Picks the template-name label in template mode and the plain name label otherwise,
        // appending a colon to either resource string.
        [Export("lblNameText")]
        public string LblNameText
        {
            get { return IsTemplateMode ? $"{UIResources.lblTemplateName}:" : $"{UIResources.lblName}:"; }
        }
        // Greys the name label in template mode and uses the standard control text colour
        // otherwise.
        [Export("lblNameTextColor")]
        public NSColor LblNameTextColor
        {
            get { return IsTemplateMode ? ColorConstants.HightlightedGray : NSColor.ControlText; }
        }
        // True only when the credential source mode is CredentialProviderSearch. It is recomputed
        // from the model in AwakeFromNib and in ObserveValue.
        bool _privateVaultSearch;
        [Export("privateVaultSearch")]
        public bool PrivateVaultSearch
        {
            get { return _privateVaultSearch; }
            set
            {
                WillChangeValue("privateVaultSearch");
                _privateVaultSearch = value;
                DidChangeValue("privateVaultSearch");
            }
        }
        // True only when the credential source mode is PrivilegedAccessManagement. It is
        // recomputed alongside the other mode flags.
        bool _privilegedAccount;
        [Export("privilegedAccount")]
        public bool PrivilegedAccount
        {
            get { return _privilegedAccount; }
            set
            {
                WillChangeValue("privilegedAccount");
                _privilegedAccount = value;
                DidChangeValue("privilegedAccount");
            }
        }
        // True when no credential source mode is selected, or when the mode is None.
        bool _sessionSpecificCredentials;
        [Export("sessionSpecificCredentials")]
        public bool SessionSpecificCredentials
        {
            get { return _sessionSpecificCredentials; }
            set
            {
                WillChangeValue("sessionSpecificCredentials");
                _sessionSpecificCredentials = value;
                DidChangeValue("sessionSpecificCredentials");
            }
        }
        // Computed once in FillFields from the connection type and subtype. It gates
        // DisplayMonitorEnabled in both FillFields and ObserveValue.
        bool _supportDualMonitor;
        // AwakeFromNib sets it to true when the stored mode is Embedded. After the set-embedded
        // flow it holds whether the credential editor was confirmed with OK.
        bool _hasEmbeddedCredential;
        [Export("showEmbeddedCredential")]
        public bool ShowEmbeddedCredential
        {
            // Shows the existing embedded credential only in Embedded mode with a credential
            // present. Outside Embedded mode, or with no model or mode, both this and
            // ShowSetEmbededCredential are false.
            get { return ConnectionModel?.CredentialSourceModeValue != null && ConnectionModel.CredentialSourceModeValue.Value == (int)CredentialMode.Embedded ? _hasEmbeddedCredential : false; }
        }
        [Export("showSetEmbeddedCredential")]
        public bool ShowSetEmbededCredential
        {
            // The complement of ShowEmbeddedCredential within Embedded mode. For example, with
            // mode Embedded and _hasEmbeddedCredential false, this is true and the other is false,
            // so only the set button appears.
            get { return ConnectionModel?.CredentialSourceModeValue != null && ConnectionModel.CredentialSourceModeValue.Value == (int)CredentialMode.Embedded ? !_hasEmbeddedCredential : false; }
        }
        // Set by TransportTypeChanged from the connection type service for the selected transport.
        // When false, together with SupportExternal true, it removes Docked and MMTabBar from the
        // offered modes.
        bool _supportEmbedded;
        [Export("supportEmbedded")]
        public bool SupportEmbedded
        {
            get { return _supportEmbedded; }
            set
            {
                WillChangeValue("supportEmbedded");
                _supportEmbedded = value;
                DidChangeValue("supportEmbedded");
            }
        }
        // Set by TransportTypeChanged. When false, External is removed from the offered display
        // modes.
        bool _supportExternal;
        [Export("supportExternal")]
        public bool SupportExternal
        {
            get { return _supportExternal; }
            set
            {
                WillChangeValue("supportExternal");
                _supportExternal = value;
                DidChangeValue("supportExternal");
            }
        }
        // Every assignment in this class sets it to false: once in FillFields and again when the
        // display mode changes.
        bool _unsupportedDisplayMode;
        [Export("unsupportedDisplayMode")]
        public bool UnsupportedDisplayMode
        {
            get { return _unsupportedDisplayMode; }
            set
            {
                WillChangeValue("unsupportedDisplayMode");
                _unsupportedDisplayMode = value;
                DidChangeValue("unsupportedDisplayMode");
            }
        }
        // The outlets below are wired from the nib and stay null until it loads.
        // ReleaseDesignerOutlets disposes each one and sets it back to null.
        [Outlet]
        private NSBox bHeader { get; set; }
        [Outlet]
        private NSButton btnBrowseCredentials { get; set; }
        [Outlet]
        private NSButton btnDeleteSelectedLastPass { get; set; }
        [Outlet]
        private NSButton btnSelectFromList { get; set; }
        [Outlet]
        private NSButton butChangeCredentialsGroup { get; set; }
        [Outlet]
        private NSButton butChangeEmbeddedCredential { get; set; }
        [Outlet]
        private NSButton butJump { get; set; }
        [Outlet]
        private NSButton butMyCredentials { get; set; }
        [Outlet]
        private NSButton butSetEmbeddedCredential { get; set; }
        [Outlet]
        private NSPopUpButton cbCredentials { get; set; }
        [Outlet]
        private NSPopUpButton cbPersonalCredential { get; set; }
        [Outlet]
        private RDMImagePicker ipImage { get; set; }
        [Outlet]
        private NSTextField lblCredentialGroupName { get; set; }
        [Outlet]
        private NSTextField lblEmbededCredentialName { get; set; }
        [Outlet]
        private NSTextField lblLastPassSelection { get; set; }
        [Outlet]
        private NSTextField txtName { get; set; }
        // Hides the base View with a typed version. The loaded view must be a ConnectionView, or
        // the cast throws.
        public new ConnectionView View { get { return (ConnectionView)base.View; } }
        // Each constructor calls FillFields, which dereferences ConnectionModel.Connection. The
        // base constructor must therefore leave ConnectionModel set.
        public ConnectionViewController(IntPtr handle) : base(handle)
        {
            FillFields();
        }
        [Export("initWithCoder:")]
        public ConnectionViewController(NSCoder coder) : base(coder)
        {
            FillFields();
        }
        // Loads the view from the "ConnectionView" nib in the main bundle for the given
        // connection.
        public ConnectionViewController(Connection connection) : base(connection, "ConnectionView", NSBundle.MainBundle)
        {
            FillFields();
        }
        // Holds the credential entry ID that the current dynamic value was chosen for.
        // UpdateFormForCredentialMode keeps the dynamic value only while this matches
        // ConnectionModel.CredentialConnectionID, and clears it otherwise.
        string _credentialDynamicConnectionID;
        string CredentialDynamicConnectionID
        {
            get { return _credentialDynamicConnectionID; }
            set { _credentialDynamicConnectionID = value; }
        }
        // Clears both halves of the dynamic selection. The refresh then hides this delete button,
        // because its condition needs a non-empty description.
        [Action("btnDeleteSelectedLastPass_Click:")]
        void btnDeleteSelectedLastPass_Click(NSObject sender)
        {
            ConnectionModel.CredentialDynamicValue = string.Empty;
            ConnectionModel.CredentialDynamicDescription = string.Empty;
            UpdateFormForCredentialMode();
        }
        // Opens the dynamic-value browser for the linked credential entry, seeded with the current
        // value and description.
        [Action("btnSelectFromList_Click:")]
        void btnSelectFromList_Click(NSObject sender)
        {
            CredentialDynamicParameterBrowseResult result = Kernel.CredentialTypeService.BrowseDynamicValue(Connection, ConnectionManager.FindConnection(ConnectionModel.CredentialConnectionID), ConnectionModel.CredentialDynamicValue, ConnectionModel.CredentialDynamicDescription);
            // A null result or a false Result means the browser was dismissed, and the previous
            // value and description stay as they were.
            if (result == null || !result.Result)
                return;
            ConnectionModel.CredentialDynamicValue = result.Value;
            ConnectionModel.CredentialDynamicDescription = result.Description;
            // Records the credential entry this value belongs to, so the refresh below keeps the
            // value instead of clearing it as stale.
            CredentialDynamicConnectionID = ConnectionModel.CredentialConnectionID;
            UpdateFormForCredentialMode();
        }
        // Lets the user pick the entry's group. The tree is built from the private vault's
        // connections when that service is current, and from the main connection list otherwise.
        [Action("butBrowseClick:")]
        void butBrowseClick(NSObject sender)
        {
            SelectGroupController selectController = new SelectGroupController()
            {
                ShowSessionGroup = true,
                AllowsMultipleSelection = false
            };

            if (Kernel.PrivateConnectionService.IsCurrent)
            {
                selectController.LoadConnectionList(Kernel.PrivateConnectionService.Connections);
            }
            else
            {
                selectController.LoadConnectionList(Kernel.ConnectionService.Connections);
            }

            // Cancel or an empty selection leaves Group untouched.
            if (DialogHelper.RunSheetForController(selectController) == DialogResult.Cancel || ArrayUtils.IsNullOrEmpty(selectController.SelectedNodes)== true)
                return;
            // Joins the selected nodes' tags with backslashes into one group path.
            StringBuilder newGroup = new StringBuilder();
            foreach (TreeListNode node in selectController.SelectedNodes)
            {
                // Root nodes (no parent) are skipped. A node's tag is its whole group path, and an
                // entry has one group, so only one node can be picked.
                if (node.ParentNode != null)
                {
                    if (newGroup.Length > 0)
                    {
                        newGroup.Append("\\");
                    }

                    newGroup.Append(node.Tag.ToString());
                }
            }

            // For example, picking a node whose tag is "Servers\Web" stores "Servers\Web". If only
            // a root node is picked, the builder stays empty and Group becomes an empty string.
            ConnectionModel.Group = newGroup.ToString();
        }
        // UpdateFormForCredentialMode shows this button only in Credential or PrivateVault mode,
        // so the mode is non-null here. In this method the else branches therefore cover
        // PrivateVault: they browse and store the personal credential.
        [Action("butBrowseCredentialsClick:")]
        void butBrowseCredentialsClick(NSObject sender)
        {
            Connection[] credentials;
            if (ConnectionModel.CredentialSourceModeValue.Value == (int)CredentialMode.Credential)
            {
                credentials = Kernel.ConnectionService.CredentialsAndCredentialDataEntries;
            }
            else
            {
                credentials = Kernel.PrivateConnectionService.CredentialsAndCredentialDataEntries;
            }

            // A null result, such as a cancelled browse, leaves both credential links unchanged.
            Connection result = ActionManager.BrowseCredentials(credentials);
            if (result != null)
            {
                if (ConnectionModel.CredentialSourceModeValue.Value == (int)CredentialMode.Credential)
                {
                    ConnectionModel.CredentialConnection = new ConnectionModel(result);
                }
                else
                {
                    ConnectionModel.PersonalCredentialConnection = new ConnectionModel(result);
                }
            }
        }
        // Lets the user pick a privileged-access entry from the data source's brokering tree. With
        // no data source it does nothing.
        [Action("butBrowsePrivilegedAccessesClick:")]
        void butBrowsePrivilegedAccessesClick(NSObject sender)
        {
            if (DataSourceManager.DataSource == null)
                return;
            // For any data source that is not an RDMSConnectionDataSource the cast yields null,
            // root stays null, and the no-passwords message is shown below.
            var rdmsDataSource = DataSourceManager.DataSource as RDMSConnectionDataSource;
            Server.ApiWrapper.Models.Pam.Dto.BrokeringTreeItem root;
            // The finally block restores the normal cursor even if fetching the tree throws. The
            // exception still propagates out of the handler.
            try
            {
                DialogHelper.ShowHourglass(MsgResources.GettingCredentialsFromDaldevelPasswordServer);
                root = rdmsDataSource?.GetPamBrokeringTree();
            }
            finally
            {
                DialogHelper.ShowNormal();
            }


            // The picker opens only when the tree has at least one child. Only OK writes the
            // chosen ID and name into the model.
            if (root?.Children != null && root.Children.Count > 0)
            {
                using (SelectPAMEntryViewController form = new SelectPAMEntryViewController(root))
                {
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        ConnectionModel.PamCredentialID = form.EntryID;
                        ConnectionModel.PamCredentialName = form.EntryName;
                    }
                }
            }
            else
            {
                DialogHelper.ShowMessage(MsgResources.NoPasswordsFound);
            }
        }
        // Picks the group for the linked credential. It works like butBrowseClick, but the tree
        // holds only credentials and shows credential groups instead of session groups.
        [Action("butChangeCredentialsGroupClick:")]
        void butChangeCredentialsGroupClick(NSObject sender)
        {
            SelectGroupController selectController = new SelectGroupController()
            {
                ShowCredentialGroup = true,
                ShowSessionGroup = false,
                AllowsMultipleSelection = false
            };
            selectController.LoadConnectionList(Kernel.ConnectionService.Credentials);

            if (DialogHelper.RunSheetForController(selectController) == DialogResult.Cancel || ArrayUtils.IsNullOrEmpty(selectController.SelectedNodes) == true)
                return;
            StringBuilder newGroup = new StringBuilder();
            foreach (TreeListNode node in selectController.SelectedNodes)
            {
                if (node.ParentNode != null)
                {
                    if (newGroup.Length > 0)
                    {
                        newGroup.Append("\\");
                    }

                    newGroup.Append(node.Tag.ToString());
                }
            }

            // Stores the backslash-joined path, built the same way as in butBrowseClick, including
            // the empty result when only a root is picked.
            ConnectionModel.CredentialConnectionGroup = newGroup.ToString();
        }
        [Action("butChangeEmbededCredentialClick:")]
        void butChangeEmbededCredentialClick(NSObject sender)
        {
            ChangeEmbeddedCredential();
        }
        // Opens the jump editor on this connection's ID and the model's Jump settings. The button
        // label is refreshed afterwards, whatever the dialog returned.
        [Action("butJumpClick:")]
        void butJumpClick(NSObject sender)
        {
            using (ConnectionJumpViewController form = new ConnectionJumpViewController(Connection.ID, ConnectionModel.Jump))
            {
                form.ShowDialog();
            }
            UpdateJumpButton();
        }
        [Action("butMyCredentialsClick:")]
        void butMyCredentialsClick(NSObject sender)
        {
            ActionManager.EditMyPersonalCredentials();
        }
        // Opens an add-only type chooser restricted to credential types. It takes the first chosen
        // type for the connection's embedded credential and then opens the embedded credential
        // editor.
        [Action("butSetEmbeddedCredentialClick:")]
        void butSetEmbeddedCredentialClick(NSObject sender)
        {
            AddConnectionViewController form = new AddConnectionViewController(new ConnectionItemListViewModel()
            {
                CanLoadContactTypes = false,
                CanLoadCredentialTypes = true,
                CanLoadDataEntryTypes = false,
                CanLoadDataEntryTemplates = false,
                CanLoadDocumentTypes = false,
                CanLoadGroupTypes = false,
                CanLoadImportTypes = false,
                CanLoadSessionScriptToolTypes = false,
                CanLoadSessionTypes = false,
                CanLoadSyncTypes = false,
                CanLoadTemplates = false,
                CanLoadVPNTypes = false,
                CanShowGeneral = false,
                ImportOnly = false,
                IsChild = false,
                AddOnly = true
            });
            // Any result other than OK abandons the flow before the credential type is touched.
            if (DialogHelper.RunSheetForController(form) != DialogResult.OK)
                return;

            Connection[] list = form.GetList();
            // Indexes the first entry of the returned list, so a confirmed sheet must return at
            // least one connection.
            Connection.Credentials.CredentialType = list[0].Credentials.CredentialType;
            // The flag becomes true only if the follow-up credential editor is confirmed. The
            // button refresh then swaps the set button for the change controls.
            _hasEmbeddedCredential = ChangeEmbeddedCredential();
            UpdateShowEmbededCredentialButton();
        }

        // Called from Dispose. It disposes each connected outlet and sets it to null, so a second
        // call is harmless.
        void ReleaseDesignerOutlets()
        {
            if (bHeader != null)
            {
                bHeader.Dispose();
                bHeader = null;
            }
            if (btnBrowseCredentials != null)
            {
                btnBrowseCredentials.Dispose();
                btnBrowseCredentials = null;
            }
            if (btnDeleteSelectedLastPass != null)
            {
                btnDeleteSelectedLastPass.Dispose();
                btnDeleteSelectedLastPass = null;
            }
            if (btnSelectFromList != null)
            {
                btnSelectFromList.Dispose();
                btnSelectFromList = null;
            }
            if (butChangeCredentialsGroup != null)
            {
                butChangeCredentialsGroup.Dispose();
                butChangeCredentialsGroup = null;
            }
            if (butChangeEmbeddedCredential != null)
            {
                butChangeEmbeddedCredential.Dispose();
                butChangeEmbeddedCredential = null;
            }
            if (butJump != null)
            {
                butJump.Dispose();
                butJump = null;
            }
            if (butMyCredentials != null)
            {
                butMyCredentials.Dispose();
                butMyCredentials = null;
            }
            if (butSetEmbeddedCredential != null)
            {
                butSetEmbeddedCredential.Dispose();
                butSetEmbeddedCredential = null;
            }
            if (cbCredentials != null)
            {
                cbCredentials.Dispose();
                cbCredentials = null;
            }
            if (cbPersonalCredential != null)
            {
                cbPersonalCredential.Dispose();
                cbPersonalCredential = null;
            }
            if (ipImage != null)
            {
                ipImage.Dispose();
                ipImage = null;
            }
            if (lblCredentialGroupName != null)
            {
                lblCredentialGroupName.Dispose();
                lblCredentialGroupName = null;
            }
            if (lblEmbededCredentialName != null)
            {
                lblEmbededCredentialName.Dispose();
                lblEmbededCredentialName = null;
            }
            if (lblLastPassSelection != null)
            {
                lblLastPassSelection.Dispose();
                lblLastPassSelection = null;
            }
            if (txtName != null)
            {
                txtName.Dispose();
                txtName = null;
            }
        }

        // Edits a clone of the connection, so cancelling leaves Connection untouched. On OK only
        // the clone's Credentials are copied back and the credentials model is reset so it
        // reflects them. Returns whether the change was committed.
        private bool ChangeEmbeddedCredential()
        {
            Connection tempConnection = Connection.Clone(true, true);
            using (ConnectionCredentialsViewController credentialViewController = new ConnectionCredentialsViewController(tempConnection))
            using (ConnectionHostViewController embeddedHostForm = new ConnectionHostViewController(credentialViewController, tempConnection, ConnectionType.Credential, ConnectionOverrideMode.Disable))
            {
                embeddedHostForm.CanChangeType = true;
                embeddedHostForm.ShowSidebar = true;
                if (DialogHelper.RunSheetForController(embeddedHostForm) != DialogResult.OK)
                    return false;
                Connection.Credentials = tempConnection.Credentials;
                ConnectionModel.ResetCredentialsModel();

                return true;
            }
        }

        // Returns either an empty array or a one-element array with the default large image. VPN
        // entries are looked up by VPN application and subtype, and all others by connection type
        // and subtype.
        private IImage[] GetDefaultLargeImage()
        {
            IImage img;
            if (Connection.ConnectionType == ConnectionType.VPN)
            {
                img = Kernel.ImageService.GetDefaultLargeImage(ConnectionModel.Connection.VPN.Application, ConnectionModel.Connection.VPN.ApplicationSubType);
            }
            else
            {
                img = Kernel.ImageService.GetDefaultLargeImage(ConnectionModel.Connection.ConnectionType, ConnectionModel.Connection.ConnectionSubType);
            }

            if (img != null)
            {
                return new IImage[] { img };
            }

            return new IImage[0];
        }

        // With no model, the method returns before registering any observer or event handler, so
        // none of the observer-driven refreshes below happen.
        public override void AwakeFromNib()
        {
            base.AwakeFromNib();

            if (ConnectionModel == null)
                return;

            // In template mode the name field shows the template's name, taken from the template
            // service.
            if (IsTemplateMode)
            {
                ConnectionModel.Name = Kernel.TemplateService.GetTemplateName(ConnectionModel.Connection);
            }

            if (ipImage != null)
            {
                // Binds the picker's Value to the model's Image, so a picked image writes straight
                // into ConnectionModel.
                ipImage.Bind(new NSString("Value"), ConnectionModel, "Image", ObjectHelper.NSDictionaryEmpty);
                if (ConnectionEditMode != ConnectionEditMode.Template)
                {
                    // Passes the method itself, so the picker can fetch default images on demand.
                    // This is skipped when the edit mode is Template.
                    ipImage.AddDefaultImageList(GetDefaultLargeImage);
                }

                // When the entry has no image of its own, the picker shows the first default
                // image, if one exists.
                if (ConnectionModel.Image == null)
                {
                    if (GetDefaultLargeImage().Length > 0)
                    {
                        ipImage.Image = GetDefaultLargeImage()[0].ToNSImage();
                    }
                }
            }

            // The TransportTypeValue observer below is registered without the Initial option. This
            // explicit call is what first filters the display modes for the stored transport.
            if (Connection != null)
            {
                TransportTypeChanged(Connection.SubMode);
            }

            // Warns when the entry is in Credential mode but its credential entry cannot be found.
            // OnBeforeOKClick later switches such an entry to None.
            if (ConnectionModel.CredentialSourceModeValue != null)
            {
                if (ConnectionModel.CredentialSourceModeValue.Value == (int)CredentialMode.Credential)
                {
                    if (ConnectionModel.CredentialConnection == null)
                    {
                        Kernel.UIService.ShowValidationMessage(MsgResources.UnableToFindTheCredentialsSessionThisSettingWillBeLost);
                    }
                }
            }

            CredentialDynamicConnectionID = ConnectionModel.CredentialConnectionID;
            SessionSpecificCredentials = ConnectionModel.CredentialSourceModeValue == null || ConnectionModel.CredentialSourceModeValue.Value == (int)CredentialMode.None;
            PrivateVaultSearch = ConnectionModel.CredentialSourceModeValue != null && ConnectionModel.CredentialSourceModeValue.Value == (int)CredentialMode.CredentialProviderSearch;
            PrivilegedAccount = ConnectionModel.CredentialSourceModeValue != null && ConnectionModel.CredentialSourceModeValue.Value == (int)CredentialMode.PrivilegedAccessManagement;
            CanChangeCredentialsMode = true;
            _hasEmbeddedCredential = ConnectionModel.CredentialSourceModeValue != null && ConnectionModel.CredentialSourceModeValue.Value == (int)CredentialMode.Embedded;

            // With the Initial option, ObserveValue runs at once for the first four key paths. The
            // credential controls and the monitor flag are therefore set before the view appears.
            // TransportTypeValue uses the New option so its callback can read the new value from
            // the change dictionary.
            ConnectionModel.AddObserver(this, "DisplayModeValue".ToNSString(), NSKeyValueObservingOptions.Initial, IntPtr.Zero);
            ConnectionModel.AddObserver(this, "CredentialSourceModeValue".ToNSString(), NSKeyValueObservingOptions.Initial, IntPtr.Zero);
            ConnectionModel.AddObserver(this, "CredentialConnectionID".ToNSString(), NSKeyValueObservingOptions.Initial, IntPtr.Zero);
            ConnectionModel.AddObserver(this, "Connection.DisplayMode".ToNSString(), NSKeyValueObservingOptions.Initial, IntPtr.Zero);
            ConnectionModel.AddObserver(this, "TransportTypeValue".ToNSString(), NSKeyValueObservingOptions.New, IntPtr.Zero);


            // Focuses the name field once the view is in a window. Dispose removes this handler.
            View.DidMoveToWindow += SetFirstResponder;

            UpdateJumpButton();
        }
        // Sizes the view to the header box frame, so bHeader must be connected when this runs.
        public override void CalculatePreferredSize()
        {
            nfloat height = bHeader.Frame.Height;
            nfloat width = bHeader.Frame.Width;
            View.PreferredSize = new CGSize(width, height);
        }
        // Each branch acts only on notifications from ConnectionModel and returns after handling
        // one. Any other key path or sender goes to the base class.
        public override void ObserveValue(NSString keyPath, NSObject ofObject, NSDictionary change, IntPtr context)
        {
            if (keyPath == "DisplayModeValue" || keyPath == "CredentialSourceModeValue" || keyPath == "CredentialConnectionID")
            {
                if (ofObject == ConnectionModel)
                {
                    UpdateShowEmbededCredentialButton();
                    UpdateFormForCredentialMode();
                    // Only a mode change re-syncs the recorded ID, and only after the refresh
                    // above has run. For example, with the ID recorded as A, picking credential B
                    // fires the CredentialConnectionID branch, the refresh sees B differ from A,
                    // and the dynamic value is cleared.
                    if (keyPath == "CredentialSourceModeValue")
                    {
                        CredentialDynamicConnectionID = ConnectionModel.CredentialConnectionID;
                    }
                    UpdateBrowsePrivilegedCredentialsButton();
                    UpdateBrowseMyCredentialsButton();
                    SessionSpecificCredentials = ConnectionModel.CredentialSourceModeValue == null || ConnectionModel.CredentialSourceModeValue.Value == (int)CredentialMode.None;
                    PrivateVaultSearch = ConnectionModel.CredentialSourceModeValue != null && ConnectionModel.CredentialSourceModeValue.Value == (int)CredentialMode.CredentialProviderSearch;
                    PrivilegedAccount = ConnectionModel.CredentialSourceModeValue != null && ConnectionModel.CredentialSourceModeValue.Value == (int)CredentialMode.PrivilegedAccessManagement;
                    CanChangeCredentialsMode = true;

                    return;
                }
            }
            if (keyPath == "Connection.DisplayMode")
            {
                if (ofObject == ConnectionModel)
                {
                    // Monitor selection is enabled only for types that support dual monitors, and
                    // only when the entry is neither docked nor in the tab bar.
                    DisplayMonitorEnabled = _supportDualMonitor && ConnectionModel.Connection.DisplayMode != ConnectionDisplayMode.Docked && ConnectionModel.Connection.DisplayMode != ConnectionDisplayMode.MMTabBar;
                    UnsupportedDisplayMode = false;

                    return;
                }
            }
            if (keyPath == "TransportTypeValue")
            {
                if (ofObject == ConnectionModel)
                {
                    // The new value is present because the observer was registered with the New
                    // option. A missing or non-number value is ignored.
                    NSNumber value = change[AppkitConstants.NSKeyValueChangeNewKey] as NSNumber;
                    if (value != null)
                    {
                        TransportTypeChanged(value.Int32Value);
                    }

                    return;
                }
            }

            base.ObserveValue(keyPath, ofObject, change, context);
        }
        // Validates before the base check and normalises credential fields by mode. It returns
        // false, and the dialog stays open, on a bad group, a missing required name or a failed
        // base check.
        public override bool OnBeforeOKClick()
        {
            // The group is sanitised first, and the sanitised form is both checked and stored.
            var newGroup = Daldevel.RemoteDesktopManager.Managers.GroupConnectionTypeManager.SanitizeGroup(ConnectionModel.Group);
            if (!CanSaveInGroup(newGroup, IsNew))
            {
                return false;
            }
            ConnectionModel.Group = newGroup;

            // A blank name fails in template mode. Outside template mode it passes if DefaultName
            // is not blank, and DefaultName is filled in after the base check.
            if (string.IsNullOrWhiteSpace(ConnectionModel.Name))
            {
                if (IsTemplateMode)
                {
                    Kernel.UIService.ShowValidationMessage(MsgResources.TheTemplateNameIsRequired);
                    return false;
                }
                else
                {
                    if (string.IsNullOrWhiteSpace(DefaultName))
                    {
                        Kernel.UIService.ShowValidationMessage(MsgResources.TheSessionNameIsRequired);
                        return false;
                    }
                }
            }

            // Credential mode without a resolvable credential entry falls back to the None option
            // in the model's list. If None is not in that list, FirstOrDefault leaves the mode
            // null.
            if (ConnectionModel.CredentialSourceModeValue?.Value == (int)CredentialMode.Credential)
            {
                if (ConnectionModel.CredentialConnection == null)
                {
                    ConnectionModel.CredentialSourceModeValue = ConnectionModel.AvailableCredentialModes.ToManagedArray().FirstOrDefault((val) => val.Value == (int)CredentialMode.None);
                }    
            }

            // With a null mode, this test is false and the ID is kept, while the two tests below
            // are true, so the credential group and PAM fields are cleared.
            if (ConnectionModel.CredentialSourceModeValue?.Value == (int)CredentialMode.None)
            {
                Connection.CredentialConnectionID = string.Empty;
            }
            if (ConnectionModel.CredentialSourceModeValue?.Value != (int)CredentialMode.Credential)
            {
                Connection.CredentialConnectionGroup = string.Empty;
            }
            if (ConnectionModel.CredentialSourceModeValue?.Value != (int)CredentialMode.PrivilegedAccessManagement)
            {
                Connection.PamCredentialID = string.Empty;
                Connection.PamCredentialName = string.Empty;
            }

            // Any remaining credential link wins over inline credentials: username, domain and
            // password are blanked so only the linked entry supplies them.
            if (!string.IsNullOrEmpty(Connection.CredentialConnectionID))
            {
                Connection.SetUserName(string.Empty);
                Connection.SetDomain(string.Empty);
                Connection.SetPassword(string.Empty);
            }

            if (!base.OnBeforeOKClick())
                return false;

            // The name moves into TemplateName only after all validation, including the base
            // check, has seen it in Name.
            if (IsTemplateMode)
            {
                ConnectionModel.TemplateName = ConnectionModel.Name;
                ConnectionModel.Name = string.Empty;
            }
            else
            {
                if (string.IsNullOrWhiteSpace(ConnectionModel.Name))
                {
                    ConnectionModel.Name = DefaultName;
                }
            }

            return true;
        }

        // Applies the first chosen type descriptor, so callers must pass at least one. VPN
        // applications and sync types are stored as the VPN or Sync connection type with their own
        // subtype fields. Every other value is converted through ConnectionTypeDescriptor.
        public override void SaveSelectedType(IEnumerable<IConnectionTypeDescriptor> selectedTypeDescriptors)
        {
            var typeDescriptor = selectedTypeDescriptors.FirstOrDefault();

            if (typeDescriptor.TypeValue is VPNApplication)
            {
                ConnectionModel.Connection.ConnectionType = ConnectionType.VPN;
                ConnectionModel.Connection.VPN.Application = (VPNApplication)typeDescriptor.TypeValue;
                ConnectionModel.VPN.ApplicationSubType = typeDescriptor.SubType;
            }
            else if (typeDescriptor.TypeValue is SyncConnectionType)
            {
                ConnectionModel.Connection.ConnectionType = ConnectionType.Sync;
                ConnectionModel.Connection.Sync.SyncType = (SyncConnectionType)typeDescriptor.TypeValue;
                ConnectionModel.Connection.Sync.ConnectionSubType = typeDescriptor.SubType;
            }
            else
            {
                ConnectionModel.Connection.ConnectionType = ConnectionTypeDescriptor.ToConnectionType(typeDescriptor.TypeValue);
                ConnectionModel.ConnectionSubType = typeDescriptor.SubType;
            }

        }

        // Removes the same five key paths that AwakeFromNib registered, detaches the focus
        // handler, releases the outlets, and then lets the base class dispose.
        protected override void Dispose(bool disposing)
        {
            if (ConnectionModel != null)
            {
                ConnectionModel.RemoveObserver(this, "DisplayModeValue", IntPtr.Zero);
                ConnectionModel.RemoveObserver(this, "CredentialSourceModeValue", IntPtr.Zero);
                ConnectionModel.RemoveObserver(this, "CredentialConnectionID", IntPtr.Zero);
                ConnectionModel.RemoveObserver(this, "Connection.DisplayMode", IntPtr.Zero);
                ConnectionModel.RemoveObserver(this, "TransportTypeValue", IntPtr.Zero);
            }
            View.DidMoveToWindow -= SetFirstResponder;
            ReleaseDesignerOutlets();
            base.Dispose(disposing);
        }

        // Writes the backing fields directly, without change notifications, because it runs in the
        // constructors. The monitor rule matches the Connection.DisplayMode branch of
        // ObserveValue.
        void FillFields()
        {
            _supportDualMonitor = Kernel.ConnectionTypeService.SupportDualMonitor(ConnectionModel.Connection.ConnectionType, ConnectionModel.ConnectionSubType);
            _displayMonitorEnabled = _supportDualMonitor && ConnectionModel.Connection.DisplayMode != Business.ConnectionDisplayMode.Docked && ConnectionModel.Connection.DisplayMode != Business.ConnectionDisplayMode.MMTabBar;
            _unsupportedDisplayMode = false;
        }

        // Sets the button title from the jump connection's label and resizes the button to fit the
        // new title.
        void UpdateJumpButton()
        {
                butJump.Title = JumpManager.GetJumpLabel(ConnectionModel?.Jump.JumpConnection);
                butJump.SizeToFit();
        }

        // Recomputes the credential-entry controls. The group label and button appear only in
        // Credential mode while CredentialConnectionID equals Guid.Empty.ToString(). The
        // dynamic-value controls appear only when the linked entry supports dynamic values.
        void UpdateFormForCredentialMode()
        {
            var hideCredential = ConnectionModel == null || ConnectionModel.CredentialSourceModeValue == null || ConnectionModel.CredentialSourceModeValue.Value != (int)CredentialMode.Credential;
            lblCredentialGroupName.Hidden = (hideCredential || ConnectionModel.CredentialConnectionID != Guid.Empty.ToString());
            butChangeCredentialsGroup.Hidden = (hideCredential || ConnectionModel.CredentialConnectionID != Guid.Empty.ToString());

            // The list button needs all three: Credential mode, a linked entry that supports
            // dynamic values, and a recorded ID equal to the current one. Failing any of them also
            // erases the stored dynamic value and description.
            if (ConnectionModel.CredentialSourceModeValue?.Value == (int)CredentialMode.Credential && Kernel.CredentialTypeService.SupportCredentialDynamicValue(ConnectionModel.CredentialConnectionID, false) && CredentialDynamicConnectionID == ConnectionModel.CredentialConnectionID)
            {
                btnSelectFromList.Hidden = false;
            }
            else
            {
                btnSelectFromList.Hidden = true;
                ConnectionModel.CredentialDynamicValue = string.Empty;
                ConnectionModel.CredentialDynamicDescription = string.Empty;
            }

            // The delete button shows only when the list button is visible and a description has
            // been chosen.
            if (!btnSelectFromList.Hidden && !string.IsNullOrEmpty(ConnectionModel.CredentialDynamicDescription))
            {
                btnDeleteSelectedLastPass.Hidden = false;
            }
            else
            {
                btnDeleteSelectedLastPass.Hidden = true;
            }

            cbCredentials.Hidden = hideCredential;
            // The browse button also shows in PrivateVault mode, where it browses the private
            // vault's credentials.
            btnBrowseCredentials.Hidden = hideCredential && ConnectionModel.CredentialSourceModeValue?.Value != (int)CredentialMode.PrivateVault;
        }

        // Recomputes embedded and external support for the selected transport and prunes the
        // offered display modes to match. A selection that is no longer allowed is moved to an
        // allowed mode.
        void TransportTypeChanged(int selectedValue)
        {
            SupportEmbedded = Kernel.ConnectionTypeService.SupportEmbedded(Connection.ConnectionType, Connection.ConnectionSubType, selectedValue);
            SupportExternal = Kernel.ConnectionTypeService.SupportExternal(Connection.ConnectionType, Connection.ConnectionSubType, selectedValue);

            var removedDisplayModes = new List<ConnectionDisplayMode>();

            // Without external support only External is removed, even if embedded is also
            // unsupported. An External selection moves to Docked.
            if (!SupportExternal)
            {
                removedDisplayModes.Add(ConnectionDisplayMode.External);

                if (ConnectionModel.DisplayModeValue.Value == (int)ConnectionDisplayMode.External)
                {
                    var displayModes = ConnectionModel.AvailableDisplayModes.ToManagedArray();
                    ConnectionModel.DisplayModeValue = displayModes.FirstOrDefault(x => x.Value == (int)ConnectionDisplayMode.Docked);
                }
            }
            else
            {
                // With external but no embedded support, Docked and MMTabBar are removed and any
                // non-External selection is forced to External. With both supported nothing is
                // removed.
                if (!SupportEmbedded)
                {
                    removedDisplayModes.Add(ConnectionDisplayMode.Docked);
                    removedDisplayModes.Add(ConnectionDisplayMode.MMTabBar);
                    if (ConnectionModel.DisplayModeValue.Value != (int)ConnectionDisplayMode.External)
                    {
                        var displayModes = ConnectionModel.AvailableDisplayModes.ToManagedArray();
                        ConnectionModel.DisplayModeValue = displayModes.FirstOrDefault(x => x.Value == (int)ConnectionDisplayMode.External);
                    }
                }
            }

            // Filters the model's full list, not the previous result, so switching transports back
            // restores modes removed earlier.
            var remainingDisplayModes = ConnectionModel.AvailableDisplayModes.ToManagedArray().Where(a => removedDisplayModes.Contains((ConnectionDisplayMode)a.Value) == false);
            AvailableDisplayModes = NSArray.FromNSObjects(remainingDisplayModes.ToArray());
        }

        // Applies the two computed visibility rules. The name label and change button show
        // together, and the set button is their complement within Embedded mode.
        void UpdateShowEmbededCredentialButton()
        {
            lblEmbededCredentialName.Hidden = !ShowEmbeddedCredential;
            butChangeEmbeddedCredential.Hidden = !ShowEmbeddedCredential;
            butSetEmbeddedCredential.Hidden = !ShowSetEmbededCredential;
        }

        // Shows the personal credentials button only in CredentialProvider mode. A null mode hides
        // it.
        void UpdateBrowseMyCredentialsButton()
        {
            butMyCredentials.Hidden = !(ConnectionModel.CredentialSourceModeValue?.Value == (int)CredentialMode.CredentialProvider);
        }

        // Shows the personal credential popup only in PrivateVault mode. A null model or mode
        // hides it.
        void UpdateBrowsePrivilegedCredentialsButton()
        {
            var hideCredential = ConnectionModel == null || ConnectionModel.CredentialSourceModeValue == null || ConnectionModel.CredentialSourceModeValue.Value != (int)CredentialMode.PrivateVault;
            cbPersonalCredential.Hidden = hideCredential;
        }

        // Gives keyboard focus to the name field. It is wired to the view's DidMoveToWindow event
        // in AwakeFromNib.
        void SetFirstResponder()
        {
            txtName.BecomeFirstResponder();
        }
    }
}
