/*
 * Converts a note entry to and from the generic AssetEntry. The note text and a flag for whether
 * it starts hidden are read by exact key. ToAsset always writes both, the text as a private string
 * and the flag as a Boolean.
 */
using Daldevel.Hub.Interoperability.Attributes;
using Daldevel.Hub.Interoperability.Common;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Daldevel.Hub.Interoperability.Entities.Entries
{
    [EntryDefinitionKey(EntryDefinitionKey = "!Note")]
    public class Note : HubEntry
    {
        public Note()
        {
            EntryDefinitionKey = GetType().GetCustomAttribute<EntryDefinitionKeyAttribute>().EntryDefinitionKey;
        }

        public Note(AssetEntrySummary assetEntrySummary) : base(assetEntrySummary)
        {
        }

        public Note(AssetEntry assetEntry) : base(assetEntry)
        {
            assetEntry.Properties.All(p =>
            {
                switch (p.PropertyDefinitionKey)
                {
                    case "!Note":
                        PropNote = p.StringValues.First();
                        break;
                    case "!StartHidden":
                        StartHidden = p.BooleanValues.First();
                        break;
                    default: break;
                }
                return true;
            });
        }

        /// <summary>
        /// C# forbids a member named like its enclosing class, so the "!Note" value lives in
        /// PropNote. The switch in the constructor bridges the differing names.
        /// </summary>
        public string PropNote { get; set; }
        public bool StartHidden { get; set; }

        public override AssetEntry ToAsset()
        {
            // The description is not set here and stays whatever the base conversion produced.
            AssetEntry entry = base.ToAsset();

            List<AssetProperty> properties = new List<AssetProperty>()
            {
                new AssetProperty("!Note", AssetPropertyType.PrivateString, new string[] { PropNote }),
                new AssetProperty("!StartHidden", AssetPropertyType.Boolean, new bool[] { StartHidden })
            };

            entry.Properties = properties.ToArray();

            return entry;
        }
    }
}
