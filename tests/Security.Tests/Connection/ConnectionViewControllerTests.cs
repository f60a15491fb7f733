using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AppKit;
using Client;
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Properties;
using Foundation;
using Security.Tests.Mac;
using Xunit;
using static Security.Tests.ConnectionPanel.PanelHost;
using static Security.Tests.ProgramHost;

namespace Security.Tests.ConnectionPanel
{
    /// <summary>
    /// The connection panel's jobs, on entries of the MariaDB data source the program opens.
    /// </summary>
    [Collection(MariaDbFixture.Collection)]
    public class ConnectionViewControllerTests : IDisposable
    {
        private const string CredentialList = Daldevel.RemoteDesktopManager.Kernel.CredentialTypeService.List;

        private readonly MariaDbFixture database;

        private readonly List<string> messages = new List<string>();

        public ConnectionViewControllerTests(MariaDbFixture database)
        {
            this.database = database;
            Stop(database);
        }

        public void Dispose()
        {
            Stop(this.database);
        }

        [Fact]
        public void OpeningAnEntryOrATemplateShowsItsNameAndTheControlsOfItsCredentialMode()
        {
            var linked = Rdp("Web01");
            linked.CredentialMode = CredentialMode.Credential;
            linked.CredentialConnectionID = Guid.NewGuid().ToString();
            // A document offers no credential source, so its stored mode has no choice in the pop-up.
            Start(this.database, linked, new Connection { Name = "Runbook", ConnectionType = ConnectionType.Document, CredentialMode = CredentialMode.Credential });

            var panel = new ConnectionViewController(Find("Web01"));
            Assert.Equal(DialogResult.Cancel, Edit(panel, ReadsTheMessage(this.messages), () =>
            {
                Assert.Equal("Web01", Outlet<NSTextField>(panel, "txtName").StringValue);
                Assert.Equal("Name:", Field<NSTextField>("lblName").StringValue);
                AssertShown(panel, true, "cbCredentials", "btnBrowseCredentials");
                AssertShown(panel, false, "lblCredentialGroupName", "butMyCredentials", "cbPersonalCredential", "butSetEmbeddedCredential", "butChangeEmbeddedCredential", "btnSelectFromList");
                Clicks("Cancel");
            }));
            Assert.Equal(new[] { MsgResources.UnableToFindTheCredentialsSessionThisSettingWillBeLost }, this.messages);

            var document = new ConnectionViewController(Find("Runbook"));
            Assert.Equal(DialogResult.OK, Edit(document, () => AssertShown(document, false, "cbCredentials", "btnBrowseCredentials", "butMyCredentials", "btnSelectFromList"), () => Clicks("OK")));

            var template = new Connection { ConnectionType = ConnectionType.RDPConfigured, TemplateName = "Office", CredentialMode = CredentialMode.Embedded };
            template.SetUserName("office-user");
            var templatePanel = new ConnectionViewController(template) { ConnectionEditMode = ConnectionEditMode.Template };
            Assert.Equal(DialogResult.OK, Edit(templatePanel, () =>
            {
                Assert.Equal("Office", Outlet<NSTextField>(templatePanel, "txtName").StringValue);
                Assert.Equal("Template name:", Field<NSTextField>("lblName").StringValue);
                Assert.Same(ColorConstants.HightlightedGray, templatePanel.LblNameTextColor);
                Assert.Equal("office-user", Outlet<NSTextField>(templatePanel, "lblEmbededCredentialName").StringValue);
                AssertShown(templatePanel, true, "lblEmbededCredentialName", "butChangeEmbeddedCredential");
                AssertShown(templatePanel, false, "butSetEmbeddedCredential", "cbCredentials", "btnBrowseCredentials", "butMyCredentials");
                Clicks("OK");
            }));
            Assert.Equal("Office", template.TemplateName);
            Assert.Equal(string.Empty, template.Name);
        }

