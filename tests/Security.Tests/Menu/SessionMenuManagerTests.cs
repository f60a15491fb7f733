using System;
using System.Collections.Generic;
using System.Linq;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Services;
using MySqlConnector;
using Xunit;
using static Security.Tests.ProgramHost;

namespace Security.Tests.Menu
{
    /// <summary>
    /// The session context menu over entries saved in the MariaDB data source that the program
    /// opens at launch from RDM_DATASOURCE.
    /// </summary>
    [Collection(MariaDbFixture.Collection)]
    public class SessionMenuManagerTests : IDisposable
    {
        private readonly MariaDbFixture database;

        private readonly List<Connection> opened = new List<Connection>();

        public SessionMenuManagerTests(MariaDbFixture database)
        {
            this.database = database;
            Stop(database);
        }

        public void Dispose()
        {
            this.opened.ForEach(OpenedConnectionManager.Closed);
            Stop(this.database);
            OptionManager.Options = new Options();
            RegistrationService.IsFreeEdition = true;
        }

        [Fact]
        public void SingleRdpSessionOpensEditsAndCopiesHostUserNameAndPasswordWithoutDataEntryItems()
        {
            Start(this.database, Rdp("Web01", "Servers"));

            var menu = Menu(new ConnectionSelection(Find("Web01")));

            AssertShown(menu.MnuOpenConnection, menu.MnuEditConnection, menu.MnuOpenConsoleConnection, menu.MnuClipboardHost, menu.MnuClipboardPassword, menu.MnuClipboardUserName, menu.MnuClipboardUserNameAndPassword, menu.MnuPasswordView, menu.MnuRenameConnection, menu.MnuDeleteConnection, menu.MnuCloneConnection);
            Assert.True(menu.MnuClipboardUserName.Enabled && menu.MnuExportDocument.Enabled);
            Assert.True(menu.MnuClipboardDomain.Visible);
            Assert.Equal("Edit Entry", menu.MnuEditConnection.Text);
            AssertHidden(menu.MnuDataEntryOpenUrl, menu.MnuDataEntryCopyPassword, menu.MnuDataEntryCopyUserNameAndPassword, menu.MnuDataEntryPasswordView, menu.SepDataEntry, menu.MnuOpenNoConsoleConnection, menu.MnuSortEntries, menu.MnuClose);

            // Once its session is open embedded, it can be focused, closed and reconnected.
            this.Opened(Find("Web01"), true);
            menu.SetControlStates();
            AssertShown(menu.MnuFocus, menu.MnuClose, menu.MnuReconnect, menu.MnuLogOff);
        }

        [Fact]
        public void DataEntryWithUrlOffersTheUrlAndItsCredentialsButNoSessionItems()
        {
            var entry = Entry("Intranet", DataEntryConnectionType.Web);
            entry.MetaInformation.CustomField1Title = "PIN";
            entry.MetaInformation.CustomField1Value = "1234";
            entry.MetaInformation.CustomField2Title = "Unused";
            var onePassword = Entry("Imported", DataEntryConnectionType.OnePasswordPassword);
            Start(this.database, entry, onePassword);

            var menu = Menu(new ConnectionSelection(Find("Intranet")));

            AssertShown(menu.MnuDataEntryOpenUrl, menu.MnuDataEntryExternalView, menu.MnuDataEntryCopyUserName, menu.MnuDataEntryCopyPassword, menu.MnuDataEntryCopyUserNameAndPassword, menu.MnuDataEntryPasswordView);
            AssertHidden(menu.MnuOpenConnection, menu.MnuOpen, menu.MnuRunTypingMacro, menu.MnuClose, menu.MnuFocus, menu.MnuRenameConnection, menu.MnuClipboardPassword, menu.MnuToolsGroup, menu.MnuPasswordView);
            Assert.True(menu.MnuClipboardCustom1.Visible && menu.SepClipboardCustom.Visible && menu.MnuClipboardCustom1.LargeImage != null);
            Assert.Equal("PIN", menu.MnuClipboardCustom1.Text);
            AssertHidden(menu.MnuClipboardCustom2, menu.MnuClipboardCustom3);

            // Copying the user name only leaves out the combined copy.
            OptionManager.Options.CredentialCopyOption = CredentialCopyOptionMode.CopyUserName;
            menu.SetControlStates();
            Assert.False(menu.MnuDataEntryCopyUserNameAndPassword.Visible);
            Assert.True(menu.MnuDataEntryCopyUserName.Visible);

            var imported = Menu(new ConnectionSelection(Find("Imported")));
            Assert.False(imported.MnuDataEntryOpenUrl.Visible);
            Assert.False(imported.MnuDataEntryCopyPassword.Visible);
        }

