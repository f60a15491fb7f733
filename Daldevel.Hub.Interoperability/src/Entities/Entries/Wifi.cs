using Daldevel.Hub.Interoperability.Attributes;
using Daldevel.Hub.Interoperability.Common;
using System.Linq;
using System.Reflection;

namespace Daldevel.Hub.Interoperability.Entities.Entries
{
    /// <summary>
    /// Represents a Wifi entry within the HUB.
    /// </summary>
    [EntryDefinitionKey(EntryDefinitionKey = "!Wifi")]
    public class Wifi : HubEntry
    {
        /// <summary>
        /// Default constructor for the Wifi type.
        /// </summary>
        public Wifi()
        {
            // The key comes from this class's own EntryDefinitionKey attribute, so a subclass
            // without that attribute gets a null and throws here.
            EntryDefinitionKey = GetType().GetCustomAttribute<EntryDefinitionKeyAttribute>().EntryDefinitionKey;
        }

        /// <summary>
        /// Constructor for Wifi based on the provided asset entry summary.
        /// </summary>
        /// <param name="assetEntrySummary">The asset entry summary based on which the Wifi entry is constructed.</param>
        public Wifi(AssetEntrySummary assetEntrySummary) : base(assetEntrySummary)
        {
        }

        /// <summary>
        /// Constructor for Wifi based on the provided asset entry.
        /// </summary>
        /// <param name="assetEntry">The asset entry based on which the Wifi entry is constructed.</param>
        public Wifi(AssetEntry assetEntry) : base(assetEntry)
        {
            // All is used only to walk the properties; a key not listed below is skipped.
            assetEntry.Properties.All(p =>
                {
                    // Each case takes the first value only, and First throws if the matching value
                    // list is empty.
                    switch (p.PropertyDefinitionKey)
                    {
                        case "!StationName":
                            StationName = p.StringValues.First();
                            break;
                        case "!WSecurity":
                            // The stored integer is kept as a long here and written back as an
                            // Enumeration.
                            WirelessSecurity = p.IntegerValues.First();
                            break;
                        case "!StationPwd":
                            StationPassword = p.StringValues.First();
                            break;
                        case "!WPwd":
                            WirelessNetworkPassword = p.StringValues.First();
                            break;
                        case "!IPAddress":
                            IPAddress = p.StringValues.First();
                            break;
                        case "!APwd":
                            AttachStoragePassword = p.StringValues.First();
                            break;
                        case "!AirportID":
                            AirportID = p.StringValues.First();
                            break;
                        case "!SupportPhone":
                            SupportPhone = p.StringValues.First();
                            break;
                        case "!Network": 
                            NetworkName = p.StringValues.First();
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
        /// Gets or sets the station name.
        /// </summary>
        public string StationName { get; set; }

        /// <summary>
        /// Gets or sets the wireless security.
        /// </summary>
        public long WirelessSecurity { get; set; }

        /// <summary>
        /// Gets or sets the station password.
        /// </summary>
        public string StationPassword { get; set; }

        /// <summary>
        /// Gets or sets the wireless network password.
        /// </summary>
        public string WirelessNetworkPassword { get; set; }

        /// <summary>
        /// Gets or sets the IP address.
        /// </summary>
        public string IPAddress { get; set; }

        /// <summary>
        /// Gets or sets the attach storage password.
        /// </summary>
        public string AttachStoragePassword { get; set; }

        /// <summary>
        /// Gets or sets the airport ID.
        /// </summary>
        public string AirportID { get; set; }

        /// <summary>
        /// Gets or sets the support phone number.
        /// </summary>
        public string SupportPhone { get; set; }

        /// <summary>
        /// Gets or sets the network name.
        /// </summary>
        public string NetworkName { get; set; }

        /// <summary>
        /// Converts the current instance of Wifi into an AssetEntry.
        /// </summary>
        /// <returns>An AssetEntry representation of Wifi.</returns>
        public override AssetEntry ToAsset()
        {
            var assetEntry = base.ToAsset();

            // The summary line is the network name, so an entry with no network name gets a null
            // description.
            assetEntry.Description = NetworkName;

            // Every field is written on save, including unset ones, each with the value type the
            // store expects; the three passwords go out as StringProtected.
            var properties = new[]
            {
                new AssetProperty("!StationName", AssetPropertyType.String, StationName),
                new AssetProperty("!WSecurity", AssetPropertyType.Enumeration, WirelessSecurity),
                new AssetProperty("!StationPwd", AssetPropertyType.StringProtected, StationPassword),
                new AssetProperty("!WPwd", AssetPropertyType.StringProtected, WirelessNetworkPassword),
                new AssetProperty("!IPAddress", AssetPropertyType.String, IPAddress),
                new AssetProperty("!APwd", AssetPropertyType.StringProtected, AttachStoragePassword),
                new AssetProperty("!AirportID", AssetPropertyType.String, AirportID),
                new AssetProperty("!SupportPhone", AssetPropertyType.String, SupportPhone),
                new AssetProperty("!Network", AssetPropertyType.String, NetworkName),
            };

            // ToArray copies the already built array, so the entry never shares the local one.
            assetEntry.Properties = properties.ToArray();

            return assetEntry;
        }
    }
}
