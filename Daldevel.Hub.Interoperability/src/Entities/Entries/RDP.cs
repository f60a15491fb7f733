using Daldevel.Hub.Interoperability.Attributes;
using Daldevel.Hub.Interoperability.Common;
using System.Linq;
using System.Reflection;

namespace Daldevel.Hub.Interoperability.Entities.Entries
{
    /// <summary>
    /// Represents an RDP connection entry within the HUB.
    /// </summary>
    [EntryDefinitionKey(EntryDefinitionKey = "!RDPConnection")]
    public class RDP : HubEntry
    {
        /// <summary>
        /// Default constructor for the RDP type.
        /// </summary>
        public RDP()
        {
            // Takes the key from the RDP attribute so new entries match what the store expects.
            EntryDefinitionKey = GetType().GetCustomAttribute<EntryDefinitionKeyAttribute>().EntryDefinitionKey;
        }

        /// <summary>
        /// Constructor for RDP based on the provided asset entry summary.
        /// </summary>
        /// <param name="assetEntrySummary">The asset entry summary based on which the RDP entry is constructed.</param>
        public RDP(AssetEntrySummary assetEntrySummary) : base(assetEntrySummary)
        {
        }

        /// <summary>
        /// Constructor for RDP based on the provided asset entry.
        /// </summary>
        /// <param name="assetEntry">The asset entry based on which the RDP entry is constructed.</param>
        public RDP(AssetEntry assetEntry) : base(assetEntry)
        {
            // An unrecognised key is skipped; fields that no property fills stay at their defaults.
            assetEntry.Properties.All(p =>
                {
                    switch (p.PropertyDefinitionKey)
                    {
                        case "!Hostname":
                            HostName = p.StringValues.First();
                            break;
                        case "!Port":
                            Port = p.IntegerValues.First();
                            break;
                        case "!RdpType":
                            RDPType = p.IntegerValues.First();
                            break;
                        case "!AzureRoleName":
                            AzureRoleName = p.StringValues.First();
                            break;
                        case "!AzureInstID":
                            AzureInstanceID = p.IntegerValues.First();
                            break;
                        case "!AdminMode":
                            AdminMode = p.BooleanValues.First();
                            break;
                        case "!NwLvlAuth":
                            EnableNetworkLevelAuthentication = p.BooleanValues.First();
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
        /// Gets or sets the hostname.
        /// </summary>
        public string HostName { get; set; }

        /// <summary>
        /// Gets or sets the port.
        /// </summary>
        public long Port { get; set; }

        /// <summary>
        /// Gets or sets the type of RDP.
        /// </summary>
        public long RDPType { get; set; }

        /// <summary>
        /// Gets or sets the Azure role name.
        /// </summary>
        public string AzureRoleName { get; set; }

        /// <summary>
        /// Gets or sets the Azure instance ID.
        /// </summary>
        public long AzureInstanceID { get; set; }

        /// <summary>
        /// Gets or sets whether admin mode is activated.
        /// </summary>
        public bool AdminMode { get; set; }

        /// <summary>
        /// Gets or sets whether network level authentication is enabled.
        /// </summary>
        public bool EnableNetworkLevelAuthentication { get; set; }

        /// <summary>
        /// Converts the current instance of RDP into an AssetEntry.
        /// </summary>
        /// <returns>An AssetEntry representation of RDP.</returns>
        public override AssetEntry ToAsset()
        {
            var assetEntry = base.ToAsset();

            // The port is shown only when it is neither 3389 nor 0; for example host "srv" with
            // port 3390 gives "srv:3390", with port 3389 just "srv".
            assetEntry.Description = HostName + (Port != 3389 && Port != 0 ? $":{Port}" : "");
            assetEntry.Credentials = new AssetCredentials
            {
                Username = Credential.Username, Password = Credential.Password, Domain = Credential.Domain,
                PasswordQuality = Credential.PasswordQuality
            };

            // The source entry is set only for a linked credential; Guid.Empty means none.
            if (Credential.SourceCredentialID != System.Guid.Empty)
            {
                assetEntry.Credentials.Source = AssetCredentialsSource.Vault;
                assetEntry.Credentials.SourceEntry = new AssetEntrySummary { ID = Credential.SourceCredentialID };
            }

            // All seven fields are written on save, each with its own value type, even when unset.
            var properties = new[]
            {
                new AssetProperty("!Hostname", AssetPropertyType.String, HostName),
                new AssetProperty("!Port", AssetPropertyType.WholeNumberSecurePromptOnConnect, Port),
                new AssetProperty("!RdpType", AssetPropertyType.RDPMethod, RDPType),
                new AssetProperty("!AzureRoleName", AssetPropertyType.String, AzureRoleName),
                new AssetProperty("!AzureInstID", AssetPropertyType.Enumeration, AzureInstanceID),
                new AssetProperty("!AdminMode", AssetPropertyType.Bool, AdminMode),
                new AssetProperty("!NwLvlAuth", AssetPropertyType.Bool, EnableNetworkLevelAuthentication),
            };

            assetEntry.Properties = properties.ToArray();

            return assetEntry;
        }
    }
}
