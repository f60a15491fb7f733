/*
 * Converts between the property list of an embedded port-forward entry and five typed fields. The
 * reading constructor takes values by property key, and ToEmbeddedEntry writes all five back with
 * the same keys.
 */
using System;
using System.Linq;
using Daldevel.Hub.Interoperability.Common;

namespace Daldevel.Hub.Interoperability.Entities.Entries.Property
{
    public class PropPortForward
    {
        public PropPortForward()
        {
            this.EntryDefinitionKey = "!PortForward";
        }

        /// <summary>
        /// A null argument or a null EmbeddedEntry or Properties throws here. First() throws when a
        /// handled property has an empty value list.
        /// </summary>
        public PropPortForward(AssetEmbeddedOrReferencedEntry assetEmbeddedOrReferencedEntry) : this()
        {
            // All stops at the first predicate that returns false, so reading ends at the first
            // property whose key is not one of the five handled. Fields for properties after it
            // keep their defaults, 0 or null.
            assetEmbeddedOrReferencedEntry.EmbeddedEntry.Properties.All(p =>
            {
                switch (p.PropertyDefinitionKey)
                {
                    /* Mode */
                    case "!Mode":
                        this.Mode = p.IntegerValues.First();
                        break;

                    /*Source*/
                    case "!Src":
                        this.Source = p.StringValues.First();
                        break;

                    /*Source Port*/
                    case "!SrcPort":
                        this.SourcePort = p.IntegerValues.First();
                        break;

                    /*Destination*/
                    case "!Destination":
                        this.Destination = p.StringValues.First();
                        break;

                    /*Destination Port*/
                    case "!DestinationPort":
                        this.DestinationPort = p.IntegerValues.First();
                        break;

                    default:
                        return false;
                }
                return true;
            });
        }

        public string EntryDefinitionKey { get; set; }
        public long Mode { get; set; }
        public string Source { get; set; }
        public long SourcePort { get; set; }
        public string Destination { get; set; }
        public long DestinationPort { get; set; }

        /// <summary>
        /// Fields that were never read are written as 0 or null, so all five properties are always
        /// present in the result.
        /// </summary>
        public AssetEmbeddedEntry ToEmbeddedEntry()
        {
            var embeddedEntry = new AssetEmbeddedEntry
            {
                EntryDefinitionKey = this.EntryDefinitionKey
            };

            var properties = new[]
            {
                new AssetProperty("!Mode", AssetPropertyType.Integer, new[] { Mode }),
                new AssetProperty("!Src", AssetPropertyType.String, new[] { Source }),
                new AssetProperty("!SrcPort", AssetPropertyType.Integer, new[] { SourcePort }),
                new AssetProperty("!Destination", AssetPropertyType.String, new[] { Destination }),
                new AssetProperty("!DestinationPort", AssetPropertyType.Integer, new[] { DestinationPort }),
            };

            embeddedEntry.Properties = properties.ToArray();

            return embeddedEntry;
        }
    }
}