        [Fact]
        public void GroupAndMultipleSelectionOfferGroupAndBatchEditItems()
        {
            var group = new Connection { Name = "Servers", Group = "Servers", ConnectionType = ConnectionType.Group };
            var tool = new Connection { Name = "Port scan", ConnectionType = ConnectionType.SessionTool, ConnectionSubType = "RDPConfigured" };
            Start(this.database, group, tool, Rdp("Web01", "Servers"), Rdp("Web02", "Servers\\Web"), Entry("Intranet", DataEntryConnectionType.Web));
            this.Opened(Find("Web01"), true);
            this.Opened(Find("Web02"), false);

            var groupMenu = Menu(ConnectionSelection.OfGroup("Servers"));
            AssertShown(groupMenu.MnuCloseAll, groupMenu.MnuSortEntries, groupMenu.MnuBatchEditGeneral, groupMenu.MnuBatchEditChangeCredential, groupMenu.MnuRenameConnection, groupMenu.MnuEditConnection);
            Assert.True(groupMenu.MnuLogOffAll.Visible && groupMenu.MnuLogOffAll.Enabled);
            Assert.Equal("Edit Group", groupMenu.MnuEditConnection.Text);
            AssertHidden(groupMenu.MnuCreateGroupShortcut, groupMenu.MnuClipboardUrl, Tool(groupMenu));

            var many = Menu(new ConnectionSelection(Find("Web01"), Find("Web02")));
            AssertShown(many.MnuBatchEditGeneral, many.MnuBatchEditSession, many.MnuBatchEditBatchActions, many.MnuLogOff, Tool(many));
            AssertHidden(many.MnuSortEntries, many.MnuCloseAll, many.MnuRunTypingMacro);
            Assert.False(many.MnuRenameConnection.Enabled);
            Assert.Equal("Delete 2 Entries", many.MnuDeleteConnection.Text);

            // Log off on several remote desktops can be turned off by the options.
            OptionManager.Options.RDPLogOffDisableOnMultipleSelection = true;
            many.SetControlStates();
            Assert.False(many.MnuLogOff.Visible);
            Assert.Equal("(None)", Assert.Single(many.MnuActions.DropDownItems).Text);

            // A session among data entries is no batch of sessions.
            var mixed = Menu(new ConnectionSelection(Find("Web01"), Find("Intranet")));
            Assert.True(mixed.MnuBatchEditGeneral.Enabled);
            Assert.False(mixed.MnuBatchEditSession.Enabled);
        }

        [Fact]
        public void WithoutDataSourceTheStatesAreLeftAsTheyWere()
        {
            Start(this.database, Rdp("Web01", "Servers"));
            var menu = Menu(new ConnectionSelection(Find("Web01")));
            var before = States(menu.Items);

            var web01 = Find("Web01");
            DataSourceManager.DataSource = null;
            menu.Source = new ConnectionSelection(web01);
            menu.SetControlStates();

            Assert.Equal(before, States(menu.Items));
            Assert.Contains(false, before.Select(s => s.Item2));
        }