        [Fact]
        public void OKRefusesAnEmptyNameUnlessTheSessionHasADefaultName()
        {
            var noHost = Rdp("Notes");
            noHost.Host = null;
            Start(this.database, Rdp("Web01"), noHost);

            var panel = new ConnectionViewController(Find("Web01"));
            Assert.Equal(DialogResult.OK, Edit(panel, () => Types(panel, "txtName", " "), () => Clicks("OK")));
            Assert.Equal("web01.example", panel.Connection.Name);

            var bare = new ConnectionViewController(Find("Notes"));
            Assert.Equal(DialogResult.Cancel, Edit(bare, () => Types(bare, "txtName", ""), () => Clicks("OK"), ReadsTheMessage(this.messages), () => Clicks("Cancel")));
            var template = new ConnectionViewController(new Connection { TemplateName = "Office" }) { ConnectionEditMode = ConnectionEditMode.Template };
            Assert.Equal(DialogResult.Cancel, Edit(template, () => Types(template, "txtName", ""), () => Clicks("OK"), ReadsTheMessage(this.messages), () => Clicks("Cancel")));
            Assert.Equal(new[] { MsgResources.TheSessionNameIsRequired, MsgResources.TheTemplateNameIsRequired }, this.messages);
        }

        [Fact]
        public void OKSanitizesTheGroupAndRefusesAGroupWhereTheUserMayNotSave()
        {
            var dataSource = Start(this.database, Rdp("Web01"));
            var panel = new ConnectionViewController(Find("Web01"));
            Assert.Equal(DialogResult.OK, Edit(panel, () => Person.Types(Field<NSTextField>("txtGroup"), " Servers \\ Web\\\\ "), () => Clicks("OK")));
            dataSource.SaveConnection(panel.Connection);
            dataSource.Refresh();
            Assert.Equal("Servers\\Web", Find("Web01").Group);

            // The user may edit entries, but neither move nor add them.
            this.database.Execute("INSERT INTO rdm.UserInfo (ID, Name, CanEdit) VALUES (UUID(), 'root', 1)");
            dataSource.Refresh();
            var moved = new ConnectionViewController(Find("Web01"));
            Assert.Equal(DialogResult.OK, Edit(
                moved,
                () => Person.Types(Field<NSTextField>("txtGroup"), "Archive"),
                () => Clicks("OK"),
                ReadsTheMessage(this.messages),
                () => Person.Types(Field<NSTextField>("txtGroup"), "Servers/Web"),
                () => Clicks("OK")));
            var added = new ConnectionViewController(Rdp("Web02"));
            Assert.Equal(DialogResult.Cancel, Edit(added, () => Clicks("OK"), ReadsTheMessage(this.messages), () => Clicks("Cancel")));
            Assert.Equal(new[] { MsgResources.YouAreNotAllowedToSaveInThisGroup, MsgResources.YouAreNotAllowedToSaveInThisGroup }, this.messages);
        }

