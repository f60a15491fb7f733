using System;
using System.Linq;
using System.Net;
using Daldevel.Hub.Interoperability.Common;
using Daldevel.Hub.Interoperability.DataHandler;
using Daldevel.Hub.Interoperability.Entities.Entries;
using Daldevel.Hub.Interoperability.Manager;
using Xunit;

namespace Security.Tests.Hub
{
    /// <summary>
    /// The jobs of HubManager, Exporter and Importer against the replacement Hub server. Each test
    /// starts signed in.
    /// </summary>
    public class HubManagerTests : IClassFixture<HubServerFixture>
    {
        private readonly HubServerFixture hub;

        public HubManagerTests(HubServerFixture hub)
        {
            this.hub = hub;
            Assert.True(HubManager.ConnectToHub(hub.Server.Url, HubServerFixture.MasterKey, "token").Success);
        }

        [Fact]
        public void ConnectToHubSignsInWithTheMasterKeyOnly()
        {
            var signedIn = HubManager.ConnectToHub(this.hub.Server.Url, HubServerFixture.MasterKey, "token");
            Assert.True(signedIn.Success);
            Assert.Equal(ServerLoginResult.Success, signedIn.Data);
            Assert.Equal("Vault1", HubManager.GetFirstRepository().Data.Name);

            var denied = HubManager.ConnectToHub(this.hub.Server.Url, "not the master key", "token");
            Assert.False(denied.Success);
            Assert.Equal(ServerLoginResult.Deny, denied.Data);
            Assert.Throws<WebException>(() => HubManager.GetVaults());

            var unreachable = HubManager.ConnectToHub("http://127.0.0.1:1", HubServerFixture.MasterKey, "token");
            Assert.False(unreachable.Success);
            Assert.Equal(ServerLoginResult.Deny, unreachable.Data);
        }

        [Fact]
        public void VaultsComeWithoutThePersonalOneAndWithTheirFolderRights()
        {
            var vaults = HubManager.GetVaults();
            Assert.True(vaults.Success);
            Assert.Equal(new[] { "Vault1", "Vault2" }, vaults.Data.Select(v => v.Name));
            Assert.All(vaults.Data, v => Assert.NotEmpty(v.FolderSecurityRightKeys));
            Assert.Equal(vaults.Data.Select(v => v.ID), Exporter.GetVaults().Data.Select(v => v.ID));
            Assert.Equal(vaults.Data[0].ID, HubManager.GetFirstRepository().Data.ID);

            var vault = HubManager.GetVault(vaults.Data[1].ID);
            Assert.True(vault.Success);
            Assert.Equal("Vault2", vault.Data.Name);
            Assert.Equal(vaults.Data[1].FolderSecurityRightKeys, vault.Data.FolderSecurityRightKeys);
            Assert.False(HubManager.GetVault(Guid.NewGuid()).Success);
        }

        [Fact]
        public void AddEntryPutsTheEntryIntoItsVaultOrTheFirstOne()
        {
            var vaults = HubManager.GetVaults().Data;

            var credential = Importer.AddEntry(new Credential { Name = "Admin", VaultID = vaults[1].ID, Documentation = "# Admin\nRotate monthly.", Credential = { Username = "admin", Password = "pw" } });
            Assert.True(credential.Success, credential.Message);
            Assert.Equal(vaults[1].ID, credential.Data.VaultID);
            var page = this.hub.Server.HandbookPages[credential.Data.ID];
            Assert.Equal(new[] { "Homepage", "# Admin\nRotate monthly." }, new[] { page.Title, page.Content });

            var note = Importer.AddEntry(new Note { Name = "Note", PropNote = "private text" });
            Assert.True(note.Success, note.Message);
            Assert.Equal(vaults[0].ID, note.Data.VaultID);
            Assert.Equal("private text", ((Note)note.Data).PropNote);
            Assert.False(this.hub.Server.HandbookPages.ContainsKey(note.Data.ID));

            var document = Importer.AddEntry(new Document { Name = "Plan", VaultID = vaults[1].ID, File = new byte[] { 1, 2, 3 }, MediaType = "application/pdf", Filename = "plan.pdf" });
            Assert.True(document.Success, document.Message);
            var read = (Document)HubManager.GetEntry(document.Data.ID).Data;
            Assert.Equal(new byte[] { 1, 2, 3 }, read.File);
            Assert.Equal(new[] { "application/pdf", "plan.pdf" }, new[] { read.MediaType, read.Filename });
        }

