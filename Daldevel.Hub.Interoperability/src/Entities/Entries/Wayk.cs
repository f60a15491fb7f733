using System;
using System.Linq;
using System.Reflection;
using Daldevel.Hub.Interoperability.Attributes;
using Daldevel.Hub.Interoperability.Common;

namespace Daldevel.Hub.Interoperability.Entities.Entries
{
    /// <summary>
    /// Represents a Wayk connection entry.
    /// </summary>
    [EntryDefinitionKey(EntryDefinitionKey = "!WaykConnection")]
    public class Wayk : HubEntry
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Wayk"/> class.
        /// </summary>
        public Wayk()
        {
            // The key comes from the class's own EntryDefinitionKey attribute, so a subclass
            // without that attribute throws NullReferenceException here.
            EntryDefinitionKey = GetType().GetCustomAttribute<EntryDefinitionKeyAttribute>().EntryDefinitionKey;
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Wayk"/> class.
        /// </summary>
        public Wayk(AssetEntrySummary assetEntrySummary) : base(assetEntrySummary)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Wayk"/> class.
        /// </summary>
        public Wayk(AssetEntry assetEntry) : base(assetEntry)
        {
            // A property with an unlisted key is skipped, and the walk goes on.
            assetEntry.Properties.All(p =>
            {
                switch (p.PropertyDefinitionKey)
                {
                    case "!Target":
                        Target = p.StringValues.First();
                        break;
                    case "!PrefAuthType":
                        // First throws InvalidOperationException when the value list is empty.
                        PrefAuthType = p.IntegerValues.First();
                        break;
                    default:
                        break;
                }
                
                return true;
            });
        }
        
        public string Target { get; set; }
        
        public long PrefAuthType { get; set; }

        public override AssetEntry ToAsset()
        {
            var assetEntry = base.ToAsset();
            
            // The target is used as the description as it stands, so a null Target gives a null
            // Description.
            assetEntry.Description = Target;

            assetEntry.Credentials = new AssetCredentials
            {
                Username = Credential.Username,
                Password = Credential.Password,
                Domain = Credential.Domain,
                PasswordQuality = Credential.PasswordQuality,
            };

            // An empty Guid means there is no shared credential entry, so only the inline values
            // are sent.
            if (Credential.SourceCredentialID != Guid.Empty)
            {
                assetEntry.Credentials.Source = AssetCredentialsSource.ExternalEntry;
                assetEntry.Credentials.SourceEntry = new AssetEntrySummary
                {
                    ID = Credential.SourceCredentialID,
                };
            }

            // This array replaces every property set by the base.
            assetEntry.Properties = new[]
            {
                new AssetProperty("!Target", AssetPropertyType.TextStr, Target),
                new AssetProperty("!PrefAuthType", AssetPropertyType.TextInt, PrefAuthType),
            };

            return assetEntry;
        }
    }
}
