using System;
using Daldevel.Hub.Interoperability.Common;
using Daldevel.Hub.Interoperability.Entities.Entries.Property;

namespace Daldevel.Hub.Interoperability.Entities.Entries
{
    /// <summary>
    /// Represents an abstract base class for entries within the HUB.
    /// </summary>
    public abstract class HubEntry
    {
        /// <summary>
        /// Gets or sets the property credential.
        /// </summary>
        public PropCredential Credential { get; set; } = new PropCredential();

        /// <summary>
        /// Default constructor for the HubEntry type.
        /// </summary>
        protected HubEntry() { }

        /// <summary>
        /// Constructor for HubEntry based on the provided asset entry.
        /// </summary>
        /// <param name="assetEntry">The asset entry based on which the HubEntry is constructed.</param>
        protected HubEntry(AssetEntry assetEntry)
        {
            // A null entry leaves every field at its default, with Credential still the empty
            // instance from its initializer.
            if (assetEntry == null)
                return;

            ID = assetEntry.ID;
            VaultID = assetEntry.ParentFolderID;
            EntryDefinitionKey = assetEntry.EntryDefinitionKey;
            Name = assetEntry.Name;
            Description = assetEntry.Description;
            // Assumes Credentials is present on every full entry; a null here throws before Tags
            // and rights are copied.
            Credential = new PropCredential { Domain = assetEntry.Credentials.Domain, Password = assetEntry.Credentials.Password, Username = assetEntry.Credentials.Username, PasswordQuality = assetEntry.Credentials.PasswordQuality };
            Tags = assetEntry.Tags;
            SecurityRight = assetEntry.SecurityRightKeys;

            // SourceCredentialID stays Guid.Empty when no source entry is linked, which the
            // subclasses' ToAsset checks for.
            if (assetEntry.Credentials.SourceEntry != null)
            {
                Credential.SourceCredentialID = assetEntry.Credentials.SourceEntry.ID;
            }
        }

        /// <summary>
        /// Constructor for HubEntry based on the provided asset entry summary.
        /// </summary>
        /// <param name="assetEntrySummary">The asset entry summary based on which the HubEntry is constructed.</param>
        protected HubEntry(AssetEntrySummary assetEntrySummary)
        {
            // Summaries carry no credentials or security rights, so those keep their defaults.
            if (assetEntrySummary == null)
                return;

            ID = assetEntrySummary.ID;
            VaultID = assetEntrySummary.ParentFolderID;
            EntryDefinitionKey = assetEntrySummary.EntryDefinitionKey;
            Name = assetEntrySummary.Name;
            Description = assetEntrySummary.Description;
            Tags = assetEntrySummary.Tags;
        }

        /// <summary>
        /// Gets or sets the vault ID.
        /// </summary>
        public Guid? VaultID { get; set; }

        /// <summary>
        /// Gets or sets the ID.
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the documentation.
        /// </summary>
        public string Documentation { get; set; }

        /// <summary>
        /// Gets or sets the entry definition key.
        /// </summary>
        public string EntryDefinitionKey { get; set; }

        /// <summary>
        /// Gets or sets the tags.
        /// </summary>
        public string[] Tags { get; set; }

        /// <summary>
        /// Gets or sets the security right keys.
        /// </summary>
        public string[] SecurityRight { get; set; }

        /// <summary>
        /// Converts the current instance of HubEntry into an AssetEntry.
        /// </summary>
        /// <returns>An AssetEntry representation of HubEntry.</returns>
        public virtual AssetEntry ToAsset()
        {
            // Only the shared identity fields are set here; subclasses add the description,
            // credentials and properties.
            return new AssetEntry
            {
                Name = Name, 
                EntryDefinitionKey = EntryDefinitionKey, 
                ParentFolderID = VaultID,
                ID = ID, 
                Tags = Tags,
                SecurityRightKeys = SecurityRight,
            };
        }
    }
}
