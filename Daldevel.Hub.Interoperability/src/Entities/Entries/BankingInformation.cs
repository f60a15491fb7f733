/*
 * Maps a bank-information entry to and from the generic AssetEntry. Stored keys are turned into
 * property names by stripping the leading '!' and are assigned by reflection. ToAsset writes ten
 * string properties under matching keys, with BankName as the description. The same key names
 * serve both directions, so renaming a property breaks reading unless its key changes with it.
 */
using Daldevel.Hub.Interoperability.Attributes;
using Daldevel.Hub.Interoperability.Common;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Daldevel.Hub.Interoperability.Entities.Entries
{
    [EntryDefinitionKey(EntryDefinitionKey = "!BankInformation")]
    public class BankingInformation : HubEntry
    {
        /// <summary>
        /// Reads "!BankInformation" from the class attribute instead of repeating the literal; only
        /// this constructor assigns the key here. The key differs from the class name, so the
        /// attribute, not the type name, decides it.
        /// </summary>
        public BankingInformation()
        {
            EntryDefinitionKey = GetType().GetCustomAttribute<EntryDefinitionKeyAttribute>().EntryDefinitionKey;
        }

        public BankingInformation(AssetEntrySummary assetEntrySummary) : base(assetEntrySummary)
        {
        }

        public BankingInformation(AssetEntry assetEntry) : base(assetEntry)
        {
            var typeInfo = typeof(BankingInformation);

            // Each stored property is copied to the public property named like its key without
            // '!'. Unknown keys are skipped. Every target here is a string, so the first string
            // value can be assigned directly. An empty value array makes First() throw.
            assetEntry.Properties.All(p =>
            {
                var prop = typeInfo.GetProperty(p.PropertyDefinitionKey.TrimStart('!'));

                if (prop != null)
                {
                    prop.SetValue(this, p?.StringValues.First());
                }

                return true;
            });
        }

        public string BankName { get; set; }
        public string BankBranch { get; set; }
        public string AccountType { get; set; }
        public string AccountOwner { get; set; }
        public string RoutingNumber { get; set; }
        public string PIN { get; set; }
        public string SWIFT { get; set; }
        public string Phone { get; set; }
        public string Address { get; set; }
        public string Contact { get; set; }

        public override AssetEntry ToAsset()
        {
            AssetEntry entry = base.ToAsset();

            // The description is the bank name alone and stays null when no bank name is set.
            entry.Description = BankName;

            // PIN is the only value written as PrivateString; all others are public. A null value
            // is still written, as a one-element array holding null.
            List<AssetProperty> properties = new List<AssetProperty>()
            {
                new AssetProperty("!BankName", AssetPropertyType.PublicString, new string[] { BankName }),
                new AssetProperty("!BankBranch", AssetPropertyType.PublicString, new string[] { BankBranch }),
                new AssetProperty("!AccountType", AssetPropertyType.PublicString, new string[] { AccountType }),
                new AssetProperty("!AccountOwner", AssetPropertyType.PublicString, new string[] { AccountOwner }),
                new AssetProperty("!RoutingNumber", AssetPropertyType.PublicString, new string[] { RoutingNumber }),
                new AssetProperty("!PIN", AssetPropertyType.PrivateString, new string[] { PIN }),
                new AssetProperty("!SWIFT", AssetPropertyType.PublicString, new string[] { SWIFT }),
                new AssetProperty("!Phone", AssetPropertyType.PublicString, new string[] { Phone }),
                new AssetProperty("!Address", AssetPropertyType.PublicString, new string[] { Address }),
                new AssetProperty("!Contact", AssetPropertyType.PublicString, new string[] { Contact })
            };

            entry.Properties = properties.ToArray();

            return entry;
        }
    }
}
