using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Daldevel.Hub.Interoperability.Common;
using Daldevel.Hub.Interoperability.Entities.Entries;
using Daldevel.Hub.Interoperability.Entities.Entries.Property;
using Daldevel.Hub.Interoperability.Manager;
using Newtonsoft.Json;
using Xunit;

namespace Security.Tests.Hub
{
    public class EntryConversionTests
    {
        /// <summary>
        /// Every entry class, filled in whole, goes to its asset form and comes back through
        /// HubManager's lookup by definition key with the same values; its summary comes back as
        /// the same class. credentials: which credential parts the asset form carries.
        /// </summary>
        [Theory]
        [InlineData(typeof(Alarm), "EmpName-v (EmpCode-v)", "none")]
        [InlineData(typeof(BankingInformation), "BankName-v", "none")]
        [InlineData(typeof(CommandLine), "Host-v", "all")]
        [InlineData(typeof(Credential), "user", "own")]
        [InlineData(typeof(CreditCard), "****er-v", "none")]
        [InlineData(typeof(Document), null, "none")]
        [InlineData(typeof(DriverLicense), "License********", "none")]
        [InlineData(typeof(EmailAccount), "EmailAddress-v", "none")]
        [InlineData(typeof(Host), "Hostname-v", "all")]
        [InlineData(typeof(Membership), "PropMembership-v", "none")]
        [InlineData(typeof(Note), null, "none")]
        [InlineData(typeof(Passport), "****er-v", "none")]
        [InlineData(typeof(RDP), "HostName-v:2323", "all")]
        [InlineData(typeof(SIN), null, "none")]
        [InlineData(typeof(SSHPortForward), null, "all")]
        [InlineData(typeof(SSHShell), "Host-v:2323", "all")]
        [InlineData(typeof(SSHTunnel), "Host-v:2323", "all")]
        [InlineData(typeof(SafetyDeposit), "Institution-v", "none")]
        [InlineData(typeof(SoftwareLicense), "Version-v", "none")]
        [InlineData(typeof(Telnet), "Host-v:2323", "noDomain")]
        [InlineData(typeof(VNC), "Host-v:2323", "all")]
        [InlineData(typeof(Wayk), "Target-v", "all")]
        [InlineData(typeof(Website), "Url-v", "all")]
        [InlineData(typeof(Wifi), "NetworkName-v", "none")]
        public void EntryTurnsIntoItsAssetFormAndBack(Type type, string description, string credentials)
        {
            var entry = Filled(type);

            var asset = entry.ToAsset();
            var back = HubManager.ConvertAssetEntryToHubEntry(asset);

            Assert.Equal(entry.EntryDefinitionKey, asset.EntryDefinitionKey);
            Assert.Equal(description, asset.Description);
            Assert.IsType(type, back);
            var expected = JsonConvert.DeserializeObject(JsonConvert.SerializeObject(entry), type) as HubEntry;
            expected.Description = description;
            if (credentials == "none")
            {
                expected.Credential = new PropCredential { PasswordQuality = null };
            }
            else if (credentials == "own")
            {
                expected.Credential.SourceCredentialID = Guid.Empty;
            }
            else if (credentials == "noDomain")
            {
                expected.Credential.Domain = null;
            }

            Assert.Equal(JsonConvert.SerializeObject(expected), JsonConvert.SerializeObject(back));

            // A property of a key that the class does not know is skipped, wherever it stands.
            asset.Properties = new[] { new AssetProperty("!Unlisted", AssetPropertyType.String, "x") }.Concat(asset.Properties ?? new AssetProperty[0]).ToArray();
            Assert.Equal(JsonConvert.SerializeObject(expected), JsonConvert.SerializeObject(HubManager.ConvertAssetEntryToHubEntry(asset)));

            var summary = HubManager.ConvertAssetEntrySummaryToHubEntry(new AssetEntrySummary
            {
                ID = asset.ID,
                ParentFolderID = asset.ParentFolderID,
                EntryDefinitionKey = asset.EntryDefinitionKey,
                Name = asset.Name,
                Description = asset.Description,
                Tags = asset.Tags
            });
            Assert.IsType(type, summary);
            Assert.Equal(new object[] { entry.ID, entry.VaultID, entry.Name, description, "b" }, new object[] { summary.ID, summary.VaultID, summary.Name, summary.Description, summary.Tags[1] });
        }

        [Fact]
        public void NumberlessCardsAndLicensesAreSavedWithAMaskedSummary()
        {
            Assert.Equal("****", new CreditCard().ToAsset().Description);
            Assert.Equal("****", new Passport().ToAsset().Description);
            Assert.Equal("********", new DriverLicense().ToAsset().Description);
        }

        [Fact]
        public void UnknownDefinitionKeyGivesNoEntry()
        {
            Assert.Null(HubManager.ConvertAssetEntryToHubEntry(new AssetEntry { EntryDefinitionKey = "!Unknown" }));
            Assert.Null(HubManager.ConvertAssetEntrySummaryToHubEntry(new AssetEntrySummary { EntryDefinitionKey = "!Unknown" }));
        }

        /// <summary>
        /// An entry of the given class with every one of its own properties set to a value that
        /// differs from the default, and a credential linked to a source entry.
        /// </summary>
        internal static HubEntry Filled(Type type)
        {
            var entry = (HubEntry)Activator.CreateInstance(type);
            entry.ID = Guid.NewGuid();
            entry.VaultID = Guid.NewGuid();
            entry.Name = "Name";
            entry.Tags = new[] { "a", "b" };
            entry.SecurityRight = new[] { "View" };
            entry.Credential = new PropCredential { Username = "user", Password = "secret", Domain = "domain", SourceCredentialID = Guid.NewGuid() };
            foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                property.SetValue(entry, Value(property.PropertyType, property.Name));
            }

            return entry;
        }

        private static object Value(Type type, string name)
        {
            if (type == typeof(string)) return name + "-v";
            if (type == typeof(long)) return 2323L;
            if (type == typeof(bool)) return true;
            if (type == typeof(DateTime)) return new DateTime(2024, 5, 6);
            if (type == typeof(byte[])) return new byte[] { 1, 2, 3 };
            if (type == typeof(MatchDetectionType)) return (MatchDetectionType)2;
            if (type == typeof(PropPortForward)) return Forward(1);
            if (type == typeof(List<PropPortForward>)) return new List<PropPortForward> { Forward(1), Forward(2) };
            throw new NotSupportedException(type.Name);
        }

        private static PropPortForward Forward(int n)
        {
            return new PropPortForward { Mode = n, Source = "src" + n, SourcePort = 1000 + n, Destination = "dst" + n, DestinationPort = 2000 + n };
        }
    }
}
