/*
 * Converts a driver's licence entry to and from the generic AssetEntry. A switch on the exact
 * stored key, including its '!', picks out the licence number and the expiration date. ToAsset
 * writes the number as a private value and sets a masked description. It writes the date only when
 * one has been set.
 */
using Daldevel.Hub.Interoperability.Attributes;
using Daldevel.Hub.Interoperability.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Daldevel.Hub.Interoperability.Entities.Entries
{
    [EntryDefinitionKey(EntryDefinitionKey = "!DriverLicense")]
    public class DriverLicense : HubEntry
    {
        public DriverLicense()
        {
            EntryDefinitionKey = GetType().GetCustomAttribute<EntryDefinitionKeyAttribute>().EntryDefinitionKey;
        }

        public DriverLicense(AssetEntrySummary assetEntrySummary) : base(assetEntrySummary)
        {
        }

        public DriverLicense(AssetEntry assetEntry) : base(assetEntry)
        {
            // Keys other than the two cases are ignored. Each case takes the first value from the
            // array for its type, so an empty array throws.
            assetEntry.Properties.All(p =>
            {
                switch (p.PropertyDefinitionKey)
                {
                    case "!LicenseNumber":
                        LicenseNumber = p.StringValues.First();
                        break;
                    case "!ExpirationDate":
                        ExpirationDate = p.DateValues.First();
                        break;
                    default: break;
                }
                return true;
            });
        }

        public string LicenseNumber { get; set; }
        public DateTime ExpirationDate { get; set; }

        public override AssetEntry ToAsset()
        {
            AssetEntry entry = base.ToAsset();
            // Keeps all but the last 8 characters and masks the rest, so "AB12345678" becomes
            // "AB********". Numbers of 8 characters or fewer, and no number, become fully masked.
            entry.Description = LicenseNumber?.Length > 8 ? LicenseNumber.Remove(LicenseNumber.Length - 8, 8) + "********" : "********";

            List<AssetProperty> properties = new List<AssetProperty>()
            {
                new AssetProperty("!LicenseNumber", AssetPropertyType.PrivateString, new string[] { LicenseNumber })
            };

            // An unset DateTime stays at DateTime.MinValue. Skipping the date in that case means
            // no expiration property is stored, and reading such an entry back leaves
            // ExpirationDate at MinValue again.
            if (ExpirationDate != DateTime.MinValue) properties.Add(new AssetProperty("!ExpirationDate", AssetPropertyType.Date, new DateTime[] { ExpirationDate }));

            entry.Properties = properties.ToArray();

            return entry;
        }
    }
}
