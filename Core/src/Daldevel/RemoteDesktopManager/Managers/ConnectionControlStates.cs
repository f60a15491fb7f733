using System;
using System.Linq;
using Daldevel.Core.Graphics;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Kernel;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// What a selection is and what the current user may do with it, computed once from the
    /// selection, the open data source and the user's rights. Kinds of entry (IsDataEntry,
    /// IsSessionType, ...) hold when every selected entry is of that kind; a selected group is
    /// none of them.
    /// </summary>
    public class ConnectionControlStates
    {
        public ConnectionControlStates(ConnectionSelection source)
        {
            var userName = SecurityManager.CurrentLoggedUserName;

            this.IsRootSelected = source.IsConnectionRootSelected;
            this.IsGroupSelected = source.CurrentGroupConnection != null;
            this.CurrentConnections = source.Connections;
            this.CurrentConnection = this.CurrentConnections.FirstOrDefault();
            this.Connection = this.CurrentConnection;
            this.ConnectionWithGroup = source.CurrentConnectionWithGroup;
            this.CurrentConnectionsWithGroups = this.IsGroupSelected ? new[] { source.CurrentGroupConnection }.Concat(this.CurrentConnections).ToArray() : this.CurrentConnections;
            this.HasConnection = this.Connection != null;
            this.IsSingle = this.IsRootSelected || (!this.IsGroupSelected && this.CurrentConnections.Length == 1);
            this.SingleConnection = this.IsSingle ? this.Connection : null;

            this.IsDataEntry = this.IsEvery(c => c.ConnectionType == ConnectionType.DataEntry);
            this.IsContact = this.IsEvery(c => c.ConnectionType == ConnectionType.Contact);
            this.IsCredentials = this.IsEvery(c => c.ConnectionType == ConnectionType.Credential);
            this.IsDocument = this.IsEvery(c => c.ConnectionType == ConnectionType.Document);
            this.IsSessionType = this.IsEvery(c => ConnectionTypeService.IsSessionType(c.ConnectionType));
            this.IsSessionTypeOrDocument = this.IsEvery(c => ConnectionTypeService.IsSessionType(c.ConnectionType) || c.ConnectionType == ConnectionType.Document);
            this.IsSessionScriptTools = this.IsEvery(c => c.ConnectionType == ConnectionType.SessionTool);
            this.IsMacroScriptTool = this.IsSingle && this.IsEvery(c => c.ConnectionType == ConnectionType.Macro);
            this.IsChildSelected = !this.IsGroupSelected && this.CurrentConnections.Any(c => c.IsChild);
            this.IsExternalRepository = ConnectionService.DataSource?.IsExternalRepository == true;
            this.IsAllowOffline = this.HasConnection && this.CurrentConnections.All(c => c.AllowOffline);
            this.CurrentConnectionSupported = this.Connection == null || IsSupported(this.Connection);
            this.CurrentSelectionSupported = this.CurrentConnections.All(IsSupported);

            // Opening a group opens the entries it holds that can be opened.
            Func<Connection, bool> supportOpen = c => ConnectionTypeManager.SupportOpen(c.ConnectionType, c.ConnectionSubType);
            this.SupportOpen = this.HasConnection && (this.IsGroupSelected ? this.CurrentConnections.Any(supportOpen) : this.CurrentConnections.All(supportOpen));
            this.SupportOpenEmbedded = this.IsEvery(c => ConnectionTypeService.SupportEmbedded(c.ConnectionType, c.ConnectionSubType, c.SubMode));
            this.SupportOpenExternal = this.IsEvery(c => ConnectionTypeService.SupportExternal(c.ConnectionType, c.ConnectionSubType, c.SubMode));
            this.SupportLogOff = this.IsEvery(c => ConnectionTypeService.IsRemoteDesktop(c.ConnectionType));
            this.CanCloseConnection = ConnectionManager.CanCloseConnections(this.CurrentConnections);
            this.LogOffEnabled = ConnectionManager.CanLogOffConnections(this.CurrentConnections);

            this.ContainsCheckedOut = this.CurrentConnections.Any(c => c.CheckOutUserName != null);
            this.ContainsCheckedOutByOtherUser = this.CurrentConnections.Any(c => c.CheckOutUserName != null && c.CheckOutUserName != userName);
            this.ContainsCurrentUserCheckOut = this.CurrentConnections.Any(c => c.CheckOutUserName != null && c.CheckOutUserName == userName);
            this.ContainsCheckOutReadyEntry = this.CurrentConnections.Any(c => c.CheckOutMode != CheckOutMode.None && c.CheckOutUserName == null);
            this.IsRequiredCheckOutFulfilled = this.CurrentConnections.All(c => c.CheckOutMode != CheckOutMode.Required || c.CheckOutUserName == userName);
            this.CanCheckOut = this.CurrentConnections.Any(c => c.CheckOutMode != CheckOutMode.None);

            // A child follows the check-out of a parent that has one.
            this.CanCheckOutChildConnectionManually = !this.CurrentConnections.Any(c => c.IsChild && ConnectionService.FindConnection(c.ParentID.ToString())?.CheckOutMode > CheckOutMode.None);

            this.CanEditRoot = RootConnectionService.CanEditRoot;
            this.CanEdit = this.IsRootSelected ? this.CanEditRoot : this.IsGroupSelected ? SecurityManager.EnableEdit(source.CurrentGroupConnection) : this.HasConnection && this.CurrentConnections.All(SecurityManager.EnableEdit);
            this.CanAdd = SecurityManager.EnableAdd(this.ConnectionWithGroup, this.IsRootSelected);
            this.CanCopyUserName = ActionManager.CanCopyUserName(this.Connection);
            this.CanCopyPassword = ActionManager.CanCopyPassword(this.Connection);
            this.CanCopyDomain = ActionManager.CanCopyDomain(this.Connection);
            this.CanCopyUserNameWithGroup = ActionManager.CanCopyUserName(this.ConnectionWithGroup);
            this.CanCopyPasswordWithGroup = ActionManager.CanCopyPassword(this.ConnectionWithGroup);
            this.CanOpenUrl = this.IsSingle && this.IsDataEntry && this.Connection.DataEntry.CommonConnectionType() == DataEntryConnectionType.Web;
            this.CanExecuteDataEntryMacro = this.IsSingle && this.IsDataEntry && !string.IsNullOrEmpty(this.Connection.Events.AfterConnectionTypingMacro) && SecurityRoleManager.HasAccess(SecurityRoleDataSourceRight.EnableMacroExecution);

            this.HasCrossDepartmentGroup = this.IsGroupSelected && source.CurrentGroupConnection.GroupDetails.IsCrossDepartment;
            this.HasEmbeddedDataInAttachment = this.CurrentConnections.Any(c => c.ConnectionType == ConnectionType.Document && c.Document.DocumentDataMode == DocumentDataMode.Blob);
            this.HasOverrideAvailableSelection = this.IsEvery(c => ConnectionTypeService.SupportUserSettings(c.ConnectionType, c.ConnectionSubType));
            this.IsAllowedByPrivateVaultCredentialPolicy = !PrivateConnectionService.IsCurrent || !PolicyManager.Policy.PrivateVaultCredentialsOnly;
            this.IsVPNVisible = this.ConnectionWithGroup != null && this.ConnectionWithGroup.VPN.Mode != VPNMode.None;
            this.BatchEditEnabled = this.HasConnection && this.CanEdit && !this.ContainsCheckedOutByOtherUser;
            this.BatchEditOpenEnabled = this.BatchEditEnabled && this.IsSessionType;
            this.AllowRemoteTools = this.IsEvery(RemoteCommandService.SupportsRemoteCommands);
            this.AllowInventoryReport = SecurityRoleService.CanExecuteInventoryReport(this.Connection);
            this.ToolSingleExecuteAreAvailable = this.IsSingle && this.HasConnection && this.CurrentSelectionSupported && !string.IsNullOrEmpty(this.Connection.Host);

            // A custom field of a single entry can be copied when it has a value. Custom fields
            // have no art of their own: a blank image stands for it.
            var meta = this.IsSingle ? this.Connection?.MetaInformation : null;
            this.CustomClipboard1Text = string.IsNullOrEmpty(meta?.CustomField1Value) ? null : meta.CustomField1Title;
            this.CustomClipboard2Text = string.IsNullOrEmpty(meta?.CustomField2Value) ? null : meta.CustomField2Title;
            this.CustomClipboard3Text = string.IsNullOrEmpty(meta?.CustomField3Value) ? null : meta.CustomField3Title;
            this.CustomClipboard1LargeImage = this.CustomClipboard1Text == null ? null : new PlaceholderImage("CustomField1");
            this.CustomClipboard2LargeImage = this.CustomClipboard2Text == null ? null : new PlaceholderImage("CustomField2");
            this.CustomClipboard3LargeImage = this.CustomClipboard3Text == null ? null : new PlaceholderImage("CustomField3");
        }

        public bool AllowInventoryReport { get; }

        public bool AllowRemoteTools { get; }

        public bool BatchEditEnabled { get; }

        public bool BatchEditOpenEnabled { get; }

        public bool CanAdd { get; }

        public bool CanCheckOut { get; }

        public bool CanCheckOutChildConnectionManually { get; }

        public bool CanCloseConnection { get; }

        public bool CanCopyDomain { get; }

        public bool CanCopyPassword { get; }

        public bool CanCopyPasswordWithGroup { get; }

        public bool CanCopyUserName { get; }

        public bool CanCopyUserNameWithGroup { get; }

        public bool CanEdit { get; }

        public bool CanEditRoot { get; }

        public bool CanExecuteDataEntryMacro { get; }

        public bool CanOpenUrl { get; }

        /// <summary>
        /// The first selected entry.
        /// </summary>
        public Connection Connection { get; }

        /// <summary>
        /// The selected group, or else the first selected entry.
        /// </summary>
        public Connection ConnectionWithGroup { get; }

        public bool ContainsCheckedOut { get; }

        public bool ContainsCheckedOutByOtherUser { get; }

        public bool ContainsCheckOutReadyEntry { get; }

        public bool ContainsCurrentUserCheckOut { get; }

        public Connection CurrentConnection { get; }

        public Connection[] CurrentConnections { get; }

        public bool CurrentConnectionSupported { get; }

        public Connection[] CurrentConnectionsWithGroups { get; }

        public bool CurrentSelectionSupported { get; }

        public IImage CustomClipboard1LargeImage { get; }

        public string CustomClipboard1Text { get; }

        public IImage CustomClipboard2LargeImage { get; }

        public string CustomClipboard2Text { get; }

        public IImage CustomClipboard3LargeImage { get; }

        public string CustomClipboard3Text { get; }

        public bool HasConnection { get; }

        public bool HasCrossDepartmentGroup { get; }

        public bool HasEmbeddedDataInAttachment { get; }

        public bool HasOverrideAvailableSelection { get; }

        public bool IsAllowedByPrivateVaultCredentialPolicy { get; }

        public bool IsAllowOffline { get; }

        public bool IsChildSelected { get; }

        public bool IsContact { get; }

        public bool IsCredentials { get; }

        public bool IsDataEntry { get; }

        public bool IsDocument { get; }

        public bool IsExternalRepository { get; }

        public bool IsGroupSelected { get; }

        public bool IsMacroScriptTool { get; }

        public bool IsRequiredCheckOutFulfilled { get; }

        public bool IsRootSelected { get; }

        public bool IsSessionScriptTools { get; }

        public bool IsSessionType { get; }

        public bool IsSessionTypeOrDocument { get; }

        /// <summary>
        /// One entry, or the root, is selected.
        /// </summary>
        public bool IsSingle { get; }

        public bool IsVPNVisible { get; }

        public bool LogOffEnabled { get; }

        public Connection SingleConnection { get; }

        public bool SupportLogOff { get; }

        public bool SupportOpen { get; }

        public bool SupportOpenEmbedded { get; }

        public bool SupportOpenExternal { get; }

        public bool ToolSingleExecuteAreAvailable { get; }

        /// <summary>
        /// Sessions need a client on this machine; every other kind of entry is shown here.
        /// </summary>
        private static bool IsSupported(Connection connection)
        {
            return !ConnectionTypeService.IsSessionType(connection.ConnectionType) || ConnectionTypeManager.SupportOpen(connection.ConnectionType, connection.ConnectionSubType);
        }

        /// <summary>
        /// Entries are selected, not a group, and every one matches.
        /// </summary>
        private bool IsEvery(Func<Connection, bool> predicate)
        {
            return this.HasConnection && !this.IsGroupSelected && this.CurrentConnections.All(predicate);
        }
    }
}
