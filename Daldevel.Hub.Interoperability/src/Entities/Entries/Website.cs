/*
 * Maps a web login entry between the asset model and typed fields. The AssetEntry constructor
 * copies the match detection type, URL and extension flag out of the property list. ToAsset writes
 * these back under the same keys, along with the URL as the description and the credentials. The
 * parameterless constructor sets the entry definition key from the class attribute.
 */
using Daldevel.Hub.Interoperability.Attributes;
using Daldevel.Hub.Interoperability.Common;
using System;
using System.Linq;
using System.Reflection;

namespace Daldevel.Hub.Interoperability.Entities.Entries
{
    /// <summary>
    /// Represents a WebLogin entry.
    /// </summary>
    [EntryDefinitionKey(EntryDefinitionKey = "!WebLogin")]
    public class Website : HubEntry
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Website"/> class.
        /// </summary>
        public Website()
        {
            EntryDefinitionKey = GetType().GetCustomAttribute<EntryDefinitionKeyAttribute>().EntryDefinitionKey;
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Website"/> class.
        /// </summary>
        public Website(AssetEntrySummary assetEntrySummary) : base(assetEntrySummary)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Website"/> class.
        /// </summary>
        public Website(AssetEntry assetEntry) : base(assetEntry)
        {
            // A property with an unlisted key is skipped, and the walk goes on.
            assetEntry.Properties.All(p =>
            {
                switch (p.PropertyDefinitionKey)
                {
                    case "!MatchDtcType":
                        // The stored number is cast to the enum without a range check, so a value
                        // with no named member still becomes a MatchDetectionType.
                        MatchDetectionType = (MatchDetectionType)p.IntegerValues.First();
                        break;
                    case "!Url":
                        Url = p.StringValues.First();
                        break;
                    case "!ExtEnabled":
                        ExtEnabled = p.BooleanValues.First();
                        break;
                    default:
                        break;
                }

                return true;
            });
        }

        public MatchDetectionType MatchDetectionType { get; set; }

        public string Url { get; set; }

        public bool ExtEnabled { get; set; }

        public override AssetEntry ToAsset()
        {
            var assetEntry = base.ToAsset();

            // The description is the URL as it stands, and is null when no URL was set.
            assetEntry.Description = Url;

            assetEntry.Credentials = new AssetCredentials
            {
                Username = Credential.Username,
                Password = Credential.Password,
                Domain = Credential.Domain,
                PasswordQuality = Credential.PasswordQuality,
            };

            // A non-empty source ID adds a reference to an external entry that carries only that
            // ID.
            if (Credential.SourceCredentialID != Guid.Empty)
            {
                assetEntry.Credentials.Source = AssetCredentialsSource.ExternalEntry;
                assetEntry.Credentials.SourceEntry = new AssetEntrySummary
                {
                    ID = Credential.SourceCredentialID,
                };
            }

            // The enum is written as its int value in a DropMenu property, the form the
            // constructor reads back through IntegerValues.
            assetEntry.Properties = new[]
            {
                new AssetProperty("!MatchDtcType", AssetPropertyType.DropMenu, (int)MatchDetectionType),
                new AssetProperty("!Url", AssetPropertyType.Url, Url),
                new AssetProperty("!ExtEnabled", AssetPropertyType.Boolean, ExtEnabled)
            };

            return assetEntry;
        }
    }
}
