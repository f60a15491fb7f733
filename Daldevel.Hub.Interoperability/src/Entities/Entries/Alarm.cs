/*
 * Converts an alarm entry between its typed form and the generic AssetEntry, which holds a list of
 * keyed properties. Reading sets each public property whose name equals a stored key without its
 * leading '!'. Writing emits those same keys, so an entry written by ToAsset reads back into the
 * same three values.
 */
using Daldevel.Hub.Interoperability.Attributes;
using Daldevel.Hub.Interoperability.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Daldevel.Hub.Interoperability.Entities.Entries
{
    [EntryDefinitionKey(EntryDefinitionKey = "!Alarm")]
    public class Alarm : HubEntry
    {
        public Alarm()
        {
            EntryDefinitionKey = GetType().GetCustomAttribute<EntryDefinitionKeyAttribute>().EntryDefinitionKey;
        }

        public Alarm(AssetEntrySummary assetEntrySummary) : base(assetEntrySummary)
        {
        }

        public Alarm(AssetEntry assetEntry) : base(assetEntry)
        {
            var typeInfo = typeof(Alarm);

            // Reflection finds the property by the key minus '!', matched case-sensitively, so
            // "!EmpName" sets EmpName. Keys with no matching public property are ignored. First()
            // throws if a property has no string values. The lambda always returns true, so All
            // visits every property.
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

        public string AlarmCode { get; set; }
        public string EmpName { get; set; }
        public string EmpCode { get; set; }

        public override AssetEntry ToAsset()
        {
            AssetEntry entry = base.ToAsset();

            // With EmpName "Ops" and EmpCode "E7" the description is "Ops (E7)". A null or empty
            // code drops the brackets and gives just "Ops".
            entry.Description = EmpName + (!String.IsNullOrEmpty(EmpCode) ? " (" + EmpCode + ")" : "");

            List<AssetProperty> properties = new List<AssetProperty>()
            {
                new AssetProperty("!AlarmCode", AssetPropertyType.PrivateString, new string[] { AlarmCode }),
                new AssetProperty("!EmpName", AssetPropertyType.PublicString, new string[] { EmpName }),
                new AssetProperty("!EmpCode", AssetPropertyType.PublicString, new string[] { EmpCode })
            };

            entry.Properties = properties.ToArray();

            return entry;
        }
    }
}