        [Fact]
        public void OKClearsTheFieldsOfOtherCredentialModesAndALinkedCredentialEmptiesTheEntrysOwn()
        {
            var shared = Credential("Shared", "Credentials", false);
            shared.Credentials.CredentialType = CredentialList;
            var ops = Credential("Ops", "Credentials", false);
            ops.ParentID = shared.ID;
            var linked = Rdp("Web01");
            linked.CredentialMode = CredentialMode.Credential;
            linked.CredentialConnectionID = shared.ID.ToString();
            linked.CredentialConnectionGroup = "Credentials";
            linked.PamCredentialID = "pam-1";
            linked.PamCredentialName = "root@pam";
            var pam = Rdp("Web02");
            pam.CredentialMode = CredentialMode.PrivilegedAccessManagement;
            pam.CredentialConnectionID = shared.ID.ToString();
            pam.CredentialConnectionGroup = "Credentials";
            pam.PamCredentialID = "pam-2";
            Start(this.database, shared, ops, linked, pam);

            var panel = new ConnectionViewController(Find("Web01"));
            Assert.Equal(DialogResult.OK, Edit(
                panel,
                () => AssertShown(panel, true, "btnSelectFromList"),
                () => Outlet<NSButton>(panel, "btnSelectFromList").PerformClick(null),
                () => Chooses("Ops"),
                () => Clicks("OK"),
                () => Clicks("OK")));
            var saved = panel.Connection;
            Assert.Equal(new[] { ops.ID.ToString(), "Ops" }, new[] { saved.CredentialDynamicValue, saved.CredentialDynamicDescription });
            Assert.Equal(new[] { shared.ID.ToString(), "Credentials", string.Empty, string.Empty }, new[] { saved.CredentialConnectionID, saved.CredentialConnectionGroup, saved.PamCredentialID, saved.PamCredentialName });
            Assert.Equal(new[] { string.Empty, string.Empty, string.Empty }, new[] { saved.Credentials.UserName, saved.Credentials.Domain, saved.Credentials.Password });

            var none = new ConnectionViewController(Find("Web02"));
            Assert.Equal(DialogResult.OK, Edit(none, () => Picks(Field<NSPopUpButton>("cbCredentialMode"), Mode(CredentialMode.None)), () => Clicks("OK")));
            saved = none.Connection;
            Assert.Equal(new[] { string.Empty, string.Empty, string.Empty, "admin" }, new[] { saved.CredentialConnectionID, saved.CredentialConnectionGroup, saved.PamCredentialID, saved.Credentials.UserName });
        }

        [Fact]
        public void BrowsingSetsTheGroupTheCredentialGroupAndTheCredentialAndCancelKeepsThem()
        {
            var byGroup = Rdp("Web01", "Servers");
            byGroup.CredentialMode = CredentialMode.Credential;
            byGroup.CredentialConnectionID = Guid.Empty.ToString();
            byGroup.CredentialConnectionGroup = "Credentials\\Admins";
            var shared = Credential("Shared", "Credentials\\Ops", false);
            var mine = Credential("Mine", null, true);
            Start(this.database, byGroup, Rdp("Db01", "Data\\Sql"), Rdp("Db02", "Data\\Web"), Credential("Admin", "Credentials\\Admins", false), shared, mine);

            var panel = new ConnectionViewController(Find("Web01"));
            Func<NSButton> browseCredentials = () => Outlet<NSButton>(panel, "btnBrowseCredentials");
            Assert.Equal(DialogResult.OK, Edit(
                panel,
                () => Field<NSButton>("butBrowse").PerformClick(null),
                () => Chooses("Sql", "Web"),
                () => Clicks("OK"),
                () => Field<NSButton>("butBrowse").PerformClick(null),
                () => Clicks("Cancel"),
                () => Assert.Equal("Data\\Web", panel.ConnectionModel.Group),
                () => Outlet<NSButton>(panel, "butChangeCredentialsGroup").PerformClick(null),
                () => Chooses("Ops"),
                () => Clicks("OK"),
                () => Assert.Equal("Credentials\\Ops", panel.ConnectionModel.CredentialConnectionGroup),
                () => browseCredentials().PerformClick(null),
                () => Assert.Equal(new[] { "Admin", "Shared" }, Offered().Where(n => n.Tag is Connection).Select(n => n.Text)),
                () => Chooses("Shared"),
                () => Clicks("OK"),
                () => Assert.Equal(shared.ID.ToString(), panel.ConnectionModel.CredentialConnectionID),
                () => Picks(Field<NSPopUpButton>("cbCredentialMode"), Mode(CredentialMode.PrivateVault)),
                () => browseCredentials().PerformClick(null),
                () => Chooses("Mine"),
                () => Clicks("OK"),
                () => browseCredentials().PerformClick(null),
                () => Clicks("Cancel"),
                () => Clicks("OK")));
            Assert.Equal(mine.ID.ToString(), panel.Connection.CredentialConnectionID);
            Assert.Equal("Data\\Web", panel.Connection.Group);
        }

