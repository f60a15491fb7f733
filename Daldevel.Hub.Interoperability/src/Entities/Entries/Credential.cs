using Daldevel.Hub.Interoperability.Attributes;
using Daldevel.Hub.Interoperability.Common;
using System.Reflection;

namespace Daldevel.Hub.Interoperability.Entities.Entries
{
    /// <summary>
    /// Represents a Credential entity within the HUB.
    /// </summary>
    [EntryDefinitionKey(EntryDefinitionKey = "!Credentials")]
    public class Credential : HubEntry
    {
        /// <summary>
        /// Default constructor for the Credential type.
        /// </summary>
        public Credential()
        {
            // Takes the key from the Credentials attribute; a subclass without it throws.
            EntryDefinitionKey = GetType().GetCustomAttribute<EntryDefinitionKeyAttribute>().EntryDefinitionKey;
        }

        /// <summary>
        /// Constructor for Credential based on the provided asset entry summary.
        /// </summary>
        /// <param name="assetEntrySummary">The asset entry summary based on which the Credential entity is constructed.</param>
        public Credential(AssetEntrySummary assetEntrySummary) : base(assetEntrySummary)
        {
        }

        /// <summary>
        /// Constructor for Credential based on the provided asset entry.
        /// </summary>
        /// <param name="assetEntry">The asset entry based on which the Credential entity is constructed.</param>
        public Credential(AssetEntry assetEntry) : base(assetEntry)
        {
        }

        /// <summary>
        /// Converts the current instance of Credential into an AssetEntry.
        /// </summary>
        /// <returns>An AssetEntry representation of Credential.</returns>
        public override AssetEntry ToAsset()
        {
            var assetEntry = base.ToAsset();

            // The summary line for a credential is its username.
            assetEntry.Description = Credential.Username;
            // No source link is written, so a credential entry always stores its own values.
            assetEntry.Credentials = new AssetCredentials
            {
                Username = Credential.Username, Password = Credential.Password, Domain = Credential.Domain,
                PasswordQuality = Credential.PasswordQuality
            };

            return assetEntry;
        }
    }
}
