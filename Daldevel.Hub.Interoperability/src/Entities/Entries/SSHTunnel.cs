using System;
using System.Linq;
using System.Reflection;
using Daldevel.Hub.Interoperability.Attributes;
using Daldevel.Hub.Interoperability.Common;
using Daldevel.Hub.Interoperability.Entities.Entries.Property;

namespace Daldevel.Hub.Interoperability.Entities.Entries
{
    /// <summary>
    /// Represents a SshTunnel entry. Based on the Asset model, a SshTunnel specifies only 1 port forward.
    /// </summary>
    [EntryDefinitionKey(EntryDefinitionKey = "!SshTunnel")]
    public class SSHTunnel : HubEntry
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SSHTunnel"/> class.
        /// </summary>
        public SSHTunnel()
        {
            // The key comes from the class's own EntryDefinitionKey attribute, so a subclass
            // without that attribute throws NullReferenceException here.
            EntryDefinitionKey = GetType().GetCustomAttribute<EntryDefinitionKeyAttribute>().EntryDefinitionKey;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SSHTunnel"/> class.
        /// </summary>
        public SSHTunnel(AssetEntrySummary assetEntrySummary) : base(assetEntrySummary)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SSHTunnel"/> class.
        /// </summary>
        public SSHTunnel(AssetEntry assetEntry) : base(assetEntry)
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
                        HostPort = p.IntegerValues.First();
                        break;
                    case "!AlwaysAskForPas":
                        AlwaysAskForPassword = p.BooleanValues.First();
                        break;
                    case "!PortForward":
                        // Only the first nested entry is used, and any others are ignored. An
                        // empty Entries collection throws InvalidOperationException.
                        PortForward = new PropPortForward(p.Entries.First());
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
        /// The port forward configuration.
        /// </summary>
        public PropPortForward PortForward { get; set; } = new PropPortForward();
        
        public override AssetEntry ToAsset()
        {
            var assetEntry = base.ToAsset();

            // The port is appended only when it is neither 22 nor 0. For example, "srv" with port
            // 2200 gives "srv:2200".
            assetEntry.Description = Host + (!HostPort.Equals(22) && !HostPort.Equals(0) ? $":{HostPort}" : "");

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

            // The single forward is always written as one embedded entry. The default instance
            // from the property initializer is written when nothing was assigned.
            var portForward = new AssetEmbeddedOrReferencedEntry
            {
                EmbeddedEntry = PortForward.ToEmbeddedEntry()
            };
            
            // This array replaces every property set by the base.
            assetEntry.Properties = new[]
            {
                new AssetProperty("!Host", AssetPropertyType.TextStr, Host),
                new AssetProperty("!HostPort", AssetPropertyType.Integer, HostPort),
                new AssetProperty("!AlwaysAskForPas", AssetPropertyType.Boolean, AlwaysAskForPassword),
                
                new AssetProperty("!PortForward", portForward)
            };

            return assetEntry;
        }
    }
}