        [Fact]
        public void UserWithoutRightsCannotAddEditDeleteOrSeePasswords()
        {
            var dataSource = Start(this.database, Rdp("Web01", "Servers"));
            this.database.Execute("INSERT INTO rdm.UserInfo (ID, Name) VALUES (UUID(), 'root')");
            dataSource.Refresh();

            var menu = Menu(new ConnectionSelection(Find("Web01")));

            Assert.False(SecurityManager.IsAdministrator);
            AssertShown(menu.MnuOpenConnection);
            Assert.False(menu.MnuAddEntry.Enabled || menu.MnuAddConnection.Enabled || menu.MnuEditConnection.Enabled || menu.MnuDeleteConnection.Enabled || menu.MnuRenameConnection.Enabled || menu.MnuExportDocument.Enabled);
            AssertHidden(menu.MnuClipboardPassword, menu.MnuPasswordView, menu.MnuCloneConnection, menu.MnuViewRemoteEvent);
            Assert.False(menu.MnuClipboardCopy.Enabled);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void OfflineDataSourceStillOpensButWritesNothing(bool allowOfflineEdit)
        {
            this.database.Execute("CREATE DATABASE IF NOT EXISTS rdm_offline");
            var connectionString = new MySqlConnectionStringBuilder(this.database.ConnectionString) { Database = "rdm_offline" }.ConnectionString;
            var dataSource = Start(connectionString, Rdp("Web01", "Servers"));
            this.database.Execute("INSERT INTO rdm_offline.DataSourceSettings (ID, AllowOfflineEdit) VALUES (1, " + (allowOfflineEdit ? 1 : 0) + ")");
            dataSource.Refresh();
            var menu = Menu(new ConnectionSelection(Find("Web01")));
            Assert.True(menu.MnuAddEntry.Enabled && menu.MnuDeleteConnection.Enabled && menu.MnuAddCredential.Enabled);

            this.database.Execute("DROP DATABASE rdm_offline");
            dataSource.Refresh();
            menu.SetControlStates();

            Assert.True(OfflineManager.IsOffline);
            AssertShown(menu.MnuOpenConnection, menu.MnuEditConnection);
            Assert.False(menu.MnuAddEntry.Enabled || menu.MnuDeleteConnection.Enabled || menu.MnuAddCredential.Enabled || menu.MnuCheckOut.Visible);
            AssertHidden(menu.MnuAddToLocalFavorites);

            // The settings loaded before going offline may still allow the details to be edited.
            Assert.Equal(allowOfflineEdit, menu.MnuViewDetails.Enabled);
        }

        [Fact]
        public void PaidEditionWithoutRegistrationDisablesLicensedItems()
        {
            Start(this.database, Rdp("Web01", "Servers"));
            RegistrationService.IsFreeEdition = false;

            var menu = Menu(new ConnectionSelection(Find("Web01")));

            Assert.False(menu.MnuOpenConnection.Enabled || menu.MnuEditConnection.Enabled || menu.MnuAddConnection.Enabled || menu.MnuCloneConnection.Enabled || menu.MnuProperties.Enabled || menu.MnuExportDocument.Enabled);
            Assert.True(menu.MnuAddEntry.Enabled && menu.MnuDeleteConnection.Enabled);
        }

        [Fact]
        public void EntryCheckedOutByAnotherUserCannotBeOpenedOrEdited()
        {
            var mine = Rdp("Mine", "Servers");
            mine.CheckOutMode = CheckOutMode.Required;
            mine.CheckOutUserName = "root";
            var theirs = Rdp("Theirs", "Servers");
            theirs.CheckOutMode = CheckOutMode.Required;
            theirs.CheckOutUserName = "alice";
            var free = Rdp("Free", "Servers");
            free.CheckOutMode = CheckOutMode.Required;
            Start(this.database, mine, theirs, free);

            var menu = Menu(new ConnectionSelection(Find("Theirs")));
            Assert.False(menu.MnuOpenConnection.Enabled || menu.MnuEditConnection.Enabled || menu.MnuBatchEditBatchActions.Enabled || menu.MnuOpenEmbeddedConnection.Visible);
            Assert.True(menu.MnuClipboardHost.Visible);

            // The administrator may force the check-in of someone else's entry.
            Assert.True(menu.MnuCheckIn.Visible);

            var own = Menu(new ConnectionSelection(Find("Mine")));
            AssertShown(own.MnuOpenConnection, own.MnuEditConnection, own.MnuCheckIn);

            // A required check-out not yet made keeps the entry closed until it is checked out.
            var ready = Menu(new ConnectionSelection(Find("Free")));
            Assert.False(ready.MnuOpenConnection.Enabled);
            Assert.True(ready.MnuCheckOut.Visible && ready.MnuCheckOut.Enabled);
            Assert.False(ready.MnuCheckIn.Visible);
        }

        [Fact]
        public void MenuNeverShowsTwoSeparatorsSideBySide()
        {
            Start(this.database, Rdp("Web01", "Servers"), Entry("Intranet", DataEntryConnectionType.Web), new Connection { Name = "Notes", Group = "Servers", ConnectionType = ConnectionType.Document });

            foreach (var selection in new[] { new ConnectionSelection(Find("Web01")), new ConnectionSelection(Find("Intranet")), new ConnectionSelection(Find("Notes")), ConnectionSelection.OfGroup("Servers"), ConnectionSelection.OfRoot(), new ConnectionSelection() })
            {
                AssertSeparatorsApart(Menu(selection).Items);
            }
        }

        [Fact]
        public void DataSourceLoadsSettingsChildrenAndOnlyTheUsersPrivateVault()
        {
            var parent = Rdp("Web01", "Servers");
            var child = Rdp("Web01 console", "Servers");
            child.ParentID = parent.ID;
            var dataSource = Start(this.database, parent, child, new Connection { Name = "Mine", IsPrivate = true, ConnectionType = ConnectionType.Credential });
            dataSource.SaveConnection(new Connection { Name = "Theirs", IsPrivate = true, ConnectionType = ConnectionType.Credential });
            this.database.Execute("UPDATE rdm.Connections SET OwnerUserInfoID = UUID() WHERE Name = 'Theirs'");
            this.database.Execute("INSERT INTO rdm.DataSourceSettings (ID, AllowUserSpecificSettings, PasswordHistory) VALUES (1, 1, 5)");
            dataSource.Refresh();

            Assert.Equal(new[] { "Mine" }, PrivateConnectionService.Connections.Select(c => c.Name));
            Assert.Same(Find("Web01 console"), Assert.Single(Find("Web01").Children));
            var menu = Menu(new ConnectionSelection(Find("Web01")));
            AssertShown(menu.MnuViewPasswordHistory, menu.MnuEditConnectionOverride, menu.MnuBatchEditConnectionOverride);
            Assert.False(menu.MnuParent.Visible);

            var childMenu = Menu(new ConnectionSelection(Find("Web01 console")));
            Assert.False(childMenu.MnuAddEntry.Enabled);
        }

        [Fact]
        public void SelectionStatesOfAnEmptyGroupAndOfTheRoot()
        {
            Start(this.database, Rdp("Web01", "Servers"));

            var empty = new ConnectionControlStates(ConnectionSelection.OfGroup("Archive\\Old"));
            Assert.True(empty.ConnectionWithGroup.GroupDetails.IsVirtual);
            Assert.False(empty.HasConnection || empty.SupportOpen);

            var root = new ConnectionControlStates(ConnectionSelection.OfRoot());
            Assert.True(root.IsSingle && root.CanEdit && root.CanEditRoot);
            Assert.Null(root.SingleConnection);
        }

        [Fact]
        public void SessionTakesCredentialsAndCheckOutFromTheEntriesItNames()
        {
            var credential = new Connection { Name = "Domain admin", ConnectionType = ConnectionType.Credential };
            credential.SetUserName("administrator");
            credential.SetPassword("secret");
            var linked = new Connection { Name = "Linked", ConnectionType = ConnectionType.RDPConfigured, Host = "app.example", CredentialConnectionID = credential.ID.ToString() };
            var parent = Rdp("Parent", "Servers");
            parent.CheckOutMode = CheckOutMode.Optional;
            var child = Rdp("Child", "Servers");
            child.ParentID = parent.ID;
            child.CheckOutMode = CheckOutMode.Optional;
            Start(this.database, credential, linked, parent, child);

            var states = new ConnectionControlStates(new ConnectionSelection(Find("Linked")));
            Assert.True(states.CanCopyUserName && states.CanCopyPassword && states.CanCopyPasswordWithGroup);
            Assert.False(states.CanCopyDomain);

            var childStates = new ConnectionControlStates(new ConnectionSelection(Find("Child")));
            Assert.True(childStates.IsChildSelected && childStates.ContainsCheckOutReadyEntry);
            Assert.False(childStates.CanCheckOutChildConnectionManually);
            Assert.False(Menu(new ConnectionSelection(Find("Child"))).MnuCheckOut.Visible);
            Assert.True(Menu(new ConnectionSelection(Find("Parent"))).MnuCheckOut.Visible);
        }

        private static Connection Rdp(string name, string group)
        {
            var connection = new Connection { Name = name, Group = group, ConnectionType = ConnectionType.RDPConfigured, Host = name.ToLowerInvariant() + ".example" };
            connection.SetUserName("admin");
            connection.SetDomain("EXAMPLE");
            connection.SetPassword("secret");
            return connection;
        }

        private static Connection Entry(string name, DataEntryConnectionType type)
        {
            var connection = new Connection { Name = name, Group = "Servers", ConnectionType = ConnectionType.DataEntry };
            connection.DataEntry.ConnectionType = type;
            connection.DataEntry.Url = "https://intranet.example";
            connection.SetUserName("alice");
            connection.SetPassword("secret");
            return connection;
        }

        private static SessionMenuManager Menu(ConnectionSelection selection)
        {
            var menu = new SessionMenuManager { Source = selection };
            menu.SetControlStates();
            return menu;
        }

        private static MenuItem Tool(SessionMenuManager menu)
        {
            return menu.MnuToolsGroup.DropDownItems.Single(i => i.Tag is Connection);
        }

        private static List<Tuple<string, bool, bool>> States(List<MenuItem> items)
        {
            return items.SelectMany(i => new[] { Tuple.Create(i.Name, i.Visible, i.Enabled) }.Concat(States(i.DropDownItems))).ToList();
        }

        private static void AssertShown(params MenuItem[] items)
        {
            Assert.Empty(items.Where(i => !i.Visible || !i.Enabled).Select(i => i.Name));
        }

        private static void AssertHidden(params MenuItem[] items)
        {
            Assert.Empty(items.Where(i => i.Visible).Select(i => i.Name));
        }

        private static void AssertSeparatorsApart(List<MenuItem> items)
        {
            var visible = items.Where(i => i.Visible).ToList();
            Assert.False(visible.FirstOrDefault()?.IsSeparator == true || visible.LastOrDefault()?.IsSeparator == true);
            Assert.DoesNotContain(visible.Zip(visible.Skip(1), (a, b) => a.IsSeparator && b.IsSeparator), x => x);
            visible.ForEach(i => AssertSeparatorsApart(i.DropDownItems));
        }

        private void Opened(Connection connection, bool embedded)
        {
            OpenedConnectionManager.Opened(connection, embedded);
            this.opened.Add(connection);
        }
    }
}
