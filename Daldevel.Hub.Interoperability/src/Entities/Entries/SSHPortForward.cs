using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Daldevel.Hub.Interoperability.Attributes;
using Daldevel.Hub.Interoperability.Common;
using Daldevel.Hub.Interoperability.Entities.Entries.Property;

namespace Daldevel.Hub.Interoperability.Entities.Entries
{
    /// <summary>
    /// Represent a SshPortForward entry.
    /// </summary>
    [EntryDefinitionKey(EntryDefinitionKey = "!SshPortForward")]
    public class SSHPortForward : HubEntry
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SSHPortForward"/> class.
        /// </summary>
        public SSHPortForward()
        {
            // The key comes from the class's own EntryDefinitionKey attribute, so a subclass
            // without that attribute throws NullReferenceException here.
            EntryDefinitionKey = GetType().GetCustomAttribute<EntryDefinitionKeyAttribute>().EntryDefinitionKey;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SSHPortForward"/> class.
        /// </summary>
        public SSHPortForward(AssetEntrySummary assetEntrySummary) : base(assetEntrySummary)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SSHPortForward"/> class.
        /// </summary>
        public SSHPortForward(AssetEntry assetEntry) : base(assetEntry)
        {
            // A property with an unlisted key is skipped, and the walk goes on.
            assetEntry.Properties.All(p =>
            {
                switch (p.PropertyDefinitionKey)
                {
                    case "!Host":
                        Host = p.StringValues.First();
                        break;
                    case "!HostPort":
                        // First throws InvalidOperationException when the value list is empty.
                        HostPort = p.IntegerValues.First();
                        break;
                    case "!AlwaysAskForPas":
                        AlwaysAskForPassword = p.BooleanValues.First();
                        break;
                    case "!PortForwards":
                        // This replaces the default empty list with one PropPortForward for each
                        // nested entry. An empty Entries collection gives an empty list.
                        PortForwards = p.Entries.Select(pf => new PropPortForward(pf)).ToList();
                        break;
                    default:
                        break;
                }

                return true;
            });
        }

        /// <summary>
        /// The server address where to port forward (The server where to ssh to).
        /// </summary>
        public string Host { get; set; }

        /// <summary>
        /// The remote port (The ssh server port, 22 by default).
        /// </summary>
        public long HostPort { get; set; }

        /// <summary>
        /// Prompt for password dialog when connecting to the server.
        /// </summary>
        public bool AlwaysAskForPassword { get; set; }

        /// <summary>
        /// The port forward configuration list.
        /// </summary>
        public List<PropPortForward> PortForwards { get; set; } = new List<PropPortForward>();
        
        /// <summary>
        /// Return the asset representation of this entry.
        /// </summary>
        public override AssetEntry ToAsset()
        {
            // The base result is taken first, and then its Credentials and Properties are
            // overwritten below.
            var assetEntry = base.ToAsset();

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
            
            // Each forward is sent as an embedded entry, not a referenced one. An empty
            // PortForwards list produces an empty array.
            var portForwards = PortForwards.Select(portForward => new AssetEmbeddedOrReferencedEntry
            {
                EmbeddedEntry = portForward.ToEmbeddedEntry()
            }).ToList();
            
            // This array replaces every property set by the base.
            assetEntry.Properties = new[]
            {
                new AssetProperty("!Host", AssetPropertyType.TextStr, Host),
                new AssetProperty("!HostPort", AssetPropertyType.Integer, HostPort),
                new AssetProperty("!AlwaysAskForPas", AssetPropertyType.Boolean, AlwaysAskForPassword),
                
                new AssetProperty("!PortForwards", portForwards.ToArray())
            };

            return assetEntry;
        }
    }
}
