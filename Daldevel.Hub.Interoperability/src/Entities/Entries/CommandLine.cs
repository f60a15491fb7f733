using Daldevel.Hub.Interoperability.Attributes;
using Daldevel.Hub.Interoperability.Common;
using System.Linq;
using System.Reflection;

namespace Daldevel.Hub.Interoperability.Entities.Entries
{
    /// <summary>
    /// Represents a command-line entity within the HUB.
    /// </summary>
    [EntryDefinitionKey(EntryDefinitionKey = "!CommandLine")]
    public class CommandLine : HubEntry
    {
        /// <summary>
        /// Default constructor for the CommandLine type.
        /// </summary>
        public CommandLine()
        {
            // Takes the key from the CommandLine attribute; a subclass without it throws.
            EntryDefinitionKey = GetType().GetCustomAttribute<EntryDefinitionKeyAttribute>().EntryDefinitionKey;
        }

        /// <summary>
        /// Constructor for CommandLine based on the provided asset entry summary.
        /// </summary>
        /// <param name="assetEntrySummary">The asset entry summary based on which the CommandLine entity is constructed.</param>
        public CommandLine(AssetEntrySummary assetEntrySummary) : base(assetEntrySummary)
        {
        }

        /// <summary>
        /// Constructor for CommandLine based on the provided asset entry.
        /// </summary>
        /// <param name="assetEntry">The asset entry based on which the CommandLine entity is constructed.</param>
        public CommandLine(AssetEntry assetEntry) : base(assetEntry)
        {
            // A key not handled below is skipped, and the walk goes on to the next property.
            assetEntry.Properties.All(p =>
                {
                    switch (p.PropertyDefinitionKey)
                    {
                        case "!Host":
                            Host = p.StringValues.First();
                            break;
                        case "!Run":
                            Run = p.StringValues.First();
                            break;
                        case "!UseDefaultWD":
                            // BooleanValues.First throws if the record holds no boolean value for
                            // this key.
                            UseDefaultWorkingDirectory = p.BooleanValues.First();
                            break;
                        case "!WorkingDirec":
                            WorkingDirectory = p.StringValues.First();
                            break;
                        case "!ProcessName":
                            ProcessName = p.StringValues.First();
                            break;
                        case "!EmbeddedWait":
                            // The wait time is read as an integer and written back as an
                            // Enumeration.
                            EmbeddedWaitTime = p.IntegerValues.First();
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
        /// Gets or sets the command to run.
        /// </summary>
        public string Run { get; set; }

        /// <summary>
        /// Gets or sets whether to use the default working directory.
        /// </summary>
        public bool UseDefaultWorkingDirectory { get; set; }

        /// <summary>
        /// Gets or sets the working directory.
        /// </summary>
        public string WorkingDirectory { get; set; }

        /// <summary>
        /// Gets or sets the process name.
        /// </summary>
        public string ProcessName { get; set; }

        /// <summary>
        /// Gets or sets the embedded wait time.
        /// </summary>
        public long EmbeddedWaitTime { get; set; }

        /// <summary>
        /// Converts the current instance of CommandLine into an AssetEntry.
        /// </summary>
        /// <returns>An AssetEntry representation of CommandLine.</returns>
        public override AssetEntry ToAsset()
        {
            var assetEntry = base.ToAsset();

            // The summary line is the host.
            assetEntry.Description = Host;
            assetEntry.Credentials = new AssetCredentials
            {
                Username = Credential.Username, Password = Credential.Password, Domain = Credential.Domain,
                PasswordQuality = Credential.PasswordQuality
            };

            // Links the credential source only when a source ID was set; Guid.Empty means the
            // entry's own credentials are used.
            if (Credential.SourceCredentialID != System.Guid.Empty)
            {
                assetEntry.Credentials.Source = AssetCredentialsSource.Vault;
                assetEntry.Credentials.SourceEntry = new AssetEntrySummary { ID = Credential.SourceCredentialID };
            }

            // All six fields are written on save, each with its value type.
            var properties = new[]
            {
                new AssetProperty("!Host", AssetPropertyType.String, Host),
                new AssetProperty("!Run", AssetPropertyType.String, Run),
                new AssetProperty("!UseDefaultWD", AssetPropertyType.Bool, UseDefaultWorkingDirectory),
                new AssetProperty("!WorkingDirec", AssetPropertyType.String, WorkingDirectory),
                new AssetProperty("!ProcessName", AssetPropertyType.String, ProcessName),
                new AssetProperty("!EmbeddedWait", AssetPropertyType.Enumeration, EmbeddedWaitTime),
            };

            assetEntry.Properties = properties.ToArray();

            return assetEntry;
        }
    }
}
