using Daldevel.Hub.Interoperability.Attributes;
using Daldevel.Hub.Interoperability.Common;
using System.Linq;
using System.Reflection;

namespace Daldevel.Hub.Interoperability.Entities.Entries
{
    /// <summary>
    /// Represents a Host entity within the HUB.
    /// </summary>
    [EntryDefinitionKey(EntryDefinitionKey = "!Host")]
    public class Host : HubEntry
    {
        /// <summary>
        /// Default constructor for the Host type.
        /// </summary>
        public Host()
        {
            // Reads the key from this class's attribute; a subclass without the attribute throws a
            // null reference here.
            EntryDefinitionKey = GetType().GetCustomAttribute<EntryDefinitionKeyAttribute>().EntryDefinitionKey;
        }

        /// <summary>
        /// Constructor for Host based on the provided asset entry summary.
        /// </summary>
        /// <param name="assetEntrySummary">The asset entry summary based on which the Host entity is constructed.</param>
        public Host(AssetEntrySummary assetEntrySummary) : base(assetEntrySummary)
        {
        }

        /// <summary>
        /// Constructor for Host based on the provided asset entry.
        /// </summary>
        /// <param name="assetEntry">The asset entry based on which the Host entity is constructed.</param>
        public Host(AssetEntry assetEntry) : base(assetEntry)
        {
            // Any property that is not "!Hostname" is skipped.
            assetEntry.Properties.All(p =>
                {
                    switch (p.PropertyDefinitionKey)
                    {
                        case "!Hostname":
                            Hostname = p.StringValues.First();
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
        public string Hostname { get; set; }

        /// <summary>
        /// Converts the current instance of Host into an AssetEntry.
        /// </summary>
        /// <returns>An AssetEntry representation of Host.</returns>
        public override AssetEntry ToAsset()
        {
            var assetEntry = base.ToAsset();

            // The summary line is just the hostname.
            assetEntry.Description = Hostname;

            // Credentials are copied field by field from Credential, so a null Credential throws
            // here.
            assetEntry.Credentials = new AssetCredentials
            {
                Username = Credential.Username, Password = Credential.Password, Domain = Credential.Domain,
                PasswordQuality = Credential.PasswordQuality
            };

            // A linked credential is marked only when a source ID was set; an empty Guid means the
            // entry keeps its own credentials.
            if (Credential.SourceCredentialID != System.Guid.Empty)
            {
                assetEntry.Credentials.Source = AssetCredentialsSource.Vault;
                assetEntry.Credentials.SourceEntry = new AssetEntrySummary { ID = Credential.SourceCredentialID };
            }

            var properties = new[]
            {
                new AssetProperty("!Hostname", AssetPropertyType.StringSecurePromptOnConnect, Hostname),
            };

            assetEntry.Properties = properties.ToArray();

            return assetEntry;
        }
    }
}