        [Fact]
        public void AnEmbeddedCredentialIsSetOnACopyOfTheEntryAndChanged()
        {
            Start(this.database, Rdp("Web01"));
            var panel = new ConnectionViewController(Find("Web01"));
            Assert.Equal(DialogResult.OK, Edit(
                panel,
                () => Picks(Field<NSPopUpButton>("cbCredentialMode"), Mode(CredentialMode.Embedded)),
                () => AssertShown(panel, true, "butSetEmbeddedCredential"),
                () => Outlet<NSButton>(panel, "butSetEmbeddedCredential").PerformClick(null),
                () => Assert.Equal(new[] { "Credential Default", "Credential List" }, Offered().Select(n => n.Text)),
                () => Chooses("Credential Default"),
                () => Clicks("OK"),
                () => Person.Types(Field<NSTextField>("txtUserName"), "embedded"),
                () => Clicks("Cancel"),
                () => Assert.Equal("admin", panel.Connection.Credentials.UserName),
                () => AssertShown(panel, true, "butSetEmbeddedCredential"),
                () => Outlet<NSButton>(panel, "butSetEmbeddedCredential").PerformClick(null),
                () => Chooses("Credential Default"),
                () => Clicks("OK"),
                () => Person.Types(Field<NSTextField>("txtUserName"), "embedded"),
                () => Clicks("OK"),
                () => Assert.Equal("embedded", Outlet<NSTextField>(panel, "lblEmbededCredentialName").StringValue),
                () => AssertShown(panel, false, "butSetEmbeddedCredential"),
                () => Outlet<NSButton>(panel, "butChangeEmbeddedCredential").PerformClick(null),
                () => Assert.Equal("embedded", Field<NSTextField>("txtUserName").StringValue),
                () => Person.Types(Field<NSTextField>("txtUserName"), "changed"),
                () => Chooses("Credential List"),
                () => Clicks("OK"),
                () => Clicks("OK")));
            Assert.Equal(new[] { "changed", "secret", CredentialList }, new[] { panel.Connection.Credentials.UserName, panel.Connection.Credentials.Password, panel.Connection.Credentials.CredentialType });
            Assert.Equal(CredentialMode.Embedded, panel.Connection.CredentialMode);
        }

        [Fact]
        public void TheTransportTypeNarrowsTheDisplayModesAndTheJumpButtonShowsTheJumpHost()
        {
            var document = new Connection { Name = "Runbook", ConnectionType = ConnectionType.Document, DisplayMode = ConnectionDisplayMode.External };
            Start(this.database, Rdp("Web01"), document, new Connection { Name = "Bastion", ConnectionType = ConnectionType.Jump });
            var panel = new ConnectionViewController(Find("Web01"));
            Func<NSPopUpButton> transport = () => Field<NSPopUpButton>("cbTransportType");
            Func<NSButton> jump = () => Outlet<NSButton>(panel, "butJump");
            Assert.Equal(DialogResult.OK, Edit(
                panel,
                () => Assert.Equal(new[] { ConnectionDisplayMode.Docked, ConnectionDisplayMode.External, ConnectionDisplayMode.MMTabBar }, Modes()),
                () => Assert.Equal("No jump host", jump().Title),
                () => Picks(transport(), NSNumber.FromInt32(1)),
                () => Assert.Equal(new[] { ConnectionDisplayMode.External }, Modes()),
                () => Assert.Equal(ConnectionDisplayMode.External, panel.Connection.DisplayMode),
                () => Picks(transport(), NSNumber.FromInt32(0)),
                () => Assert.Equal(3, Modes().Length),
                () => jump().PerformClick(null),
                () => Chooses("Bastion"),
                () => Clicks("OK"),
                () => Assert.Equal("Bastion", jump().Title),
                () => Clicks("OK")));
            Assert.Equal(Find("Bastion").ID, panel.Connection.JumpConnectionID);

            var documentPanel = new ConnectionViewController(Find("Runbook"));
            Edit(
                documentPanel,
                () => Assert.Equal(new[] { ConnectionDisplayMode.Docked, ConnectionDisplayMode.MMTabBar }, Modes()),
                () => Assert.Equal(new[] { (int)CredentialMode.None }, Items("cbCredentialMode").Select(m => m.Value)),
                () => Clicks("Cancel"));
            Assert.Equal(ConnectionDisplayMode.Docked, documentPanel.Connection.DisplayMode);
        }