        [Fact]
        public void AddEntryNeedsAHubClientAndASignInVault()
        {
            // HubManager's state is static: a domain of its own starts it fresh.
            var domain = AppDomain.CreateDomain("Fresh HubManager", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.SetData("url", this.hub.Server.Url);
                domain.DoCallBack(AddEntryBeforeAnyVault);
                Assert.Equal("HubClient is not set", domain.GetData("before ConnectToHub"));
                Assert.Equal("No vault available", domain.GetData("after a denied ConnectToHub"));
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        [Fact]
        public void EntrySummariesAreTheVaultsEntriesAsTheirTypes()
        {
            var vaults = HubManager.GetVaults().Data;
            var website = Importer.AddEntry(new Website { Name = "Intranet", Url = "https://intranet.invalid/", VaultID = vaults[1].ID }).Data;
            var host = Importer.AddEntry(new Host { Name = "Server", Hostname = "srv", VaultID = vaults[1].ID }).Data;
            var elsewhere = Importer.AddEntry(new Note { Name = "Elsewhere", VaultID = vaults[0].ID }).Data;

            var summaries = HubManager.GetEntrySummaries(vaults[1].ID);
            Assert.True(summaries.Success);
            Assert.Equal("https://intranet.invalid/", Assert.IsType<Website>(summaries.Data.Single(e => e.ID == website.ID)).Description);
            Assert.Equal("Server", Assert.IsType<Host>(summaries.Data.Single(e => e.ID == host.ID)).Name);
            Assert.DoesNotContain(summaries.Data, e => e.ID == elsewhere.ID);
        }

        [Fact]
        public void GetEntryReadsTheEntryAndResolvesItsPasswordWhenAsked()
        {
            var telnet = Importer.AddEntry(new Telnet { Name = "Switch", Host = "switch", ProxyPassword = "proxy pw", Credential = { Username = "ops", Password = "pw" } }).Data;

            var plain = Assert.IsType<Telnet>(HubManager.GetEntry(telnet.ID).Data);
            Assert.Equal(new[] { "switch", "proxy pw", "ops", null }, new[] { plain.Host, plain.ProxyPassword, plain.Credential.Username, plain.Credential.Password });
            var withPassword = Exporter.GetEntry(telnet.ID, getPassword: true);
            Assert.True(withPassword.Success, withPassword.Message);
            Assert.Equal("pw", withPassword.Data.Credential.Password);

            var linked = Importer.AddEntry(new Host { Name = "Server", Hostname = "srv", Credential = { SourceCredentialID = telnet.ID } }).Data;
            Assert.Equal("pw", HubManager.GetEntry(linked.ID, true).Data.Credential.Password);

            HubManager.AddEntry(new AssetEntry { Name = "Unlisted", EntryDefinitionKey = "!Unlisted" }, null);
            var unlistedID = this.hub.Server.Entries.Values.Single(e => e.Name == "Unlisted").ID;
            var unlisted = HubManager.GetEntry(unlistedID, true);
            Assert.True(unlisted.Success);
            Assert.Null(unlisted.Data);
            HubManager.DeleteEntry(unlistedID);

            var unknown = HubManager.GetEntry(Guid.NewGuid(), true);
            Assert.False(unknown.Success);
            Assert.Null(unknown.Data);
        }

        [Fact]
        public void DeletedEntryIsGone()
        {
            var entry = Importer.AddEntry(new SIN { Name = "SIN", PropSIN = "123" }).Data;

            Assert.True(HubManager.DeleteEntry(entry.ID).Success);
            Assert.False(HubManager.GetEntry(entry.ID).Success);
            Assert.DoesNotContain(HubManager.GetEntrySummaries(entry.VaultID.Value).Data, e => e.ID == entry.ID);
            Assert.False(HubManager.DeleteEntry(entry.ID).Success);
        }

        [Fact]
        public void RefreshedAccessTokenIsCarriedByLaterRequests()
        {
            HubManager.RefreshAccessToken(string.Empty);
            Assert.Throws<WebException>(() => HubManager.GetVaults());

            HubManager.RefreshAccessToken("renewed token");
            Assert.True(HubManager.GetVaults().Success);
        }

        private static void AddEntryBeforeAnyVault()
        {
            var domain = AppDomain.CurrentDomain;
            domain.SetData("before ConnectToHub", Importer.AddEntry(new Note()).Message);
            HubManager.ConnectToHub((string)domain.GetData("url"), "not the master key", "token");
            domain.SetData("after a denied ConnectToHub", Importer.AddEntry(new Note()).Message);
        }
    }
}
