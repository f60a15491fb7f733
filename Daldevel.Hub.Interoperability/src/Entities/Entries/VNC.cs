using System;
using System.Linq;
using System.Reflection;
using Daldevel.Hub.Interoperability.Attributes;
using Daldevel.Hub.Interoperability.Common;

namespace Daldevel.Hub.Interoperability.Entities.Entries
{
    /// <summary>
    /// Represent a VNC entry.
    /// </summary>
    [EntryDefinitionKey(EntryDefinitionKey = "!VNCConnection")]
    public class VNC : HubEntry
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VNC"/> class.
        /// </summary>
        public VNC()
        {
            // The key comes from the class's own EntryDefinitionKey attribute, so a subclass
            // without that attribute throws NullReferenceException here.
            EntryDefinitionKey = GetType().GetCustomAttribute<EntryDefinitionKeyAttribute>().EntryDefinitionKey;
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="VNC"/> class.
        /// </summary>
        public VNC(AssetEntrySummary assetEntrySummary) : base(assetEntrySummary)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VNC"/> class.
        /// </summary>
        public VNC(AssetEntry assetEntry) : base(assetEntry)
        {
            // A property with an unlisted key is skipped, and the walk goes on.
            assetEntry.Properties.All(p =>
            {
                switch (p.PropertyDefinitionKey)
                {
                    case "!Host":
                        Host = p.StringValues.First();
                        break;
                    case "!Port":
                        // First throws InvalidOperationException when the value list is empty.
                        Port = p.IntegerValues.First();
                        break;
                    case "!UseVNCPwd":
                        UseVNCPwd = p.BooleanValues.First();
                        break;
                    default:
                        break;
                }
                
                return true;
            });
        }
        
        /// <summary>
        /// Gets or sets the host.
        /// </summary>
        public string Host { get; set; }
        
        /// <summary>
        /// Gets or sets the port.
        /// </summary>
        public long Port { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether or not use VNC password.
        /// </summary>
        public bool UseVNCPwd { get; set; }

        public override AssetEntry ToAsset()
        {
            // The base result is taken first, and then its Description, Credentials and Properties
            // are overwritten below.
            var assetEntry = base.ToAsset();

            assetEntry.Description = Host + (!Port.Equals(5900) && !Port.Equals(0) ? $":{Port}" : "");

            assetEntry.Credentials = new AssetCredentials
            {
                Username = Credential.Username,
                Domain = Credential.Domain,
                Password = Credential.Password,
                PasswordQuality = Credential.PasswordQuality,
            };

            // An empty Guid means there is no shared credential entry. In that case only the
            // inline username, domain and password are sent.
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
                new AssetProperty("!Host", AssetPropertyType.TextStr, Host),
                new AssetProperty("!Port", AssetPropertyType.Integer, Port),
                new AssetProperty("!UseVNCPwd", AssetPropertyType.Boolean, UseVNCPwd),
            };

            return assetEntry;
        }
    }
}
