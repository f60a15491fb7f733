/*
 * Recomputes the visibility and enabled state of every item in the session context menu from the
 * current selection. A single ConnectionControlStates snapshot is built from Source, and a handful
 * of shared flags are derived from it: readiness, offline or license gating, check-out readiness
 * and the credential copy options. Each menu item's Visible and Enabled values are then assigned
 * from those flags. Some items read values set earlier in the same pass: Reconnect reads Close,
 * Properties reads Edit, and the tools loop reads the tools group. The order of assignments
 * therefore matters. The method finishes by delegating import/export states and running separator
 * cleanup around MnuOpen.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.Utils;
using Client;
using Daldevel.RemoteDesktopManager.Kernel;

namespace Daldevel.RemoteDesktopManager.Managers
{
	public partial class SessionMenuManager : BaseMenuManager
	{
		/// <summary>
		/// Overrides the base menu manager hook. When there is no source or no data source it
		/// returns before touching any item, so every menu keeps whatever state the previous call
		/// left on it.
		/// </summary>
		protected override void InternalSetControlStates()
		{
			// Source is read once so the guard and later checks such as
			// source.IsConnectionRootSelected and source.CurrentGroupConnection all use the same
			// object.
			var source = Source;
			if (source == null || ConnectionManager.DataSource == null) return;
			// The snapshot gathers the selection facts (single, group, root, entry kind, rights,
			// check-out status) that almost every assignment below combines.
			var controlStates = new ConnectionControlStates(source);

			var isReady = IsReady;

			// Labels are refreshed from the same snapshot before any state is assigned.
			SetControlLabels(controlStates.CurrentConnections, controlStates);

			var sepAtlasActionVisible = false;

			// With DoNotCopy, copyUserName is false and copyPassword is true. With CopyUserName,
			// copyUserName is true and copyPassword is false. Any other mode makes both true,
			// which the combined user-name-and-password item requires.
			var copyUserName = OptionManager.Options.CredentialCopyOption != CredentialCopyOptionMode.DoNotCopy;
			var copyPassword = OptionManager.Options.CredentialCopyOption != CredentialCopyOptionMode.CopyUserName;

			// The user-name copy item needs a data entry or credential entry, exactly one selected
			// item, and the action manager's approval for that single connection. This flag also
			// hides the rename item further down.
			var copyCredentialUserName = (controlStates.IsDataEntry || controlStates.IsCredentials) && controlStates.IsSingle && ActionManager.CanCopyUserName(controlStates.SingleConnection);
			var copyCredentialPassword = ActionManager.CanCopyPassword(controlStates.SingleConnection);

			// Two gates used throughout: the first requires the ready state, the second also
			// accepts offline mode. Both require an unexpired license.
			var isReadyAndLicenseNotExpired = IsReady && LicenseNotExpired;
			var isReadyOrOfflineAndLicenseNotExpired = IsReadyOrOffline && LicenseNotExpired;

			var isCheckOut = controlStates.ContainsCheckedOut;
			// The ternary has lower precedence than the ORs. It yields IsRequiredCheckOutFulfilled
			// when nothing is checked out by another user or when a group or root is selected, and
			// false otherwise. Example: a single entry checked out by someone else, with no group
			// selected, gives false whatever the fulfilment flag says.
			var isCheckOutReady = !controlStates.ContainsCheckedOutByOtherUser || controlStates.IsGroupSelected || controlStates.IsRootSelected ? controlStates.IsRequiredCheckOutFulfilled : false;
			
			// True when online, or when offline but the selection allows offline use. Example:
			// offline with an entry that disallows offline gives false, which disables edit,
			// override and parent items.
			var offlineAvailable = controlStates.IsAllowOffline || !OfflineManager.IsOffline;

			MnuDataEntryOpenUrl.Visible = controlStates.CanOpenUrl;
			// The short-circuit order matters here. SingleConnection.DataEntry.Url is read only
			// after IsDataEntry and IsSingle have passed.
			MnuDataEntryOpenUrl.Enabled = isReadyAndLicenseNotExpired && isCheckOutReady && controlStates.CurrentConnectionSupported && controlStates.IsDataEntry && controlStates.IsSingle && !String.IsNullOrEmpty(controlStates.SingleConnection.DataEntry.Url) && controlStates.IsRequiredCheckOutFulfilled;
			// Connection.DataEntry is dereferenced only after IsDataEntry is true. Entries whose
			// common type is OnePasswordPassword never show the combined copy item.
			MnuDataEntryCopyUserNameAndPassword.Visible = copyUserName && copyPassword && controlStates.CanCopyUserName && controlStates.CanCopyPassword && controlStates.IsDataEntry && controlStates.Connection.DataEntry.CommonConnectionType() != DataEntryConnectionType.OnePasswordPassword;
			MnuDataEntryCopyUserNameAndPassword.Enabled = isReadyOrOfflineAndLicenseNotExpired && isCheckOutReady;

			MnuDataEntryCopyUserName.Visible = copyCredentialUserName;
			MnuDataEntryCopyUserName.Enabled = isReadyOrOfflineAndLicenseNotExpired && isCheckOutReady;

			// The same OnePasswordPassword exclusion as the combined item applies, but visibility
			// here rests on the action manager's password check rather than on the copy option
			// modes.
			MnuDataEntryCopyPassword.Visible = copyCredentialPassword && controlStates.IsDataEntry && controlStates.Connection.DataEntry.CommonConnectionType() != DataEntryConnectionType.OnePasswordPassword;
			MnuDataEntryCopyPassword.Enabled = isReadyOrOfflineAndLicenseNotExpired && isCheckOutReady;

			// True for one selected item that is either a data entry with a non-empty
			// after-connection typing macro or a macro script tool, and only when the role grants
			// macro execution. It only drives the separator below.
			var runMacro = controlStates.IsSingle && ((controlStates.IsDataEntry && !String.IsNullOrEmpty(controlStates.SingleConnection.Events.AfterConnectionTypingMacro)) || controlStates.IsMacroScriptTool) && SecurityRoleManager.HasAccess(SecurityRoleDataSourceRight.EnableMacroExecution);

			MnuDataEntryRunTypingMacro.Visible = controlStates.CanExecuteDataEntryMacro;
			MnuDataEntryRunTypingMacro.Enabled = controlStates.CanExecuteDataEntryMacro && isReadyOrOfflineAndLicenseNotExpired;
			// The separator follows runMacro, while the item above follows the snapshot's macro
			// flag, so the two can differ.
			SepDataEntryRunTypingMacro.Visible = runMacro && (controlStates.IsDataEntry);

			MnuDataEntryRunTypingMacroFromList.Visible = ApplicationManager.IsRemoteDesktopManager;
			// Documents get an exception: they may run from the list when the required check-out
			// is fulfilled, even if isCheckOutReady is false.
			MnuDataEntryRunTypingMacroFromList.Enabled = controlStates.SupportOpen && (isCheckOutReady || (controlStates.IsDocument && controlStates.IsRequiredCheckOutFulfilled));

			// Contacts never show the open item, even when the snapshot reports they support open.
			MnuOpenConnection.Visible = controlStates.SupportOpen && !controlStates.IsContact;
			MnuOpenConnection.Enabled = (controlStates.SupportOpen && (isCheckOutReady || (controlStates.IsDocument && controlStates.IsRequiredCheckOutFulfilled))) && isReadyOrOfflineAndLicenseNotExpired;

			// Check-in and check-out items are only possible online, with state management
			// supported, at least one connection and a selection that permits check-out.
			var isChecOutAvailable = isReadyAndLicenseNotExpired && ConnectionStateManager.IsSupported && controlStates.HasConnection && controlStates.CanCheckOut && !OfflineManager.IsOffline;

			// Shown for the user's own check-outs, or for a forced check-in. A forced check-in
			// needs the right, exactly one selected connection and no group selection.
			MnuCheckIn.Visible = !controlStates.IsRootSelected && isChecOutAvailable && isCheckOut && (controlStates.ContainsCurrentUserCheckOut || (SecurityRoleManager.HasAccess(SecurityRoleDataSourceRight.CanForceCheckin) && controlStates.CurrentConnections.Length == 1 && !controlStates.IsGroupSelected));
			// The enabled test is looser than visibility: own check-out or force right, plus
			// readiness.
			MnuCheckIn.Enabled = (controlStates.ContainsCurrentUserCheckOut || SecurityRoleManager.HasAccess(SecurityRoleDataSourceRight.CanForceCheckin)) && isReadyAndLicenseNotExpired;
			// Shown when a checked-out selection is either a single item (no group) or the user's
			// own, or when some entry is ready to check out. In both cases child connections must
			// allow manual check-out.
			MnuCheckOut.Visible = !controlStates.IsRootSelected && isChecOutAvailable && (((isCheckOut && ((controlStates.CurrentConnections.Length <= 1 && !controlStates.IsGroupSelected) || controlStates.ContainsCurrentUserCheckOut))) || controlStates.ContainsCheckOutReadyEntry) && controlStates.CanCheckOutChildConnectionManually;
			MnuCheckOut.Enabled = isReadyAndLicenseNotExpired;

			MnuDefaultOpenConnection.Enabled = controlStates.HasConnection;

			// Only a single selected document can be exported, and only when its AllowExport flag
			// is set. Any other selection hides the item.
			MnuExportDocument.Visible = controlStates.IsSingle && controlStates.IsDocument ? controlStates.SingleConnection.Document.AllowExport : false;

			MnuUpdateDocument.Visible = isReadyAndLicenseNotExpired && controlStates.IsSingle && controlStates.IsDocument;
			// Editable documents qualify either when online with embedded attachment data on a
			// single item, or when the data mode is not Blob. With no connection, the
			// null-conditional yields null, which compares unequal to Blob, so that branch is
			// true.
			MnuUpdateDocument.Enabled = (isReadyAndLicenseNotExpired && controlStates.CanEdit && ((controlStates.IsSingle && controlStates.HasEmbeddedDataInAttachment && !OfflineManager.IsOffline) || controlStates.Connection?.Document.DocumentDataMode != DocumentDataMode.Blob)) && isCheckOutReady;

			SepDataEntry.Visible = controlStates.IsDataEntry && controlStates.HasConnection && !controlStates.IsRootSelected;
			SepDataEntry2.Visible = controlStates.IsDataEntry && controlStates.HasConnection && !controlStates.IsRootSelected;

			// The root node shows the view item but cannot enable it, because the enabled test
			// drops IsRootSelected.
			MnuDataEntryView.Visible = controlStates.IsDataEntry || controlStates.IsContact || controlStates.IsGroupSelected || controlStates.IsRootSelected;
			MnuDataEntryView.Enabled = (controlStates.IsDataEntry || controlStates.IsContact || controlStates.IsGroupSelected) && isReadyOrOfflineAndLicenseNotExpired;

			MnuDataEntryExternalView.Visible = controlStates.CanOpenUrl;
			// Unlike the open-URL item, these view variants ignore readiness and check-out state
			// when enabling.
			MnuDataEntryExternalView.Enabled = controlStates.CurrentConnectionSupported && controlStates.IsDataEntry && controlStates.IsSingle && !String.IsNullOrEmpty(controlStates.SingleConnection.DataEntry.Url);

			MnuDataEntryEmbeddedView.Visible = controlStates.CanOpenUrl;
			MnuDataEntryEmbeddedView.Enabled = controlStates.CurrentConnectionSupported && controlStates.IsDataEntry && controlStates.IsSingle && !String.IsNullOrEmpty(controlStates.SingleConnection.DataEntry.Url);

			MnuDataEntryPasswordView.Visible = controlStates.IsDataEntry && controlStates.IsSingle && controlStates.CanCopyPassword;
			MnuDataEntryPasswordView.Enabled = (controlStates.CurrentConnectionSupported && controlStates.CanCopyPassword) && isCheckOutReady && isReadyOrOfflineAndLicenseNotExpired;

			// Covers everything except data entries: a single credential entry, a single session
			// or document, or a group whose password can be copied. The enabled test repeats the
			// same three cases.
			MnuPasswordView.Visible = !controlStates.IsDataEntry && ((controlStates.IsCredentials && controlStates.IsSingle && controlStates.CanCopyPassword) || (controlStates.IsSessionTypeOrDocument && controlStates.IsSingle && controlStates.CanCopyPassword) || (controlStates.IsGroupSelected && controlStates.CanCopyPasswordWithGroup));
			MnuPasswordView.Enabled = (controlStates.CurrentConnectionSupported && ((controlStates.IsCredentials && controlStates.IsSingle && controlStates.CanCopyPassword) || (controlStates.IsSessionTypeOrDocument && controlStates.IsSingle && controlStates.CanCopyPassword) || (controlStates.IsGroupSelected && controlStates.CanCopyPasswordWithGroup))) && isCheckOutReady && isReadyOrOfflineAndLicenseNotExpired;

			MnuActions.Visible = false;
			MnuActions.Enabled = (controlStates.SupportOpen && controlStates.IsSingle) && isReadyOrOfflineAndLicenseNotExpired;

			SepLoggedActions.Visible = sepAtlasActionVisible;

			// The DisableOpenWithParameters policy both hides and disables open-with-parameters.
			MnuOpen.Visible = controlStates.IsSessionType && !PolicyManager.Policy.DisableOpenWithParameters;
			MnuOpen.Enabled = (controlStates.SupportOpen && isCheckOutReady && !PolicyManager.Policy.DisableOpenWithParameters) && isReadyOrOfflineAndLicenseNotExpired;

			// The item appears only for one session-type entry whose after-connection typing macro
			// is non-empty.
			MnuRunTypingMacro.Visible = controlStates.IsSessionType && controlStates.IsSingle && !String.IsNullOrEmpty(controlStates.SingleConnection.Events.AfterConnectionTypingMacro);
			MnuRunTypingMacro.Enabled = (controlStates.IsSessionType && controlStates.IsSingle && !String.IsNullOrEmpty(controlStates.SingleConnection.Events.AfterConnectionTypingMacro)) && isReadyOrOfflineAndLicenseNotExpired;

			// Example: three connections selected with the option on gives true. That hides the
			// single log-off item and disables Log Off All.
			var logOffDisabledOnMultipleSelection = controlStates.CurrentConnections.Length > 1 && OptionManager.Options.RDPLogOffDisableOnMultipleSelection;
			MnuLogOff.Visible = controlStates.SupportLogOff && controlStates.CanCloseConnection && controlStates.LogOffEnabled && !logOffDisabledOnMultipleSelection && !controlStates.IsDataEntry;

			// Focus support is evaluated once for the whole selection and reused for visibility
			// and enabling.
			var isFocusSupported = ConnectionManager.CanFocusConnection(controlStates.CurrentConnections);

			MnuFocus.Visible = !controlStates.IsDataEntry && isFocusSupported;
			MnuFocus.Enabled = controlStates.CurrentConnectionSupported && isFocusSupported;

			var closeAvailable = !controlStates.IsDataEntry && controlStates.CanCloseConnection;
			MnuClose.Visible = closeAvailable;
			MnuClose.Enabled = closeAvailable;
			// Close All appears only for a group selection in the Remote Desktop Manager
			// application flavour. It needs more than one closable connection, so a group with a
			// single closable connection hides it.
			MnuCloseAll.Visible = (ApplicationService.IsRemoteDesktopManager && controlStates.IsGroupSelected) ? ConnectionManager.CanCloseConnections(controlStates.CurrentConnections) && controlStates.CurrentConnections.Count() > 1 : false;
			MnuLogOffAll.Visible = (ApplicationService.IsRemoteDesktopManager && controlStates.IsGroupSelected) ? ConnectionManager.CanLogOffConnections(controlStates.CurrentConnections) : false;
			MnuLogOffAll.Enabled = !logOffDisabledOnMultipleSelection;

			MnuReconnect.Visible = !controlStates.IsDataEntry && OpenedConnectionManager.IsOpenedEmbedded(controlStates.Connection);
			// Reuses MnuClose.Enabled assigned above, so this must stay after the close block.
			MnuReconnect.Enabled = MnuClose.Enabled && isReadyOrOfflineAndLicenseNotExpired;

			// The separator tracks the reconnect item's enabled state, not its visibility.
			SepReconnect.Visible = MnuReconnect.Enabled;

			SepActions.Visible = sepAtlasActionVisible;

			MnuEditConnectionOverride.Visible = ConnectionOverrideManager.ConnectionUserOverrideEnabled && ConnectionManager.DataSourceSettings.AllowUserSpecificSettings;
			// User overrides need the data source to allow user-specific settings and a
			// non-private entry with its group. Otherwise they follow the usual readiness,
			// check-out and offline gates.
			MnuEditConnectionOverride.Enabled = (isReadyOrOfflineAndLicenseNotExpired && ConnectionOverrideManager.ConnectionUserOverrideEnabled && controlStates.HasOverrideAvailableSelection && isCheckOutReady && offlineAvailable && ConnectionManager.DataSourceSettings.AllowUserSpecificSettings && controlStates.ConnectionWithGroup != null && !controlStates.ConnectionWithGroup.IsPrivate);

			MnuEditConnectionLocalOverride.Visible = ConnectionOverrideManager.ConnectionLocalOverrideEnabled && ConnectionManager.DataSourceSettings.AllowLocalSpecificSettings;
			// Local overrides follow the same gates but check local settings instead. They are
			// unavailable while the private connection source is current.
			MnuEditConnectionLocalOverride.Enabled = (ConnectionOverrideManager.ConnectionLocalOverrideEnabled && controlStates.HasOverrideAvailableSelection && isCheckOutReady && offlineAvailable && ConnectionManager.DataSourceSettings.AllowLocalSpecificSettings && !PrivateConnectionManager.IsCurrent) && isReadyOrOfflineAndLicenseNotExpired;

			MnuView.Enabled = controlStates.IsSingle || controlStates.IsGroupSelected;

			// Saving as template needs a non-root selection that is not from an external
			// repository, writable storage and the template management right.
			MnuSaveAsTemplate.Visible = isReadyAndLicenseNotExpired && !controlStates.IsRootSelected && !ArrayUtils.IsNullOrEmpty(controlStates.CurrentConnectionsWithGroups) && !controlStates.IsExternalRepository && OfflineManager.IsOnlineOrWritableOffline && SecurityRoleManager.HasAccess(SecurityRoleDataSourceRight.CanManageTemplate);

			MnuSwitchConnectionRepository.Visible = controlStates.IsExternalRepository;

			// Select-and-open is limited to one external repository entry whose type and subtype
			// support opening.
			MnuSelectAndOpen.Visible = controlStates.IsExternalRepository && controlStates.IsSingle && controlStates.Connection != null && ConnectionTypeManager.SupportOpen(controlStates.Connection.ConnectionType, controlStates.Connection.ConnectionSubType);
			MnuSelectAndOpen.Enabled = isReadyOrOfflineAndLicenseNotExpired;

			MnuViewDetails.Enabled = isCheckOutReady && controlStates.CurrentConnectionSupported && OfflineService.IsOnlineOrWritableOffline;

			// To-do items cover single items or groups but not child connections, and never
			// external repositories or the private source.
			MnuViewTodo.Visible = TodoManager.IsSupported && !controlStates.IsExternalRepository && (controlStates.IsSingle || controlStates.IsGroupSelected) && !controlStates.IsChildSelected;
			MnuViewTodo.Enabled = OfflineManager.IsOnlineOrWritableOffline && (controlStates.IsSingle || controlStates.IsGroupSelected) && TodoManager.IsSupported && !PrivateConnectionManager.IsCurrent;

			MnuAddTodo.Enabled = OfflineService.IsOnlineOrWritableOffline && controlStates.IsSingle && ConnectionService.DataSource.Todo.IsSupported && !PrivateConnectionService.IsCurrent;
			MnuAddTodo.Visible = TodoManager.IsSupported && (controlStates.IsSingle || controlStates.IsGroupSelected) && !controlStates.IsChildSelected;

			MnuViewInformation.Visible = !controlStates.IsExternalRepository && SecurityManager.CanViewInformations;
			// Information viewing needs one selected item that is not a session script tool.
			MnuViewInformation.Enabled = controlStates.CurrentConnectionSupported && controlStates.IsSingle && !controlStates.IsSessionScriptTools;

			var advancedEnabled = !controlStates.IsDataEntry && controlStates.IsSingle;
			SepViewConsole.Visible = advancedEnabled;

			// Two rights split the remote items. CanUseRemoteControl gates event, process, task,
			// registry, printer, program and share. CanUseRemoteTools gates console management and
			// the terminal, Hyper-V, Xen and VMware host items.
			var terminalEnabled = !controlStates.IsExternalRepository && SecurityRoleManager.HasAccess(SecurityRoleDataSourceRight.CanUseRemoteControl);
			var managementEnabled = !controlStates.IsExternalRepository && SecurityRoleManager.HasAccess(SecurityRoleDataSourceRight.CanUseRemoteTools);

			MnuViewConsoleManagement.Visible = managementEnabled;
			MnuViewConsoleManagement.Enabled = isReadyOrOfflineAndLicenseNotExpired;

			SepViewManagement.Visible = terminalEnabled && !controlStates.IsDataEntry && controlStates.IsSingle;

			// Enabled is computed before Visible because visibility reads it. A terminal server
			// item that cannot be enabled is therefore also hidden.
			MnuViewTerminalServer.Enabled = controlStates.HasConnection && CheckTerminalServiceSupport(controlStates.CurrentConnections);
			MnuViewTerminalServer.Visible = (managementEnabled && controlStates.AllowRemoteTools && !controlStates.IsDataEntry && MnuViewTerminalServer.Enabled);

			// MetaInformation is read only after IsSingle and HasConnection pass. As with terminal
			// server, the visibility line below reads this enabled value.
			MnuViewHyperVServer.Enabled = controlStates.IsSingle && controlStates.HasConnection && controlStates.Connection.MetaInformation.IsHyperVServer && controlStates.AllowRemoteTools;
			MnuViewHyperVServer.Visible = managementEnabled && !controlStates.IsDataEntry && controlStates.IsSingle && MnuViewHyperVServer.Enabled;

			// Every remote tool item below is enabled by the same
			// single-connection-with-remote-tools test. Visibility only adds the right and the
			// data-entry exclusion.
			MnuViewRemoteEvent.Enabled = controlStates.IsSingle && controlStates.HasConnection && controlStates.AllowRemoteTools;
			MnuViewRemoteEvent.Visible = terminalEnabled && !controlStates.IsDataEntry && controlStates.IsSingle;

			MnuViewRemoteProcess.Enabled = controlStates.IsSingle && controlStates.HasConnection && controlStates.AllowRemoteTools;
			MnuViewRemoteProcess.Visible = terminalEnabled && !controlStates.IsDataEntry && controlStates.IsSingle;

			MnuViewRemoteTask.Enabled = controlStates.IsSingle && controlStates.HasConnection && controlStates.AllowRemoteTools;
			MnuViewRemoteTask.Visible = terminalEnabled && !controlStates.IsDataEntry && controlStates.IsSingle;

			MnuViewRemoteRegistry.Enabled = controlStates.IsSingle && controlStates.HasConnection && controlStates.AllowRemoteTools;
			MnuViewRemoteRegistry.Visible = terminalEnabled && !controlStates.IsDataEntry && controlStates.IsSingle && controlStates.AllowRemoteTools;

			// The remote tools submenu needs session-type entries and the remote control right,
			// plus either readiness or offline availability.
			MnuViewRemoteTools.Visible = ((isReady || offlineAvailable) && terminalEnabled && controlStates.IsSessionType);

			MnuViewRemotePrinter.Enabled = controlStates.IsSingle && controlStates.HasConnection && controlStates.AllowRemoteTools;
			MnuViewRemotePrinter.Visible = terminalEnabled && !controlStates.IsDataEntry && controlStates.IsSingle;

			MnuViewRemoteProgram.Enabled = controlStates.IsSingle && controlStates.HasConnection && controlStates.AllowRemoteTools;
			MnuViewRemoteProgram.Visible = terminalEnabled && !controlStates.IsDataEntry && controlStates.IsSingle;

			MnuViewRemoteService.Enabled = controlStates.IsSingle && controlStates.HasConnection && controlStates.AllowRemoteTools;
			MnuViewRemoteService.Visible = terminalEnabled && !controlStates.IsDataEntry && controlStates.IsSingle;

			MnuViewRemoteShare.Enabled = controlStates.IsSingle && controlStates.HasConnection && controlStates.AllowRemoteTools;
			MnuViewRemoteShare.Visible = terminalEnabled && !controlStates.IsDataEntry && controlStates.IsSingle;

			// The Xen and VMware items follow the Hyper-V pattern: enabled by host metadata, and
			// visible only while enabled.
			MnuViewXenServer.Enabled = controlStates.IsSingle && controlStates.HasConnection && controlStates.Connection.MetaInformation.IsXenServer && controlStates.AllowRemoteTools;
			MnuViewXenServer.Visible = managementEnabled && !controlStates.IsDataEntry && controlStates.IsSingle && MnuViewXenServer.Enabled;

			MnuViewVMwareHostSystem.Enabled = controlStates.IsSingle && controlStates.HasConnection && controlStates.Connection.MetaInformation.IsVMwareServer && controlStates.AllowRemoteTools;
			MnuViewVMwareHostSystem.Visible = managementEnabled && !controlStates.IsDataEntry && controlStates.IsSingle && MnuViewVMwareHostSystem.Enabled;

			// Hidden unless settings exist and the role allows viewing history; then it is shown
			// only when PasswordHistory is above zero. Example: PasswordHistory 0 keeps it hidden.
			MnuViewPasswordHistory.Visible = (ConnectionManager.DataSourceSettings != null && SecurityRoleManager.CanViewPasswordHistory(controlStates.Connection)) ? ConnectionManager.DataSourceSettings.PasswordHistory > 0 : false;
			MnuViewPasswordHistory.Enabled = ActionManager.CanViewPasswordHistory(controlStates.ConnectionWithGroup);

			MnuViewConnectionHistory.Visible = SecurityRoleService.CanViewConnectionHistory(controlStates.Connection) && ConnectionManager.DataSource.Log.IsVersionHistorySupported;
			// Because && binds tighter than ||, this reads as (single with connection) or group,
			// and then requires not being in the private source.
			MnuViewConnectionHistory.Enabled = controlStates.CurrentConnectionSupported && (controlStates.IsSingle && controlStates.HasConnection || controlStates.IsGroupSelected) && !PrivateConnectionService.IsCurrent;

			MnuViewAttachments.Visible = AttachmentManager.IsSupported;
			// Attachments require online mode and the non-private source, and a single item or
			// group that opens, is a data entry or credential, or is a group.
			MnuViewAttachments.Enabled = AttachmentManager.IsSupported && !OfflineManager.IsOffline && !PrivateConnectionManager.IsCurrent && (controlStates.SupportOpen || controlStates.IsDataEntry || controlStates.IsCredentials || controlStates.IsGroupSelected) && (controlStates.IsSingle || controlStates.IsGroupSelected);

			MnuViewSessionLog.Visible = ConnectionManager.DataSource.Log.IsSupported;
			// Session logs need online mode, an entry whose group details are not virtual, the
			// non-private source and the log report right.
			MnuViewSessionLog.Enabled = ConnectionManager.DataSource.Log.IsSupported && !OfflineManager.IsOffline && controlStates.ConnectionWithGroup != null && !controlStates.ConnectionWithGroup.GroupDetails.IsVirtual
																&& !PrivateConnectionManager.IsCurrent && SecurityRoleManager.HasAccess(SecurityRoleDataSourceRight.CanViewLogReport);

			const bool IsExecutionSupported = true;

			MnuOpenEmbeddedConnection.Visible = IsExecutionSupported && controlStates.SupportOpenEmbedded && isCheckOutReady && !controlStates.IsExternalRepository;
			// The console toggle offers the opposite of the current setting. An entry already set
			// to console shows only the no-console variant below, and an entry without console
			// shows only this one.
			MnuOpenConsoleConnection.Visible = IsExecutionSupported && controlStates.IsSingle && controlStates.HasConnection && !controlStates.Connection.Console && ConnectionTypeService.SupportConsole(controlStates.Connection.ConnectionType, controlStates.Connection.ConnectionSubType) && isCheckOutReady;
			MnuOpenNoConsoleConnection.Visible = IsExecutionSupported && controlStates.IsSingle && controlStates.HasConnection && controlStates.Connection.Console && ConnectionTypeService.SupportNoConsole(controlStates.Connection.ConnectionType, controlStates.Connection.ConnectionSubType) && isCheckOutReady;
			MnuOpenExternalConnection.Visible = IsExecutionSupported && controlStates.SupportOpenExternal && isCheckOutReady && !controlStates.IsExternalRepository;
			MnuOpenFullScreenConnection.Visible = IsExecutionSupported && controlStates.IsSingle && controlStates.HasConnection && ConnectionTypeService.SupportFullScreen(controlStates.Connection.ConnectionType, controlStates.Connection.ConnectionSubType) && isCheckOutReady;
			// No-credential logon support is evaluated over the whole selection, unlike the
			// console variant, which checks the single connection's type.
			MnuOpenNoCredentialLogon.Visible = IsExecutionSupported && controlStates.CurrentConnections != null && ConnectionTypeService.SupportNoCredentialLogon(controlStates.CurrentConnections) && isCheckOutReady;
			MnuOpenConsoleNoCredentialLogon.Visible = IsExecutionSupported && controlStates.IsSingle && controlStates.HasConnection && ConnectionTypeService.SupportNoCredentialLogon(controlStates.Connection.ConnectionType, controlStates.Connection.ConnectionSubType) && ConnectionTypeService.SupportConsole(controlStates.Connection.ConnectionType, controlStates.Connection.ConnectionSubType) && isCheckOutReady;
			MnuOpenPromptAlternateHost.Visible = IsExecutionSupported && controlStates.IsSingle && controlStates.HasConnection && !ArrayUtils.IsNullOrEmpty(controlStates.Connection.AlternateHostList) && isCheckOutReady;
			MnuOpenFromTemplate.Visible = IsExecutionSupported && controlStates.IsSingle && controlStates.HasConnection && controlStates.IsSessionType && controlStates.SupportOpen && isCheckOutReady;
			MnuOpenFromCredentialEntry.Visible = IsExecutionSupported && controlStates.CurrentConnections != null && controlStates.IsSessionType && controlStates.SupportOpen && isCheckOutReady;
			MnuOpenShareFolders.Visible = IsExecutionSupported && controlStates.IsSingle && controlStates.HasConnection && !string.IsNullOrEmpty(controlStates.Connection.Host) && isCheckOutReady;
			// Enabled for one entry with a non-empty host that cannot open, or is a document, or
			// is in a selected group whose VPN mode is not None.
			MnuOpenShareFolders.Enabled = IsExecutionSupported && controlStates.IsSingle && controlStates.HasConnection && !string.IsNullOrEmpty(controlStates.Connection.Host) && (!controlStates.SupportOpen || controlStates.IsDocument || (controlStates.IsGroupSelected && controlStates.ConnectionWithGroup != null && controlStates.ConnectionWithGroup.VPN.Mode != VPNMode.None));

			MnuVPN.Visible = false;
			MnuVPN.Enabled = false;

			MnuOpenNoVPN.Visible = false;
			MnuOpenNoVPN.Enabled = false;

			MnuVPNOpen.Visible = false;
			MnuVPNOpen.Enabled = false;

			MnuVPNClose.Visible = false;
			MnuVPNClose.Enabled = false;

			// Adding or cloning needs a non-root entry with its group, the add permission, and no
			// embedded data in an attachment.
			var manualAddEnabled = !controlStates.IsRootSelected && controlStates.ConnectionWithGroup != null && controlStates.CanAdd && !controlStates.HasEmbeddedDataInAttachment;

			MnuCloneConnection.Visible = manualAddEnabled && !controlStates.HasCrossDepartmentGroup;
			MnuCloneConnection.Enabled = isReadyOrOfflineAndLicenseNotExpired;

			MnuEditConnection.Visible = !controlStates.IsExternalRepository;
			// Three ways to edit: one non-root item, a non-root group, or one item on the root
			// when the root is editable. All three also need edit permission, check-out readiness,
			// offline availability and readiness.
			MnuEditConnection.Enabled = (controlStates.CurrentConnectionSupported && ((controlStates.IsSingle && !source.IsConnectionRootSelected) || (controlStates.IsGroupSelected && !source.IsConnectionRootSelected) || (controlStates.CanEditRoot && controlStates.IsSingle && source.IsConnectionRootSelected)) && controlStates.CanEdit) && isCheckOutReady && offlineAvailable && isReadyOrOfflineAndLicenseNotExpired;

			MnuModify.Enabled = isCheckOutReady;

			SepProperties.Visible = VisiblePropertiesOption();
			MnuProperties.Visible = VisiblePropertiesOption() && !controlStates.IsExternalRepository;
			// Depends on MnuEditConnection.Enabled computed just above. The root may open
			// properties through RootConnectionService even when edit is off.
			MnuProperties.Enabled = (MnuEditConnection.Enabled || (source.IsConnectionRootSelected && RootConnectionService.CanEditRoot)) && offlineAvailable && isReadyOrOfflineAndLicenseNotExpired;

			MnuToolsGroup.Enabled = controlStates.CurrentConnectionSupported && ConnectionManager.IsReadyOrOffline;

			MnuBatchEdit.Enabled = controlStates.HasConnection && isCheckOutReady && isReadyOrOfflineAndLicenseNotExpired;
			MnuBatchEditChangeCredential.Enabled = controlStates.BatchEditEnabled && !controlStates.IsSessionScriptTools;
			MnuBatchEditChangeHostName.Enabled = controlStates.BatchEditEnabled && !controlStates.IsSessionScriptTools;
			MnuBatchEditResetCredential.Enabled = controlStates.BatchEditEnabled && !controlStates.IsSessionScriptTools;
			MnuBatchEditResetPassword.Enabled = controlStates.BatchEditEnabled && !controlStates.IsSessionScriptTools;
			// Security group batch editing additionally needs security support in the data source
			// and the non-private source.
			MnuBatchEditSecurityGroup.Enabled = controlStates.BatchEditEnabled && ConnectionManager.DataSource.Security.IsSupported && !PrivateConnectionManager.IsCurrent && !controlStates.IsSessionScriptTools;

			SepBatchEdit.Visible = !controlStates.IsDataEntry;
			MnuBatchEditSession.Visible = !controlStates.IsDataEntry;
			MnuBatchEditSession.Enabled = controlStates.BatchEditOpenEnabled && !controlStates.IsSessionScriptTools;

			MnuBatchEditGeneral.Visible = !controlStates.IsDataEntry;
			MnuBatchEditGeneral.Enabled = controlStates.BatchEditEnabled && !controlStates.IsSessionScriptTools;

			SepBatchAction.Visible = ApplicationManager.IsRemoteDesktopManager;
			MnuBatchEditBatchActions.Visible = controlStates.HasConnection && !controlStates.IsRootSelected && controlStates.CanEdit;
			// Reads the visibility set on the previous line and is disabled whenever another user
			// holds a check-out in the selection.
			MnuBatchEditBatchActions.Enabled = isReady && MnuBatchEditBatchActions.Visible && !controlStates.ContainsCheckedOutByOtherUser;

			MnuBatchEditConnectionOverride.Visible = !controlStates.IsDataEntry;
			// With exactly one connection, it must be a session type whose type and subtype
			// support user settings. With zero or several connections the flag is true and other
			// checks decide.
			var supportsUserSettings = controlStates.CurrentConnections.Length == 1 ? controlStates.IsSessionType && ConnectionTypeService.SupportUserSettings(controlStates.Connection.ConnectionType, controlStates.Connection.ConnectionSubType) : true;
			MnuBatchEditConnectionOverride.Enabled = (ConnectionOverrideService.ConnectionUserOverrideEnabled && controlStates.CurrentConnections.Length > 0 && controlStates.HasConnection) && supportsUserSettings && ConnectionService.DataSourceSettings != null && ConnectionService.DataSourceSettings.AllowUserSpecificSettings && !PrivateConnectionService.IsCurrent && isReady;
			MnuBatchEditConnectionLocalOverride.Enabled = (ConnectionOverrideService.ConnectionLocalOverrideEnabled && controlStates.CurrentConnections.Length > 0 && controlStates.HasConnection) && supportsUserSettings && ConnectionService.DataSourceSettings != null && ConnectionService.DataSourceSettings.AllowLocalSpecificSettings && !PrivateConnectionService.IsCurrent && isReady;

			// && binds tighter than ||. Moving is allowed when ready and either no connections are
			// selected but a current group exists, or the selection is editable and moving is
			// permitted.
			MnuMoveToAnotherGroup.Enabled = isReady && (controlStates.CurrentConnections.Length == 0 && source.CurrentGroupConnection != null || (controlStates.CanEdit && SecurityManager.CanMove));

			// Group shortcuts need something selected (connections or a current group) that is
			// neither the root, a child nor a group itself, with edit and add permissions.
			MnuCreateGroupShortcut.Visible = !controlStates.IsRootSelected && (controlStates.CurrentConnections.Length != 0 || source.CurrentGroupConnection != null) && controlStates.CanEdit && controlStates.CanAdd && !controlStates.IsChildSelected && !controlStates.IsGroupSelected;
			MnuCreateGroupShortcut.Enabled = MnuCreateGroupShortcut.Visible && isReadyOrOfflineAndLicenseNotExpired && offlineAvailable && isCheckOutReady;

			MnuSortEntries.Visible = controlStates.IsGroupSelected;
			// Sorting is shown for groups but enabled only when the selection holds connections
			// and the source is ready.
			MnuSortEntries.Enabled = controlStates.CurrentConnections.Length != 0 && isReady;

			MnuPlayListManager.Visible = ApplicationManager.IsRemoteDesktopManager;
			MnuPlayListManager.Enabled = isReadyOrOfflineAndLicenseNotExpired;

			SepPlayList2.Visible = ApplicationManager.IsRemoteDesktopManager;
			// Playlist items appear only in the Remote Desktop Manager flavour; the playlist menu
			// also needs its visibility option and the readiness gate.
			MnuPlayList.Visible = ApplicationManager.IsRemoteDesktopManager && VisiblePlayListOption() && isReadyOrOfflineAndLicenseNotExpired;
			MnuPlayList.Enabled = isReadyOrOfflineAndLicenseNotExpired;

			MnuCreatePlayList.Enabled = controlStates.CanAdd;
			MnuCreatePlayList.Visible = ApplicationManager.IsRemoteDesktopManager;

			MnuAddToPlayList.Enabled = controlStates.CurrentConnections.Length != 0 && controlStates.CanEdit;
			MnuAddToPlayList.Visible = ApplicationManager.IsRemoteDesktopManager;

			MnuAddServerLog.Visible = ConnectionService.DataSource.Log.IsSupported && ApplicationManager.IsRemoteDesktopManager;
			MnuAddServerLog.Enabled = controlStates.HasConnection && !PrivateConnectionService.IsCurrent && !OfflineService.IsOffline;

			// When connections or a current group are selected, SecurityManager.EnableDelete
			// decides; otherwise delete is off. Cross-department groups are never deletable here.
			MnuDeleteConnection.Enabled = (controlStates.CurrentConnections.Length != 0 || source.CurrentGroupConnection != null ? SecurityManager.EnableDelete(controlStates.ConnectionWithGroup) : false) && !controlStates.HasCrossDepartmentGroup && isReady;

			// Making an entry a parent needs a non-administrator outside the private source, and a
			// top-level entry that has no children yet.
			MnuParent.Visible = !SecurityManager.IsAdministrator && !PrivateConnectionManager.IsCurrent && controlStates.HasConnection && !controlStates.Connection.IsChild && controlStates.Connection.Children.Length == 0 && SubConnectionManager.IsSupported;
			MnuParent.Enabled = controlStates.HasConnection && isReady && offlineAvailable && controlStates.CanEdit;

			// Shown only when ready with add permission and at least one template exists.
			MnuAddFromTemplate.Visible = isReady && controlStates.CanAdd ? TemplateManager.Templates.Count != 0 : false;
			MnuAddFromTemplate.Enabled = controlStates.IsAllowedByPrivateVaultCredentialPolicy;

			MnuAddFromImport.Visible = isReady && controlStates.CanAdd && SecurityManager.CanImport;
			MnuAddFromImport.Enabled = controlStates.IsAllowedByPrivateVaultCredentialPolicy;

			MnuAddConnection.Visible = true;
			MnuAddConnection.Enabled = isReadyOrOfflineAndLicenseNotExpired && controlStates.CanAdd;

			MnuAddEntry.Visible = !controlStates.IsExternalRepository;
			// Entries and groups cannot be added beneath a child connection.
			MnuAddEntry.Enabled = isReady && controlStates.CanAdd && !controlStates.IsChildSelected;
			MnuAdd.Enabled = isReady && controlStates.CanAdd && !controlStates.IsChildSelected;

			MnuAddGroup.Enabled = isReady && controlStates.CanAdd && !controlStates.IsChildSelected;

			MnuAddCredential.Visible = true;
			MnuAddCredential.Enabled = isReadyAndLicenseNotExpired && OfflineService.IsOnlineOrWritableOffline && controlStates.CanAdd;

			MnuAddDocument.Visible = true;
			MnuAddDocument.Enabled = isReadyAndLicenseNotExpired && OfflineManager.IsOnlineOrWritableOffline && !PrivateConnectionManager.IsCurrent && controlStates.CanAdd && controlStates.IsAllowedByPrivateVaultCredentialPolicy;

			MnuAddContact.Visible = true;
			MnuAddContact.Enabled = isReadyAndLicenseNotExpired && OfflineManager.IsOnlineOrWritableOffline && controlStates.CanAdd;

			MnuAddDataEntry.Visible = true;
			MnuAddDataEntry.Enabled = isReadyAndLicenseNotExpired && OfflineService.IsOnlineOrWritableOffline && controlStates.CanAdd;

			MnuAddAttachment.Visible = !controlStates.IsRootSelected;
			// && binds tighter than ||. This reads as a single entry whose attachments can be
			// edited, or a group, plus the support, private-source, credential policy and online
			// checks.
			MnuAddAttachment.Enabled = isReadyAndLicenseNotExpired && (controlStates.IsSingle && controlStates.HasConnection && AttachmentManager.CanAddEditDelete(controlStates.SingleConnection) || controlStates.IsGroupSelected) && AttachmentManager.IsSupported && !PrivateConnectionManager.IsCurrent && controlStates.IsAllowedByPrivateVaultCredentialPolicy && !OfflineManager.IsOffline;

			MnuAddSessionScriptTool.Visible = true;
			MnuAddSessionScriptTool.Enabled = isReadyAndLicenseNotExpired && OfflineManager.IsOnlineOrWritableOffline && controlStates.CanAdd && controlStates.IsAllowedByPrivateVaultCredentialPolicy;

			MnuAddApplicationTool.Visible = false;

			// Rename and the user-name copy item are mutually exclusive: whenever the copy item
			// shows, rename is hidden and disabled.
			MnuRenameConnection.Visible = !copyCredentialUserName;
			MnuRenameConnection.Enabled = (controlStates.IsSingle && controlStates.HasConnection || controlStates.IsGroupSelected) && !copyCredentialUserName && controlStates.CanEdit && !source.IsConnectionRootSelected && isReady;

			SepAddItemTools.Visible = true;

			SepAddItemTemplates.Visible = true;

			// Import and export items are set from the same snapshot by a separate routine.
			SetControlStatesForImportExport(controlStates);

			MnuToolsGroup.Visible = !controlStates.IsDataEntry;
			// This overrides the enabled state set earlier, so the tools loop below combines child
			// items with isReady.
			MnuToolsGroup.Enabled = isReady;

			// True only for a supported, non-empty selection with a connection; HasHost then
			// decides. Example: an empty selection gives false without calling HasHost.
			var hasHost = (controlStates.CurrentSelectionSupported && controlStates.CurrentConnections.Length != 0 && controlStates.Connection != null) ? HasHost(controlStates.CurrentConnections) : false;

			MnuContinuousPingConnection.Enabled = hasHost;
			// Each native tool's visibility is looked up by the string stored in its menu Tag,
			// while enabling follows hasHost.
			MnuContinuousPingConnection.Visible = SessionToolManager.IsNativeSessionToolVisible(controlStates.Connection, MnuContinuousPingConnection.Tag as String);

			MnuPingConnection.Enabled = hasHost;
			MnuPingConnection.Visible = SessionToolManager.IsNativeSessionToolVisible(controlStates.Connection, MnuPingConnection.Tag as String);

			MnuQuickConnect.Visible = true;
			MnuQuickConnect.Enabled = true;

			MnuTraceRouteConnection.Enabled = hasHost;
			MnuTraceRouteConnection.Visible = SessionToolManager.IsNativeSessionToolVisible(controlStates.Connection, MnuTraceRouteConnection.Tag as String);

			MnuServerHomePage.Enabled = false;

			MnuServerRemoteManagement.Enabled = false;

			// Inventory reports also need the snapshot's inventory permission before they become
			// visible.
			MnuInventoryReport.Enabled = controlStates.ToolSingleExecuteAreAvailable;
			MnuInventoryReport.Visible = SessionToolManager.IsNativeSessionToolVisible(controlStates.Connection, MnuInventoryReport.Tag as String) && controlStates.AllowInventoryReport;

			MnuUnParent.Visible = !SecurityManager.IsAdministrator && !PrivateConnectionManager.IsCurrent && controlStates.HasConnection && controlStates.Connection.IsChild;
			MnuUnParent.Enabled = controlStates.HasConnection && isReady && offlineAvailable && controlStates.CanEdit;

			MnuServer.Visible = false;
			MnuServer.Enabled = false;

			// Wake-on-LAN is enabled only when the selection has a connection that supports
			// opening.
			MnuWakeOnLan.Enabled = (controlStates.CurrentConnections.Length > 0 && controlStates.HasConnection) ? controlStates.SupportOpen : false;
			MnuWakeOnLan.Visible = SessionToolManager.IsNativeSessionToolVisible(controlStates.Connection, MnuWakeOnLan.Tag as String);

			// Dynamic tool menus carry their tool entry in Tag. Items whose Tag is not a
			// Connection are left as they are.
			foreach (var menu in dynamicSessionToolMenus)
			{
				var connection = menu.Tag as Connection;
				if (connection != null)
				{
					//Dynamic Ping monitoring should always show on dynamic tool view not depend on sourceSettings
					var isDynamicPingEntry = source.CurrentConnectionWithGroup != null && source.CurrentConnectionWithGroup.ConnectionType == ConnectionType.Ping;
					menu.Visible = isDynamicPingEntry || SessionToolManager.IsSessionToolVisible(controlStates.Connection, connection);
				}
			}

			// Runs after all tool items were set. Connection-tagged tools take the group's enabled
			// state directly, while other tools stay disabled if they already were. Example: ping
			// with no host stays disabled even when the group is enabled.
			foreach (var menu in MnuToolsGroup.DropDownItems)
			{
				if (menu.Tag is Connection)
				{
					menu.Enabled = MnuToolsGroup.Enabled;
				}
				else
				{
					menu.Enabled = menu.Enabled && MnuToolsGroup.Enabled;
				}
			}

			var isLocalFavorite = FavoriteManager.IsLocalFavorite(controlStates.ConnectionWithGroup);
			// Favorites need a non-root, non-child selection, local favorites allowed and not
			// disabled by settings, online non-private use, and the favorite option visible.
			var isFavoriteOption = !controlStates.IsRootSelected && !controlStates.IsChildSelected && controlStates.CurrentConnectionsWithGroups.Length > 0 && FavoriteManager.AllowLocalFavorites && !ConnectionManager.DataSourceSettings.DisableLocalFavorites
											  && !PrivateConnectionManager.IsCurrent && !OfflineManager.IsOffline && VisibleFavoriteOption();

			// isLocalFavorite picks exactly one of add or remove to show when favorites are
			// available.
			MnuAddToLocalFavorites.Visible = !isLocalFavorite && isFavoriteOption;
			MnuRemoveFromLocalFavorites.Visible = isLocalFavorite && isFavoriteOption;

			MnuAddToLocalFavorites.Enabled = controlStates.CurrentConnectionSupported && !ConnectionManager.DataSourceSettings.DisableLocalFavorites && (controlStates.HasConnection && (controlStates.SupportOpen || controlStates.IsDataEntry || controlStates.IsCredentials) && !controlStates.IsChildSelected && !PrivateConnectionManager.IsCurrent) && isReadyOrOfflineAndLicenseNotExpired;
			MnuRemoveFromLocalFavorites.Enabled = controlStates.CurrentConnectionSupported && !ConnectionManager.DataSourceSettings.DisableLocalFavorites && (controlStates.HasConnection && (controlStates.SupportOpen || controlStates.IsDataEntry || controlStates.IsCredentials) && !controlStates.IsChildSelected && !PrivateConnectionManager.IsCurrent) && isReadyOrOfflineAndLicenseNotExpired;

			// Status items require an editable entry or group that is not the root; the menu also
			// needs offline availability.
			MnuStatus.Visible = (controlStates.HasConnection || controlStates.IsGroupSelected) && !controlStates.IsRootSelected && offlineAvailable && controlStates.CanEdit && isReady;
			MnuStatusEdit.Enabled = (controlStates.HasConnection || controlStates.IsGroupSelected) && isReady && controlStates.CanEdit && !controlStates.IsRootSelected;

			// Expand, collapse and their separator apply only when the source is a tree.
			MnuExpandAll.Visible = IsTreeSource;
			MnuExpandAll.Enabled = isReady;

			MnuCollapseAll.Visible = IsTreeSource;
			MnuCollapseAll.Enabled = isReady;

			SepTreeView.Visible = IsTreeSource;

			// Pasting needs a ready, online normal view (not favorites, recent or opened lists)
			// with add rights. It also needs either import rights or the private source, where the
			// private-vault import policy and credential policy must allow it.
			var importAvailable = ConnectionManager.IsReady && !FavoriteManager.IsCurrent && !MRUConnectionManager.IsCurrent && !OpenedConnectionManager.IsCurrent
									 && !OfflineManager.IsOffline && SecurityManager.EnableAdd(controlStates.ConnectionWithGroup, controlStates.IsRootSelected)
									 && (SecurityManager.CanImport || PrivateConnectionManager.IsCurrent) && (!PolicyManager.Policy.DisableImportInPrivateVault || !PrivateConnectionManager.IsCurrent) && controlStates.IsAllowedByPrivateVaultCredentialPolicy;

			// Exporting needs a ready source with a non-empty selection, and export rights or the
			// private source.
			var exportAvailable = ConnectionManager.IsReady && !ArrayUtils.IsNullOrEmpty(controlStates.CurrentConnectionsWithGroups) && (SecurityManager.CanExport || PrivateConnectionManager.IsCurrent);

			// Copying to the clipboard also needs password viewing and edit permission on the
			// current entry, unless the private source is current.
			var hasPasswordView = PrivateConnectionManager.IsCurrent || (SecurityManager.CanViewPassword(controlStates.CurrentConnection) && SecurityManager.EnableEdit(controlStates.CurrentConnection));
			var clipboardEnabled = exportAvailable && hasPasswordView;

			MnuClipboard.Enabled = isReady;

			MnuClipboardConnectionString.Enabled = controlStates.CurrentConnectionSupported && ActionManager.CanCopyConnectionString(controlStates.ConnectionWithGroup) && isReady;
			// Connection-string copying is shown only when the entry's type supports connection
			// strings.
			MnuClipboardConnectionString.Visible = ConnectionTypeService.SupportConnectionString(controlStates.ConnectionWithGroup);

			MnuClipboardHost.Enabled = controlStates.CurrentConnectionSupported && ActionManager.CanCopyHostName(controlStates.CurrentConnections) && isReady;
			MnuClipboardHost.Visible = !controlStates.IsDataEntry && !controlStates.IsRootSelected && !ArrayUtils.IsNullOrEmpty(controlStates.CurrentConnections);

			MnuClipboardUrl.Enabled = controlStates.CurrentConnectionSupported && ActionManager.CanCopyUrl(controlStates.SingleConnection) && isReady;
			MnuClipboardUrl.Visible = controlStates.IsSingle;

			MnuClipboardUserNameAndPassword.Enabled = controlStates.CurrentConnectionSupported && controlStates.ConnectionWithGroup != null && controlStates.CanCopyUserNameWithGroup && controlStates.CanCopyPasswordWithGroup && isReady;
			// Credential copy items are hidden for data entries, which use the data entry copy
			// items earlier, and require a single item whose group-resolved credentials can be
			// copied.
			MnuClipboardUserNameAndPassword.Visible = controlStates.CanCopyUserName && copyCredentialPassword && !controlStates.IsDataEntry && controlStates.IsSingle && controlStates.CanCopyUserNameWithGroup && controlStates.CanCopyPasswordWithGroup;

			MnuClipboardPassword.Enabled = controlStates.CurrentConnectionSupported && controlStates.ConnectionWithGroup != null && controlStates.CanCopyPasswordWithGroup && isReady;
			MnuClipboardPassword.Visible = copyCredentialPassword && !controlStates.IsDataEntry && controlStates.IsSingle && controlStates.CanCopyPasswordWithGroup;

			MnuClipboardUserName.Enabled = controlStates.CurrentConnectionSupported && controlStates.ConnectionWithGroup != null && controlStates.CanCopyUserNameWithGroup && isReady;
			MnuClipboardUserName.Visible = controlStates.CanCopyUserName && !controlStates.IsDataEntry && controlStates.IsSingle && controlStates.CanCopyUserNameWithGroup;

			// Includes readiness, so the domain item's visibility also depends on the ready state.
			var hasDomain = controlStates.ConnectionWithGroup != null && ActionManager.CanCopyDomain(controlStates.ConnectionWithGroup) && isReady;

			MnuClipboardDomain.Enabled = controlStates.CurrentConnectionSupported && hasDomain;
			// Data entries show the domain item only when the snapshot allows copying their
			// domain.
			MnuClipboardDomain.Visible = hasDomain && controlStates.IsSingle && ((!controlStates.IsDataEntry) || controlStates.CanCopyDomain);

			SepClipboardCredentials.Visible = !controlStates.IsDataEntry && controlStates.HasConnection;

			// The copy-entry separator also appears for data entries when the first custom
			// clipboard text exists.
			SepClipboardCopyEntry.Visible = controlStates.HasConnection && (!controlStates.IsDataEntry || !String.IsNullOrEmpty(controlStates.CustomClipboard1Text));
			SepClipboardCustom.Visible = !String.IsNullOrEmpty(controlStates.CustomClipboard1Text);

			// Up to three custom clipboard items are shown when their text is non-empty; their
			// text and large image are refreshed on every pass.
			MnuClipboardCustom1.Visible = !String.IsNullOrEmpty(controlStates.CustomClipboard1Text);
			MnuClipboardCustom1.Text = controlStates.CustomClipboard1Text;
			MnuClipboardCustom1.LargeImage = controlStates.CustomClipboard1LargeImage;

			MnuClipboardCustom2.Visible = !String.IsNullOrEmpty(controlStates.CustomClipboard2Text);
			MnuClipboardCustom2.Text = controlStates.CustomClipboard2Text;
			MnuClipboardCustom2.LargeImage = controlStates.CustomClipboard2LargeImage;

			MnuClipboardCustom3.Visible = !String.IsNullOrEmpty(controlStates.CustomClipboard3Text);
			MnuClipboardCustom3.Text = controlStates.CustomClipboard3Text;
			MnuClipboardCustom3.LargeImage = controlStates.CustomClipboard3LargeImage;


			MnuClipboardCopy.Visible = true;
			MnuClipboardCopy.Enabled = clipboardEnabled;

			MnuClipboardPaste.Visible = true;
			MnuClipboardPaste.Enabled = importAvailable;


			SepView.Visible = true;

			// Connection is null-checked before its Tools are read; the item and its separator
			// share the same test.
			MnuIntelAMT.Visible = controlStates.Connection != null && controlStates.Connection.Tools.IntelAMTIsSupported;
			MnuIntelAMT.Enabled = controlStates.CurrentConnectionSupported && controlStates.Connection != null && controlStates.Connection.Tools.IntelAMTIsSupported;
			MnuIntelAMTSep.Visible = controlStates.Connection != null && controlStates.Connection.Tools.IntelAMTIsSupported;

			AddActionNone();
			
			// Runs last so the separator check sees the final visibility of every item.
			EnsureNoDoubleSeparator(MnuOpen);
		}
	}
}
