/*
 * Converts a social insurance number entry to and from the generic AssetEntry, using the single
 * key "!SIN". The value is written as a private string, and no description is set.
 */
using Daldevel.Hub.Interoperability.Attributes;
using Daldevel.Hub.Interoperability.Common;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Daldevel.Hub.Interoperability.Entities.Entries
{
    [EntryDefinitionKey(EntryDefinitionKey = "!SIN")]
    public class SIN : HubEntry
    {
        public SIN()
        {
            EntryDefinitionKey = GetType().GetCustomAttribute<EntryDefinitionKeyAttribute>().EntryDefinitionKey;
        }

        public SIN(AssetEntrySummary assetEntrySummary) : base(assetEntrySummary)
        {
        }

        public SIN(AssetEntry assetEntry) : base(assetEntry)
        {
            assetEntry.Properties.All(p =>
            {
                switch (p.PropertyDefinitionKey)
                {
                    case "!SIN":
                        PropSIN = p.StringValues.First();
                        break;
                    default: break;
                }
                return true;
            });
        }

        /// <summary>
        /// Because the class is itself named SIN, the value lives in PropSIN, and the constructor's
        /// switch maps the "!SIN" key to it.
        /// </summary>
        public string PropSIN { get; set; }

        public override AssetEntry ToAsset()
        {
            AssetEntry entry = base.ToAsset();

            // A null PropSIN is still written, as a one-element array holding null.
            List<AssetProperty> properties = new List<AssetProperty>() { new AssetProperty("!SIN", AssetPropertyType.PrivateString, new string[] { PropSIN }) };

            entry.Properties = properties.ToArray();

            return entry;
        }
    }
}
