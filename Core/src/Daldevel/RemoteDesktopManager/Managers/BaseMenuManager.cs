/*
 * Builds a fixed context menu tree from a whitespace-separated layout string and lets derived
 * managers recompute each item's visibility, enablement and label for the current selection. The
 * constructor parses the layout with a stack of open drop-down lists, assigns each created item to
 * the public field of the same name by reflection, and appends one item per session tool entry to
 * the tools sub-menu. Derived classes implement InternalSetControlStates, which SetControlStates
 * calls. From there they use the shared helpers for labels, export rights, host and
 * terminal-server checks, the "(None)" placeholder and separator tidying.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Services;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// A context menu over a selection of entries: its items, and the recomputing of their
    /// states from the selection (Source) and the open data source.
    /// </summary>
    public abstract class BaseMenuManager
    {
        /// <summary>
        /// The items in menu order. An item followed by "(" holds the items up to the matching
        /// ")" as its drop-down items; names starting with "Sep" or ending with "Sep" are
        /// separators.
        /// </summary>
        private const string Layout = @"
            MnuOpenConnection
            MnuOpen( MnuOpenEmbeddedConnection MnuOpenExternalConnection MnuOpenFullScreenConnection
            MnuOpenConsoleConnection MnuOpenNoConsoleConnection MnuOpenNoCredentialLogon
            MnuOpenConsoleNoCredentialLogon MnuOpenPromptAlternateHost MnuOpenFromTemplate
            MnuOpenFromCredentialEntry MnuOpenShareFolders MnuOpenNoVPN )
            MnuSelectAndOpen
            MnuDefaultOpenConnection
            MnuDataEntryOpenUrl
            MnuDataEntryView( MnuDataEntryEmbeddedView MnuDataEntryExternalView )
            SepDataEntry
            MnuDataEntryCopyUserName
            MnuDataEntryCopyPassword
            MnuDataEntryCopyUserNameAndPassword
            MnuDataEntryPasswordView
            SepDataEntry2
            MnuDataEntryRunTypingMacro
            MnuDataEntryRunTypingMacroFromList
            SepDataEntryRunTypingMacro
            MnuRunTypingMacro
            MnuPasswordView
            MnuCheckOut
            MnuCheckIn
            MnuFocus
            MnuReconnect
            SepReconnect
            MnuClose
            MnuCloseAll
            MnuLogOff
            MnuLogOffAll
            SepLoggedActions
            MnuActions( )
            SepActions
            MnuVPN( MnuVPNOpen MnuVPNClose )
            SepView
            MnuView( MnuViewDetails MnuViewInformation MnuViewTodo MnuAddTodo MnuViewAttachments MnuAddAttachment
            MnuViewSessionLog MnuAddServerLog MnuViewConnectionHistory MnuViewPasswordHistory SepViewConsole
            MnuViewConsoleManagement SepViewManagement MnuViewRemoteTools( MnuViewTerminalServer MnuViewHyperVServer
            MnuViewXenServer MnuViewVMwareHostSystem MnuViewRemoteEvent MnuViewRemoteProcess MnuViewRemoteTask
            MnuViewRemoteRegistry MnuViewRemotePrinter MnuViewRemoteProgram MnuViewRemoteService MnuViewRemoteShare
            ) )
            MnuAdd( MnuAddEntry MnuAddConnection MnuAddGroup MnuAddCredential MnuAddDataEntry MnuAddDocument
            MnuAddContact SepAddItemTools MnuAddSessionScriptTool MnuAddApplicationTool SepAddItemTemplates
            MnuAddFromTemplate MnuAddFromImport MnuQuickConnect )
            MnuEditConnection
            MnuModify( MnuRenameConnection MnuCloneConnection MnuEditConnectionOverride
            MnuEditConnectionLocalOverride MnuSaveAsTemplate MnuExportDocument MnuUpdateDocument
            MnuMoveToAnotherGroup MnuCreateGroupShortcut MnuParent MnuUnParent MnuSortEntries MnuStatus(
            MnuStatusEdit ) )
            MnuBatchEdit( MnuBatchEditGeneral MnuBatchEditChangeCredential MnuBatchEditResetCredential
            MnuBatchEditResetPassword MnuBatchEditChangeHostName MnuBatchEditSecurityGroup SepBatchEdit
            MnuBatchEditSession MnuBatchEditConnectionOverride MnuBatchEditConnectionLocalOverride SepBatchAction
            MnuBatchEditBatchActions )
            MnuDeleteConnection
            MnuClipboard( MnuClipboardCopy MnuClipboardPaste SepClipboardCopyEntry MnuClipboardHost MnuClipboardUrl
            MnuClipboardConnectionString SepClipboardCredentials MnuClipboardUserName MnuClipboardPassword
            MnuClipboardUserNameAndPassword MnuClipboardDomain SepClipboardCustom MnuClipboardCustom1
            MnuClipboardCustom2 MnuClipboardCustom3 )
            MnuToolsGroup( MnuPingConnection MnuContinuousPingConnection MnuTraceRouteConnection MnuWakeOnLan
            MnuInventoryReport MnuServer( MnuServerHomePage MnuServerRemoteManagement ) )
            MnuIntelAMTSep
            MnuIntelAMT
            MnuPlayList( MnuCreatePlayList MnuAddToPlayList SepPlayList2 MnuPlayListManager )
            MnuAddToLocalFavorites
            MnuRemoveFromLocalFavorites
            MnuSwitchConnectionRepository
            SepTreeView
            MnuExpandAll
            MnuCollapseAll
            SepProperties
            MnuProperties";

        /// <summary>
        /// Keeps the session tool items appended to MnuToolsGroup by the constructor, apart from
        /// the fixed fields, so derived classes can reach them without scanning the drop-down.
        /// </summary>
        protected readonly List<MenuItem> dynamicSessionToolMenus = new List<MenuItem>();

        /// <summary>
        /// One shared placeholder instance, so AddActionNone can remove it by reference before
        /// deciding whether to add it again.
        /// </summary>
        private readonly MenuItem actionNone = new MenuItem("MnuActionNone", false) { Text = "(None)", Enabled = false };

        /// <summary>
        /// Each of these is set by the constructor through GetField, so every Layout token needs a
        /// public field of exactly the same name. Plain GetField finds public fields only, and a
        /// missing name returns null, which makes SetValue throw.
        /// </summary>
        public MenuItem MnuOpenConnection, MnuOpen, MnuOpenEmbeddedConnection, MnuOpenExternalConnection,
            MnuOpenFullScreenConnection, MnuOpenConsoleConnection, MnuOpenNoConsoleConnection,
            MnuOpenNoCredentialLogon, MnuOpenConsoleNoCredentialLogon, MnuOpenPromptAlternateHost, MnuOpenFromTemplate,
            MnuOpenFromCredentialEntry, MnuOpenShareFolders, MnuOpenNoVPN, MnuSelectAndOpen, MnuDefaultOpenConnection,
            MnuDataEntryOpenUrl, MnuDataEntryView, MnuDataEntryEmbeddedView, MnuDataEntryExternalView, SepDataEntry,
            MnuDataEntryCopyUserName, MnuDataEntryCopyPassword, MnuDataEntryCopyUserNameAndPassword,
            MnuDataEntryPasswordView, SepDataEntry2, MnuDataEntryRunTypingMacro, MnuDataEntryRunTypingMacroFromList,
            SepDataEntryRunTypingMacro, MnuRunTypingMacro, MnuPasswordView, MnuCheckOut, MnuCheckIn, MnuFocus,
            MnuReconnect, SepReconnect, MnuClose, MnuCloseAll, MnuLogOff, MnuLogOffAll, SepLoggedActions, MnuActions,
            SepActions, MnuVPN, MnuVPNOpen, MnuVPNClose, SepView, MnuView, MnuViewDetails, MnuViewInformation,
            MnuViewTodo, MnuAddTodo, MnuViewAttachments, MnuAddAttachment, MnuViewSessionLog, MnuAddServerLog,
            MnuViewConnectionHistory, MnuViewPasswordHistory, SepViewConsole, MnuViewConsoleManagement,
            SepViewManagement, MnuViewRemoteTools, MnuViewTerminalServer, MnuViewHyperVServer, MnuViewXenServer,
            MnuViewVMwareHostSystem, MnuViewRemoteEvent, MnuViewRemoteProcess, MnuViewRemoteTask,
            MnuViewRemoteRegistry, MnuViewRemotePrinter, MnuViewRemoteProgram, MnuViewRemoteService,
            MnuViewRemoteShare, MnuAdd, MnuAddEntry, MnuAddConnection, MnuAddGroup, MnuAddCredential, MnuAddDataEntry,
            MnuAddDocument, MnuAddContact, SepAddItemTools, MnuAddSessionScriptTool, MnuAddApplicationTool,
            SepAddItemTemplates, MnuAddFromTemplate, MnuAddFromImport, MnuQuickConnect, MnuEditConnection, MnuModify,
            MnuRenameConnection, MnuCloneConnection, MnuEditConnectionOverride, MnuEditConnectionLocalOverride,
            MnuSaveAsTemplate, MnuExportDocument, MnuUpdateDocument, MnuMoveToAnotherGroup, MnuCreateGroupShortcut,
            MnuParent, MnuUnParent, MnuSortEntries, MnuStatus, MnuStatusEdit, MnuBatchEdit, MnuBatchEditGeneral,
            MnuBatchEditChangeCredential, MnuBatchEditResetCredential, MnuBatchEditResetPassword,
            MnuBatchEditChangeHostName, MnuBatchEditSecurityGroup, SepBatchEdit, MnuBatchEditSession,
            MnuBatchEditConnectionOverride, MnuBatchEditConnectionLocalOverride, SepBatchAction,
            MnuBatchEditBatchActions, MnuDeleteConnection, MnuClipboard, MnuClipboardCopy, MnuClipboardPaste,
            SepClipboardCopyEntry, MnuClipboardHost, MnuClipboardUrl, MnuClipboardConnectionString,
            SepClipboardCredentials, MnuClipboardUserName, MnuClipboardPassword, MnuClipboardUserNameAndPassword,
            MnuClipboardDomain, SepClipboardCustom, MnuClipboardCustom1, MnuClipboardCustom2, MnuClipboardCustom3,
            MnuToolsGroup, MnuPingConnection, MnuContinuousPingConnection, MnuTraceRouteConnection, MnuWakeOnLan,
            MnuInventoryReport, MnuServer, MnuServerHomePage, MnuServerRemoteManagement, MnuIntelAMTSep, MnuIntelAMT,
            MnuPlayList, MnuCreatePlayList, MnuAddToPlayList, SepPlayList2, MnuPlayListManager, MnuAddToLocalFavorites,
            MnuRemoveFromLocalFavorites, MnuSwitchConnectionRepository, SepTreeView, MnuExpandAll, MnuCollapseAll,
            SepProperties, MnuProperties;

        /// <summary>
        /// Builds the items, with one tool item for each session tool entry of the open data
        /// source.
        /// </summary>
        protected BaseMenuManager()
        {
            // The top of the stack is the list that new items go into. It starts as the root menu,
            // which is already non-null here because property initializers run before the
            // constructor body.
            var menus = new Stack<List<MenuItem>>();
            menus.Push(this.Items);
            // Passing a null separator array splits on any whitespace, including line breaks and
            // indentation. The tokens are then a name, a name ending in "(", or a lone ")".
            foreach (var token in Layout.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
            {
                // A ")" closes the innermost drop-down, so the parentheses in Layout must balance.
                // An extra ")" would empty the stack and make the next Peek throw. "MnuActions( )"
                // yields an empty drop-down list.
                if (token == ")")
                {
                    menus.Pop();
                    continue;
                }

                // The "(" only marks an opener and is not part of the field name.
                var name = token.TrimEnd('(');
                // The flag is true for names such as SepView, and also for MnuIntelAMTSep, which
                // ends in "Sep".
                var item = new MenuItem(name, name.StartsWith("Sep", StringComparison.Ordinal) || name.EndsWith("Sep", StringComparison.Ordinal));
                typeof(BaseMenuManager).GetField(name).SetValue(this, item);
                menus.Peek().Add(item);
                // After the opener is added to its parent, its own drop-down becomes the target
                // for the following tokens until the matching ")".
                if (token.EndsWith("(", StringComparison.Ordinal))
                {
                    menus.Push(item.DropDownItems);
                }
            }

            // These fixed tool items carry a string Tag, while the session tool items added below
            // carry the Connection object itself as their Tag.
            this.MnuPingConnection.Tag = "Ping";
            this.MnuContinuousPingConnection.Tag = "ContinuousPing";
            this.MnuTraceRouteConnection.Tag = "TraceRoute";
            this.MnuWakeOnLan.Tag = "WakeOnLan";
            this.MnuInventoryReport.Tag = "InventoryReport";

            // Session tools are read from ConnectionService when the manager is constructed. They
            // land after the fixed entries of MnuToolsGroup, so after MnuServer.
            foreach (var tool in ConnectionService.Connections.Where(c => c.ConnectionType == ConnectionType.SessionTool))
            {
                var item = new MenuItem("MnuSessionTool", false) { Tag = tool, Text = tool.Name };
                this.dynamicSessionToolMenus.Add(item);
                this.MnuToolsGroup.DropDownItems.Add(item);
            }
        }

        /// <summary>
        /// The items of the menu itself, in order.
        /// </summary>
        public List<MenuItem> Items { get; } = new List<MenuItem>();

        /// <summary>
        /// The selection the menu is shown for.
        /// </summary>
        public ConnectionSelection Source { get; set; }

        /// <summary>
        /// Readiness, offline and license flags are read live from static services on each access,
        /// so states recomputed later reflect their current values.
        /// </summary>
        protected bool IsReady
        {
            get { return ConnectionManager.IsReady; }
        }

        protected bool IsReadyOrOffline
        {
            get { return ConnectionManager.IsReadyOrOffline; }
        }

        protected bool LicenseNotExpired
        {
            get { return RegistrationService.LicenseNotExpired; }
        }

        /// <summary>
        /// The selection is made in the tree of the data source rather than in the list of
        /// favorites, of recently used entries or of opened sessions.
        /// </summary>
        protected bool IsTreeSource
        {
            get { return !FavoriteManager.IsCurrent && !MRUConnectionManager.IsCurrent && !OpenedConnectionManager.IsCurrent; }
        }

        /// <summary>
        /// Recomputes whether each item is shown and can be used.
        /// </summary>
        public void SetControlStates()
        {
            // This is the public entry point, while the rules for each concrete menu live in the
            // derived class's override.
            this.InternalSetControlStates();
        }

        /// <summary>
        /// Derived classes set Visible and Enabled here and may call the protected helpers below.
        /// </summary>
        protected abstract void InternalSetControlStates();

        /// <summary>
        /// Names the items that act on the selection after what is selected.
        /// </summary>
        protected void SetControlLabels(Connection[] connections, ConnectionControlStates states)
        {
            // A group outranks a document, so a selected group reads "Open All". Likewise, in the
            // next line the root outranks a group.
            this.MnuOpenConnection.Text = states.IsGroupSelected ? "Open All" : states.IsDocument ? "Open Document" : "Open Session";
            this.MnuEditConnection.Text = states.IsRootSelected ? "Edit Root" : states.IsGroupSelected ? "Edit Group" : "Edit Entry";
            // With three plain entries this yields "Delete 3 Entries". With a group selected it
            // yields "Delete Group", whatever the count. With one entry it yields "Delete Entry".
            this.MnuDeleteConnection.Text = connections.Length > 1 && !states.IsGroupSelected
                ? string.Format(CultureInfo.InvariantCulture, "Delete {0} Entries", connections.Length)
                : states.IsGroupSelected ? "Delete Group" : "Delete Entry";
        }

        /// <summary>
        /// Exporting a document needs the export right, or the private vault, where everything is
        /// the user's own.
        /// </summary>
        protected void SetControlStatesForImportExport(ConnectionControlStates states)
        {
            // The right to export alone is not enough: the data source must also be ready or
            // offline, and the license must not have expired.
            this.MnuExportDocument.Enabled = (SecurityManager.CanExport || PrivateConnectionManager.IsCurrent) && this.IsReadyOrOffline && this.LicenseNotExpired;
        }

        protected bool HasHost(Connection[] connections)
        {
            // True when at least one entry has a non-empty Host. An empty array gives false.
            return connections.Any(c => !string.IsNullOrEmpty(c.Host));
        }

        /// <summary>
        /// Every entry is a session on a terminal server.
        /// </summary>
        protected bool CheckTerminalServiceSupport(Connection[] connections)
        {
            // The length test is needed because All returns true for an empty array. Without it,
            // an empty selection would count as supported.
            return connections.Length != 0 && connections.All(c => ConnectionTypeService.IsRemoteDesktop(c.ConnectionType));
        }

        /// <summary>
        /// Favorites are handled from the tree and from the list of favorites.
        /// </summary>
        protected virtual bool VisibleFavoriteOption()
        {
            return this.IsTreeSource || FavoriteManager.IsCurrent;
        }

        protected virtual bool VisiblePropertiesOption()
        {
            // Properties are offered only when the selection comes from the data source tree.
            // Being virtual, this can be changed by derived menus.
            return this.IsTreeSource;
        }

        /// <summary>
        /// Play lists are made of stored entries, not of opened sessions.
        /// </summary>
        protected virtual bool VisiblePlayListOption()
        {
            return !OpenedConnectionManager.IsCurrent;
        }

        /// <summary>
        /// Shows a disabled "(None)" in the actions menu when it has no visible action.
        /// </summary>
        protected void AddActionNone()
        {
            // Removing the placeholder first keeps repeated calls from adding it twice. It also
            // stops the placeholder from counting as a visible action in the check below.
            this.MnuActions.DropDownItems.Remove(this.actionNone);
            // Separators do not count, so an actions menu that holds only visible separators still
            // gets "(None)".
            if (!this.MnuActions.DropDownItems.Any(i => i.Visible && !i.IsSeparator))
            {
                this.MnuActions.DropDownItems.Add(this.actionNone);
            }
        }

        /// <summary>
        /// Hides the separators of the menu holding the item, and of its drop-down menus, that
        /// would stand first, last or next to another visible separator.
        /// </summary>
        protected void EnsureNoDoubleSeparator(MenuItem item)
        {
            // FindMenu returns the list that directly contains the item. When the item is in no
            // list of this menu, the item's own drop-down is tidied instead.
            HideExtraSeparators(FindMenu(this.Items, item) ?? item.DropDownItems);
        }

        private static List<MenuItem> FindMenu(List<MenuItem> menu, MenuItem item)
        {
            // This is a depth-first search: the current list first, then each child's drop-down in
            // order. FirstOrDefault over the lazy Select stops at the first match, and null means
            // not found.
            return menu.Contains(item) ? menu : menu.Select(i => FindMenu(i.DropDownItems, item)).FirstOrDefault(m => m != null);
        }

        private static void HideExtraSeparators(List<MenuItem> menu)
        {
            // Holds the last visible item kept so far. Null means nothing visible has been kept
            // yet, so a separator at this point would stand first.
            MenuItem last = null;
            // Only visible items are walked, so hidden items between two separators do not keep
            // both. This method only ever hides items and never shows a separator again.
            foreach (var item in menu.Where(i => i.Visible))
            {
                // For visible [Sep, A, Sep, Sep, B, Sep]: the first Sep is hidden (last is null),
                // A and the next Sep are kept, the second Sep in a row is hidden, and B is kept.
                if (item.IsSeparator && (last == null || last.IsSeparator))
                {
                    item.Visible = false;
                    continue;
                }

                // Each kept item's drop-down is tidied the same way, so nested menus such as
                // MnuView and MnuViewRemoteTools follow the same rule.
                HideExtraSeparators(item.DropDownItems);
                last = item;
            }

            // A separator left last is hidden, so in the example the final Sep goes and the menu
            // shows A, Sep, B.
            if (last != null && last.IsSeparator)
            {
                last.Visible = false;
            }
        }
    }
}
