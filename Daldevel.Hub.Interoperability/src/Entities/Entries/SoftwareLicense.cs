/*
 * Converts a software license entry to and from AssetEntry. The AssetEntry constructor picks
 * fifteen typed values out of the property list by key. ToAsset writes all fifteen back under the
 * same keys, with Version as the Description, so a key changed on one side loses that value on the
 * next round trip. The AssetEntrySummary constructor sets none of these properties.
 */
using System;
using System.Linq;
using System.Reflection;
using Daldevel.Hub.Interoperability.Attributes;
using Daldevel.Hub.Interoperability.Common;

namespace Daldevel.Hub.Interoperability.Entities.Entries
{
    [EntryDefinitionKey(EntryDefinitionKey = "!SoftwareLicense")]
    public class SoftwareLicense : HubEntry
    {
        #region Constructor

        public SoftwareLicense()
        {
            // New licenses take their EntryDefinitionKey from the class attribute; the other
            // constructors do not set it here.
            EntryDefinitionKey = GetType().GetCustomAttribute<EntryDefinitionKeyAttribute>().EntryDefinitionKey;
        }

        /// <summary>
        /// Nothing beyond the base constructor runs, so every license field stays at its default.
        /// </summary>
        public SoftwareLicense(AssetEntrySummary assetEntrySummary) : base(assetEntrySummary)
        {
        }

        public SoftwareLicense(AssetEntry assetEntry) : base(assetEntry)
        {
            // A property whose key is not listed below is skipped; absent ones keep their defaults.
            // Null or zero dates stay DateTime.MinValue when absent.
            assetEntry.Properties.All(p =>
            {
                // Each match overwrites its property, so a repeated key leaves the last value
                // read.
                switch (p.PropertyDefinitionKey)
                {
                    case "!Software":
                        Software = p.StringValues.First();
                        break;
                    case "!Version":
                        Version = p.StringValues.First();
                        break;
                    case "!Build":
                        Build = p.StringValues.First();
                        break;
                    case "!LicensedTo":
                        LicensedTo = p.StringValues.First();
                        break;
                    case "!LicenseCount":
                        // LicenseCount is a long taken from IntegerValues; it is written back as
                        // AssetPropertyType.Integer.
                        LicenseCount = p.IntegerValues.First();
                        break;
                    case "!Licenses":
                        Licenses = p.StringValues.First();
                        break;
                    case "!AssociatedEmail":
                        AssociatedEmail = p.StringValues.First();
                        break;
                    case "!PurchaseDate":
                        // Dates come from DateValues, and each keeps only the first entry of its
                        // list.
                        PurchaseDate = p.DateValues.First();
                        break;
                    case "!RenewalDate":
                        RenewalDate = p.DateValues.First();
                        break;
                    case "!Language":
                        Language = p.StringValues.First();
                        break;
                    case "!Manufacturer":
                        Manufacturer = p.StringValues.First();
                        break;
                    case "!Supplier":
                        Supplier = p.StringValues.First();
                        break;
                    case "!Subscription":
                        Subscription = p.BooleanValues.First();
                        break;
                    case "!AutoRenewal":
                        AutoRenewal = p.BooleanValues.First();
                        break;
                    case "!DownloadUrl":
                        DownloadUrl = p.StringValues.First();
                        break;
                    default:
                        break;
                }
                // Returning true keeps All from stopping early, so every property is examined; the
                // result of All is unused.
                return true;
            });
        }

        #endregion

        #region Properties

        public string Software { get; set; }
        public string Version { get; set; }
        public string Build { get; set; }
        public string LicensedTo { get; set; }
        public long LicenseCount { get; set; }
        public string Licenses { get; set; }
        public string AssociatedEmail { get; set; }
        public DateTime PurchaseDate { get; set; }
        public DateTime RenewalDate { get; set; }
        public string Language { get; set; }
        public string Manufacturer { get; set; }
        public string Supplier { get; set; }
        public bool Subscription { get; set; }
        public bool AutoRenewal { get; set; }
        public string DownloadUrl { get; set; }

        #endregion

        public override AssetEntry ToAsset()
        {
            var assetEntry = base.ToAsset();

            // Version, not Software, becomes the Description, replacing whatever base.ToAsset set.
            assetEntry.Description = Version;

            // No property is skipped here, unlike Membership: both dates are written even at
            // DateTime.MinValue, and null strings and false flags are listed too. A license read
            // with only "!Software" therefore goes out with fifteen properties.
            AssetProperty[] properties =
            {
                new AssetProperty("!Software", AssetPropertyType.String, Software),
                new AssetProperty("!Version", AssetPropertyType.String, Version),
                new AssetProperty("!Build", AssetPropertyType.String, Build),
                new AssetProperty("!LicensedTo", AssetPropertyType.String, LicensedTo),
                new AssetProperty("!LicenseCount", AssetPropertyType.Integer, LicenseCount),
                new AssetProperty("!Licenses", AssetPropertyType.String, Licenses),
                new AssetProperty("!AssociatedEmail", AssetPropertyType.String, AssociatedEmail),
                new AssetProperty("!PurchaseDate", AssetPropertyType.Date, PurchaseDate),
                new AssetProperty("!RenewalDate", AssetPropertyType.Date, RenewalDate),
                new AssetProperty("!Language", AssetPropertyType.String, Language),
                new AssetProperty("!Manufacturer", AssetPropertyType.String, Manufacturer),
                new AssetProperty("!Supplier", AssetPropertyType.String, Supplier),
                new AssetProperty("!Subscription", AssetPropertyType.Boolean, Subscription),
                new AssetProperty("!AutoRenewal", AssetPropertyType.Boolean, AutoRenewal),
                new AssetProperty("!DownloadUrl", AssetPropertyType.String, DownloadUrl),
            };

            // ToArray copies the local array into a new one before it is assigned.
            assetEntry.Properties = properties.ToArray();

            return assetEntry;
        }
    }
}
