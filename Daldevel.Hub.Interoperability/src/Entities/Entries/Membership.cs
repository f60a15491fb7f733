/*
 * Converts a membership entry to and from AssetEntry. It reads the membership string and an
 * optional expiration date from the property list, and ToAsset writes them back.
 */
using System;
using System.Linq;
using System.Reflection;
using Daldevel.Hub.Interoperability.Attributes;
using Daldevel.Hub.Interoperability.Common;

namespace Daldevel.Hub.Interoperability.Entities.Entries
{
    [EntryDefinitionKey(EntryDefinitionKey = "!Membership")]
    public class Membership : HubEntry
    {
        #region Constructor

        public Membership()
        {
            // The key comes from this class's EntryDefinitionKey attribute, as in the other entry
            // types.
            EntryDefinitionKey = GetType().GetCustomAttribute<EntryDefinitionKeyAttribute>().EntryDefinitionKey;
        }

        /// <summary>
        ///     Create a new Entry from an AssetEntrySummary received from Hub.
        /// </summary>
        /// <param name="assetEntrySummary"></param>
        public Membership(AssetEntrySummary assetEntrySummary) : base(assetEntrySummary)
        {
        }

        /// <summary>
        ///     Create a new Entry from an AssetEntry received from Hub.
        /// </summary>
        /// <param name="assetEntry"></param>
        public Membership(AssetEntry assetEntry) : base(assetEntry)
        {
            // An unlisted key is skipped. An absent ExpirationDate stays DateTime.MinValue.
            assetEntry.Properties.All(p =>
            {
                switch (p.PropertyDefinitionKey)
                {
                    case "!Membership":
                        PropMembership = p.StringValues.First();
                        break;
                    case "!ExpirationDate":
                        // A duplicated key lets the last date win, as each match overwrites the
                        // property.
                        ExpirationDate = p.DateValues.First();
                        break;
                    default:
                        break;
                }
                return true;
            });
        }

        #endregion

        #region Properties

        /// <summary>
        /// Holds the "!Membership" key's value and also becomes the Description in ToAsset.
        /// </summary>
        public string PropMembership { get; set; }
        public DateTime ExpirationDate { get; set; }

        #endregion

        public override AssetEntry ToAsset()
        {
            var assetEntry = base.ToAsset();

            assetEntry.Description = PropMembership;

            // A list is used because the date property is appended only when set.
            var properties = new[]
            {
                new AssetProperty("!Membership", AssetPropertyType.String, PropMembership),
            }.ToList();

            // DateTime.MinValue marks no date, so it is left out; an entry read without
            // "!ExpirationDate" therefore goes back out with only the "!Membership" property.
            if (ExpirationDate != DateTime.MinValue)
            {
                properties.Add(new AssetProperty("!ExpirationDate", AssetPropertyType.Date, ExpirationDate));
            }

            assetEntry.Properties = properties.ToArray();

            return assetEntry;
        }
    }
}
