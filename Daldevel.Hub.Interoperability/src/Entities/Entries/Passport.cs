/*
 * Converts a passport entry to and from the generic AssetEntry. The constructor reads names,
 * gender, number, expiration date and country by exact key, each from the value array of its type.
 * ToAsset writes them back under the same keys, masks the number in the description and adds the
 * expiration date last, and only when one is set.
 */
using Daldevel.Hub.Interoperability.Attributes;
using Daldevel.Hub.Interoperability.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Daldevel.Hub.Interoperability.Entities.Entries
{
    [EntryDefinitionKey(EntryDefinitionKey = "!Passport")]
    public class Passport : HubEntry
    {
        public Passport()
        {
            EntryDefinitionKey = GetType().GetCustomAttribute<EntryDefinitionKeyAttribute>().EntryDefinitionKey;
        }

        public Passport(AssetEntrySummary assetEntrySummary) : base(assetEntrySummary)
        {
        }

        public Passport(AssetEntry assetEntry) : base(assetEntry)
        {
            // Gender comes from IntegerValues, while the other fields use StringValues or
            // DateValues. A stored property of the wrong type for its key has an empty array
            // there, which makes First() throw. Unmatched keys are ignored.
            assetEntry.Properties.All(p =>
            {
                switch (p.PropertyDefinitionKey)
                {
                    case "!FirstName":
                        FirstName = p.StringValues.First();
                        break;
                    case "!MiddleName":
                        MiddleName = p.StringValues.First();
                        break;
                    case "!LastName":
                        LastName = p.StringValues.First();
                        break;
                    case "!Gender":
                        Gender = p.IntegerValues.First();
                        break;
                    case "!PassportNumber":
                        PassportNumber = p.StringValues.First();
                        break;
                    case "!ExpirationDate":
                        ExpirationDate = p.DateValues.First();
                        break;
                    case "!Country":
                        Country = p.StringValues.First();
                        break;
                    default: break;
                }
                return true;
            });
        }

        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        /// <summary>
        /// Gender is kept as a raw long and written as an EnumList value. No mapping of the numbers
        /// happens here.
        /// </summary>
        public long Gender { get; set; }
        public string PassportNumber { get; set; }
        public DateTime ExpirationDate { get; set; }
        public string Country { get; set; }

        public override AssetEntry ToAsset()
        {
            // For a number "X1234567" the description below becomes "****4567". A number of four
            // characters or fewer, or none, shows only "****".
            AssetEntry entry = base.ToAsset();

            // The property itself is written as private, so the summary shows only the last 4
            // characters of the passport number, as the credit card does.
            entry.Description = PassportNumber?.Length > 4 ? "****" + PassportNumber.Substring(PassportNumber.Length - 4) : "****";

            List<AssetProperty> properties = new List<AssetProperty>()
            {
                new AssetProperty("!FirstName", AssetPropertyType.PublicString, new string[] { FirstName }),
                new AssetProperty("!MiddleName", AssetPropertyType.PublicString, new string[] { MiddleName }),
                new AssetProperty("!LastName", AssetPropertyType.PublicString, new string[] { LastName }),
                new AssetProperty("!Gender", AssetPropertyType.EnumList, new long[] { Gender }),
                new AssetProperty("!PassportNumber", AssetPropertyType.PrivateString, new string[] { PassportNumber }),
                new AssetProperty("!Country", AssetPropertyType.PublicString, new string[] { Country })
            };

            // A date still at DateTime.MinValue counts as unset and is left out, so reading the
            // entry back keeps MinValue.
            if (ExpirationDate != DateTime.MinValue) properties.Add(new AssetProperty("!ExpirationDate", AssetPropertyType.Date, new DateTime[] { ExpirationDate }));

            entry.Properties = properties.ToArray();

            return entry;
        }
    }
}
