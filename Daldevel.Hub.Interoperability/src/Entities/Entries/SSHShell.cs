/*
 * Maps an SSH shell entry between the asset model and typed fields. The AssetEntry constructor
 * walks the asset's property list once and copies the first value of each recognised key into its
 * field. ToAsset goes the other way: it starts from the base asset, then sets a host:port
 * description, the credentials and a new property array under the same keys. A value survives a
 * round trip only if its key string is identical in the switch and in the array.
 */
using System;
using System.Linq;
using System.Reflection;
using Daldevel.Hub.Interoperability.Attributes;
using Daldevel.Hub.Interoperability.Common;

namespace Daldevel.Hub.Interoperability.Entities.Entries
{
    /// <summary>
    /// Represents a SshShell entry.
    /// </summary>
    [EntryDefinitionKey(EntryDefinitionKey = "!SshShell")]
    public class SSHShell : HubEntry
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SSHShell"/> class.
        /// </summary>
        public SSHShell()
        {
            // GetType() finds the attribute on the runtime type, so the key comes from the
            // EntryDefinitionKey attribute on this class, here "!SshShell".
            EntryDefinitionKey = GetType().GetCustomAttribute<EntryDefinitionKeyAttribute>().EntryDefinitionKey;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SSHShell"/> class.
        /// </summary>
        public SSHShell(AssetEntrySummary assetEntrySummary) : base(assetEntrySummary)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SSHShell"/> class.
        /// </summary>
        public SSHShell(AssetEntry assetEntry) : base(assetEntry)
        {
            // A property whose key is not listed below is skipped; fields that no property fills
            // are left at their defaults.
            assetEntry.Properties.All(p =>
            {
                // Each case reads only the first element of the value list that matches the
                // field's type; First() throws if that list is empty, which aborts construction.
                switch (p.PropertyDefinitionKey)
                {
                    case "!ProxyMode":
                        ProxyMode = p.IntegerValues.First();
                        break;
                    case "!ProxyType":
                        ProxyType = p.IntegerValues.First();
                        break;
                    case "!ProxyHostPort":
                        ProxyHostPort = p.IntegerValues.First();
                        break;
                    case "!ProxyDnsLookupT":
                        ProxyDnsLookup = p.IntegerValues.First();
                        break;
                    case "!Host":
                        Host = p.StringValues.First();
                        break;
                    case "!ProxyHost":
                        ProxyHost = p.StringValues.First();
                        break;
                    case "!ProxyUserName":
                        ProxyUsername = p.StringValues.First();
                        break;
                    case "!ProxyPwd":
                        ProxyPassword = p.StringValues.First();
                        break;
                    case "!ProxyExcludedHo":
                        ProxyExcludedHosts = p.StringValues.First();
                        break;
                    case "!ProxyTelnetComm":
                        ProxyCommand = p.StringValues.First();
                        break;
                    case "!HostPort":
                        HostPort = p.IntegerValues.First();
                        break;
                    case "!ProxyLocalHostC":
                        ProxyIncludeLocaleHostConnection = p.BooleanValues.First();
                        break;
                    case "!AlwaysAskForPas":
                        AlwaysAskForPassword = p.BooleanValues.First();
                        break;
                    default:
                        break;
                }

                // Returning true keeps All from stopping early, so every property is visited and
                // All works as a plain loop; a later property with a repeated key overwrites the
                // earlier value.
                return true;
            });
        }

        public string Host { get; set; }

        public long HostPort { get; set; }

        public bool AlwaysAskForPassword { get; set; }

        /// <summary>
        /// A number written back as a ProxyModeDropMenu property; ProxyType and ProxyDnsLookup are
        /// drop-menu numbers held as longs in the same way.
        /// </summary>
        public long ProxyMode { get; set; }

        public long ProxyType { get; set; }

        public string ProxyHost { get; set; }

        /// <summary>
        /// Read from the property's integer values and written back as a TextInt property.
        /// </summary>
        public long ProxyHostPort { get; set; }

        public string ProxyUsername { get; set; }

        public string ProxyPassword { get; set; }

        public string ProxyExcludedHosts { get; set; }

        public bool ProxyIncludeLocaleHostConnection { get; set; }

        public long ProxyDnsLookup { get; set; }

        public string ProxyCommand { get; set; }

        public override AssetEntry ToAsset()
        {
            var assetEntry = base.ToAsset();

            // The port is appended only when it is neither 22 nor 0: Host "srv" with HostPort 2222
            // gives "srv:2222", while 22 or an unset 0 gives just "srv".
            assetEntry.Description = Host + (!HostPort.Equals(22) && !HostPort.Equals(0) ? $":{HostPort}" : "");

            // A new AssetCredentials replaces any credentials base.ToAsset() set.
            assetEntry.Credentials = new AssetCredentials
            {
                Username = Credential.Username,
                Password = Credential.Password,
                Domain = Credential.Domain,
                PasswordQuality = Credential.PasswordQuality,
            };

            // A non-empty source ID marks the credentials as coming from another entry, referenced
            // by a summary that carries only that ID; with Guid.Empty the source fields keep their
            // AssetCredentials defaults.
            if (Credential.SourceCredentialID != Guid.Empty)
            {
                assetEntry.Credentials.Source = AssetCredentialsSource.ExternalEntry;
                assetEntry.Credentials.SourceEntry = new AssetEntrySummary
                {
                    ID = Credential.SourceCredentialID,
                };
            }

            // This array replaces any properties from base.ToAsset(), so every field is written on
            // each call, including null strings and zero numbers the constructor never filled.
            assetEntry.Properties = new[]
            {
                new AssetProperty("!Host", AssetPropertyType.TextStr, Host),
                new AssetProperty("!HostPort", AssetPropertyType.Integer, HostPort),
                new AssetProperty("!AlwaysAskForPas", AssetPropertyType.Boolean, AlwaysAskForPassword),

                new AssetProperty("!ProxyMode", AssetPropertyType.ProxyModeDropMenu, ProxyMode),
                new AssetProperty("!ProxyType", AssetPropertyType.ProxyTypeDropMenu, ProxyType),
                new AssetProperty("!ProxyHost", AssetPropertyType.TextStr, ProxyHost),
                new AssetProperty("!ProxyHostPort", AssetPropertyType.TextInt, ProxyHostPort),
                new AssetProperty("!ProxyUserName", AssetPropertyType.TextStr, ProxyUsername),
                new AssetProperty("!ProxyPwd", AssetPropertyType.TextPasswordStr, ProxyPassword),
                new AssetProperty("!ProxyExcludedHo", AssetPropertyType.TextStr, ProxyExcludedHosts),
                new AssetProperty("!ProxyLocalHostC", AssetPropertyType.Boolean, ProxyIncludeLocaleHostConnection),
                new AssetProperty("!ProxyDnsLookupT", AssetPropertyType.ProxyDnsLookupDropMenu, ProxyDnsLookup),
                new AssetProperty("!ProxyTelnetComm", AssetPropertyType.TextStr, ProxyCommand),
            };

            return assetEntry;
        }
    }
}