        [Fact]
        public void TheTypeChosenInTheEditorWindowLandsWhereTheEntryKeepsIt()
        {
            Start(this.database, Rdp("Web01"), Rdp("Web02"), Rdp("Web03"));

            var vpn = Retype("Web01", "VPN OpenVPN");
            var sync = Retype("Web02", "Sync ActiveDirectory");
            var vnc = Retype("Web03", "VNC");

            Assert.Equal(Tuple.Create(ConnectionType.VPN, VPNApplication.OpenVPN), Tuple.Create(vpn.ConnectionType, vpn.VPN.Application));
            Assert.Equal(Tuple.Create(ConnectionType.Sync, SyncConnectionType.ActiveDirectory), Tuple.Create(sync.ConnectionType, sync.Sync.SyncType));
            Assert.Equal(ConnectionType.VNC, vnc.ConnectionType);
        }

        [Fact]
        public void OnTheMariaDBDataSourceThePrivilegedBrowseFindsNoPasswords()
        {
            Start(this.database, Rdp("Web01"));
            var panel = new ConnectionViewController(Find("Web01"));
            Edit(panel, () => Field<NSButton>("butBrowsePrivilegedAccesses").PerformClick(null), ReadsTheMessage(this.messages), () => Clicks("Cancel"));
            Assert.Equal(new[] { MsgResources.NoPasswordsFound }, this.messages);
        }

        private static Connection Rdp(string name, string group = "Servers")
        {
            var connection = new Connection { Name = name, Group = group, ConnectionType = ConnectionType.RDPConfigured, Host = name.ToLowerInvariant() + ".example" };
            connection.SetUserName("admin");
            connection.SetDomain("EXAMPLE");
            connection.SetPassword("secret");
            return connection;
        }

        private static Connection Credential(string name, string group, bool isPrivate)
        {
            var connection = new Connection { Name = name, Group = group, ConnectionType = ConnectionType.Credential, IsPrivate = isPrivate };
            connection.SetUserName(name.ToLowerInvariant());
            return connection;
        }

        private static Connection Retype(string name, string type)
        {
            var panel = new ConnectionViewController(Find(name));
            Assert.Equal(DialogResult.OK, Edit(panel, () => Chooses(type), () => Clicks("OK")));
            return panel.Connection;
        }

        /// <summary>
        /// The choices the pop-up offers.
        /// </summary>
        private static ValueItem[] Items(string popup)
        {
            return Field<NSPopUpButton>(popup).Items().Select(i => (ValueItem)i.RepresentedObject).ToArray();
        }

        private static ValueItem Mode(CredentialMode mode)
        {
            return Items("cbCredentialMode").Single(m => m.Value == (int)mode);
        }

        private static ConnectionDisplayMode[] Modes()
        {
            return Items("cbDisplayMode").Select(m => (ConnectionDisplayMode)m.Value).ToArray();
        }

        private static void Types(NSObject panel, string outlet, string text)
        {
            Person.Types(Outlet<NSTextField>(panel, outlet), text);
        }

        private static void AssertShown(NSObject panel, bool shown, params string[] outlets)
        {
            Assert.DoesNotContain(outlets, o => Outlet<NSView>(panel, o).Hidden == shown);
        }
    }
}
