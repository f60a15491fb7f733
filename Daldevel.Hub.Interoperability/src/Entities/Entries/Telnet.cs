using Daldevel.Hub.Interoperability.Attributes;
using Daldevel.Hub.Interoperability.Common;
using System.Linq;
using System.Reflection;

namespace Daldevel.Hub.Interoperability.Entities.Entries
{
    /// <summary>
    /// Represents a Telnet entity within the HUB.
    /// </summary>
    [EntryDefinitionKey(EntryDefinitionKey = "!Telnet")]
    public class Telnet : HubEntry
    {
        /// <summary>
        /// Default constructor for the Telnet type.
        /// </summary>
        public Telnet()
        {
            // Takes the key from the Telnet attribute; a subclass without it throws.
            EntryDefinitionKey = GetType().GetCustomAttribute<EntryDefinitionKeyAttribute>().EntryDefinitionKey;
        }

        /// <summary>
        /// Constructor for Telnet based on the provided asset entry summary.
        /// </summary>
        /// <param name="assetEntrySummary">The asset entry summary based on which the Telnet entity is constructed.</param>
        public Telnet(AssetEntrySummary assetEntrySummary) : base(assetEntrySummary)
        {
        }

        /// <summary>
        /// Constructor for Telnet based on the provided asset entry.
        /// </summary>
        /// <param name="assetEntry">The asset entry based on which the Telnet entity is constructed.</param>
        public Telnet(AssetEntry assetEntry) : base(assetEntry)
        {
            // A key not listed below is skipped, so order in the record does not matter.
            assetEntry.Properties.All(p =>
                {
                    switch (p.PropertyDefinitionKey)
                    {
                        case "!Host":
                            Host = p.StringValues.First();
                            break;
                        case "!ProxyHost":
                            ProxyHost = p.StringValues.First();
                            break;
                        case "!ProxyUsername":
                            ProxyUsername = p.StringValues.First();
                            break;
                        case "!ProxyPwd":
                            ProxyPassword = p.StringValues.First();
                            break;
                        case "!ProxyExclusion":
                            ProxyExcludedHosts = p.StringValues.First();
                            break;
                        case "!ProxyConCmd":
                            ProxyCommand = p.StringValues.First();
                            break;
                        case "!HostPort":
                            HostPort = p.IntegerValues.First();
                            break;
                        case "!ProxyType":
                            ProxyType = p.IntegerValues.First();
                            break;
                        case "!ProxyPort":
                            ProxyPort = p.IntegerValues.First();
                            break;
                        case "!ProxyDnsLookup":
                            ProxyDnsLookup = p.IntegerValues.First();
                            break;
                        case "!AlwaysAskForPw":
                            AlwaysAskForPassword = p.BooleanValues.First();
                            break;
                        case "!ProxyIncludeLoc":
                            ProxyIncludeLocaleHostConnection = p.BooleanValues.First();
                            break;
                        default:
                            // Skips the key; the walk goes on.
                            break;
                    }

                    return true;
                }
            );
        }

        /// <summary>
        /// Gets or sets the host name.
        /// </summary>
        public string Host { get; set; }

        /// <summary>
        /// Gets or sets the host port.
        /// </summary>
        public long HostPort { get; set; }

        /// <summary>
        /// Gets or sets whether to always ask for a password.
        /// </summary>
        public bool AlwaysAskForPassword { get; set; }

        /// <summary>
        /// Gets or sets the proxy type.
        /// </summary>
        public long ProxyType { get; set; }

        /// <summary>
        /// Gets or sets the proxy host name.
        /// </summary>
        public string ProxyHost { get; set; }

        /// <summary>
        /// Gets or sets the proxy port.
        /// </summary>
        public long ProxyPort { get; set; }

        /// <summary>
        /// Gets or sets the proxy username.
        /// </summary>
        public string ProxyUsername { get; set; }

        /// <summary>
        /// Gets or sets the proxy password.
        /// </summary>
        public string ProxyPassword { get; set; }

        /// <summary>
        /// Gets or sets the excluded proxy hosts.
        /// </summary>
        public string ProxyExcludedHosts { get; set; }

        /// <summary>
        /// Gets or sets whether to include locale host connection in proxy.
        /// </summary>
        public bool ProxyIncludeLocaleHostConnection { get; set; }

        /// <summary>
        /// Gets or sets the proxy DNS lookup.
        /// </summary>
        public long ProxyDnsLookup { get; set; }

        /// <summary>
        /// Gets or sets the proxy command.
        /// </summary>
        public string ProxyCommand { get; set; }

        /// <summary>
        /// Converts the current instance of Telnet into an AssetEntry.
        /// </summary>
        /// <returns>An AssetEntry representation of Telnet.</returns>
        public override AssetEntry ToAsset()
        {
            var assetEntry = base.ToAsset();

            // The port is shown only when it is neither 23 nor 0; for example host "box" with port
            // 2323 gives "box:2323".
            assetEntry.Description = Host + (HostPort != 23 && HostPort != 0 ? $":{HostPort}" : "");
            // Only username, password and quality are copied; the domain is not written for
            // Telnet.
            assetEntry.Credentials = new AssetCredentials
            {
                Username = Credential.Username, Password = Credential.Password,
                PasswordQuality = Credential.PasswordQuality
            };

            // The source entry is set only for a linked credential; Guid.Empty means none.
            if (Credential.SourceCredentialID != System.Guid.Empty)
            {
                assetEntry.Credentials.Source = AssetCredentialsSource.Vault;
                assetEntry.Credentials.SourceEntry = new AssetEntrySummary { ID = Credential.SourceCredentialID };
            }

            // All twelve fields are written on save; the proxy password goes out as
            // StringProtected and the port as prompt-on-connect.
            var properties = new[]
            {
                new AssetProperty("!Host", AssetPropertyType.String, Host),
                new AssetProperty("!HostPort", AssetPropertyType.WholeNumberSecurePromptOnConnect, HostPort),
                new AssetProperty("!AlwaysAskForPw", AssetPropertyType.Bool, AlwaysAskForPassword),
                new AssetProperty("!ProxyType", AssetPropertyType.ProxyType, ProxyType),
                new AssetProperty("!ProxyHost", AssetPropertyType.String, ProxyHost),
                new AssetProperty("!ProxyPort", AssetPropertyType.Integer, ProxyPort),
                new AssetProperty("!ProxyUsername", AssetPropertyType.String, ProxyUsername),
                new AssetProperty("!ProxyPwd", AssetPropertyType.StringProtected, ProxyPassword),
                new AssetProperty("!ProxyExclusion", AssetPropertyType.String, ProxyExcludedHosts),
                new AssetProperty("!ProxyIncludeLoc", AssetPropertyType.Bool, ProxyIncludeLocaleHostConnection),
                new AssetProperty("!ProxyDnsLookup", AssetPropertyType.ProxyDnsLookup, ProxyDnsLookup),
                new AssetProperty("!ProxyConCmd", AssetPropertyType.String, ProxyCommand),
            };

            assetEntry.Properties = properties.ToArray();

            return assetEntry;
        }
    }
}
