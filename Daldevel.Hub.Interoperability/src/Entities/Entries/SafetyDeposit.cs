/*
 * Converts a safety-deposit entry to and from AssetEntry. The AssetEntry constructor copies five
 * string properties out by key, and ToAsset writes the same five back with the institution as
 * Description. The box number and passcode are sent as ConcealedString yet read from StringValues
 * like the other three, so both directions must keep the same keys.
 */
using System.Linq;
using System.Reflection;
using Daldevel.Hub.Interoperability.Attributes;
using Daldevel.Hub.Interoperability.Common;

namespace Daldevel.Hub.Interoperability.Entities.Entries
{
    [EntryDefinitionKey(EntryDefinitionKey = "!SafetyDeposit")]
    public class SafetyDeposit : HubEntry
    {
        #region Constructor

        public SafetyDeposit()
        {
            // EntryDefinitionKey is set in this class only on this path; it comes from the
            // attribute on the class.
            EntryDefinitionKey = GetType().GetCustomAttribute<EntryDefinitionKeyAttribute>().EntryDefinitionKey;
        }

        /// <summary>
        ///     Create a new Entry from an AssetEntrySummary received from Hub.
        /// </summary>
        /// <param name="assetEntrySummary"></param>
        public SafetyDeposit(AssetEntrySummary assetEntrySummary) : base(assetEntrySummary)
        {
        }

        /// <summary>
        ///     Create a new Entry from an AssetEntry received from Hub.
        /// </summary>
        /// <param name="assetEntry"></param>
        public SafetyDeposit(AssetEntry assetEntry) : base(assetEntry)
        {
            // A key not listed is skipped, and absent properties stay null. An empty value list
            // for a listed key makes First() throw.
            assetEntry.Properties.All(p =>
            {
                // Matching is exact and case-sensitive, as with any C# string switch, so
                // "!boxnumber" would fall to default and be skipped.
                switch (p.PropertyDefinitionKey)
                {
                    case "!Institution":
                        Institution = p.StringValues.First();
                        break;
                    case "!Address":
                        Address = p.StringValues.First();
                        break;
                    case "!Phone":
                        Phone = p.StringValues.First();
                        break;
                    case "!BoxNumber":
                        BoxNumber = p.StringValues.First();
                        break;
                    case "!Passcode":
                        Passcode = p.StringValues.First();
                        break;
                    default:
                        break;
                }
                // Returning true keeps All walking to the end of the list.
                return true;
            });
        }

        #endregion

        #region Properties

        public string Institution { get; set; }
        public string Address { get; set; }
        public string Phone { get; set; }
        public string BoxNumber { get; set; }
        public string Passcode { get; set; }

        #endregion

        public override AssetEntry ToAsset()
        {
            var assetEntry = base.ToAsset();
            // Institution replaces any Description set by base.ToAsset; a null Institution gives a
            // null Description.
            assetEntry.Description = Institution;

            // All five properties are written even when null, so fields absent on read are still
            // listed with a null value.
            AssetProperty[] properties =
            {
                new AssetProperty("!Institution", AssetPropertyType.String, Institution),
                new AssetProperty("!Address", AssetPropertyType.String, Address),
                new AssetProperty("!Phone", AssetPropertyType.String, Phone),
                new AssetProperty("!BoxNumber", AssetPropertyType.ConcealedString, BoxNumber),
                new AssetProperty("!Passcode", AssetPropertyType.ConcealedString, Passcode)
            };

            assetEntry.Properties = properties.ToArray();

            return assetEntry;
        }
    }
}
