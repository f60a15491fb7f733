/*
 * Converts a credit card entry between its typed members and the generic asset form, where each
 * value sits under a "!" property key. The AssetEntry constructor walks the stored properties and
 * copies each known key into the matching member. ToAsset goes the other way, building a fresh
 * property array and a masked description. Both directions use the same key strings, so a key
 * renamed in one place must be renamed in the other for values to survive a round trip. The
 * parameterless constructor is for new cards and takes its definition key from the class
 * attribute.
 */
using Daldevel.Hub.Interoperability.Attributes;
using Daldevel.Hub.Interoperability.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Daldevel.Hub.Interoperability.Entities.Entries
{
    /// <summary>
    /// Binds this class to the "!CreditCard" entry definition.
    /// </summary>
    [EntryDefinitionKey(EntryDefinitionKey = "!CreditCard")]
    public class CreditCard : HubEntry
    {
        /// <summary>
        /// If the EntryDefinitionKey attribute were removed, GetCustomAttribute would return null
        /// and this line would throw, so the attribute must stay on the class.
        /// </summary>
        public CreditCard()
        {
            EntryDefinitionKey = GetType().GetCustomAttribute<EntryDefinitionKeyAttribute>().EntryDefinitionKey;
        }

        /// <summary>
        /// Only the base fields come from the summary; every card member keeps its default, which
        /// is null for strings and DateTime.MinValue for dates.
        /// </summary>
        public CreditCard(AssetEntrySummary assetEntrySummary) : base(assetEntrySummary)
        {
        }

        public CreditCard(AssetEntry assetEntry) : base(assetEntry)
        {
            // All serves only as a loop here: the lambda returns true every time, so each property
            // is visited and the Boolean result is discarded. Unknown keys fall to the default
            // case and are ignored, and a repeated key overwrites the earlier value.
            assetEntry.Properties.All(p =>
            {
                switch (p.PropertyDefinitionKey)
                {
                    case "!CardType":
                        // First takes just the first value and throws if the array is empty, so
                        // each stored property must carry at least one value.
                        CardType = p.StringValues.First();
                        break;
                    case "!CardOwner":
                        CardOwner = p.StringValues.First();
                        break;
                    case "!CardNumber":
                        CardNumber = p.StringValues.First();
                        break;
                    case "!ValidationCode":
                        ValidationCode = p.StringValues.First();
                        break;
                    case "!ValidFrom":
                        // Dates come from DateValues rather than StringValues, matching the Date
                        // type that ToAsset writes for them.
                        ValidFrom = p.DateValues.First();
                        break;
                    case "!ValidUntil":
                        ValidUntil = p.DateValues.First();
                        break;
                    case "!Password":
                        Password = p.StringValues.First();
                        break;
                    case "!PIN":
                        PIN = p.StringValues.First();
                        break;
                    case "!SecureCode":
                        SecureCode = p.StringValues.First();
                        break;
                    case "!VerifiedBy":
                        VerifiedBy = p.StringValues.First();
                        break;
                    case "!CustomerPhone":
                        CustomerPhone = p.StringValues.First();
                        break;
                    case "!IssuingBank":
                        IssuingBank = p.StringValues.First();
                        break;
                    // The key "!IntlPhone" maps to InternationalPhone. This key does not follow
                    // the property name, so it needs its own case.
                    case "!IntlPhone":
                        InternationalPhone = p.StringValues.First();
                        break;
                    default: break;
                }
                // Returning false here would make All stop after this property and skip the rest.
                return true;
            });
        }

        public string CardOwner { get; set; }
        public string CardType { get; set; }
        public string CardNumber { get; set; }
        public string ValidationCode { get; set; }
        public DateTime ValidFrom { get; set; }
        public DateTime ValidUntil { get; set; }
        public string Password { get; set; }
        public string PIN { get; set; }
        public string SecureCode { get; set; }
        public string VerifiedBy { get; set; }
        public string CustomerPhone { get; set; }
        public string IssuingBank { get; set; }
        public string InternationalPhone { get; set; }

        public override AssetEntry ToAsset()
        {
            // The base builds the shared entry fields first; this method then sets Description and
            // replaces Properties wholesale.
            AssetEntry entry = base.ToAsset();

            // Keeps the last 4 characters and masks the rest, so "1234567890" becomes "****7890".
            // Numbers of 4 characters or fewer, and no number, become "****".
            entry.Description = CardNumber?.Length > 4 ? "****" + CardNumber.Substring(CardNumber.Length - 4) : "****";

            // The card number, codes, password, PIN and the VerifiedBy value are private. The
            // owner, type, phones and bank are public.
            List<AssetProperty> properties = new List<AssetProperty>()
            {
                new AssetProperty("!CardOwner", AssetPropertyType.PublicString, new string[] { CardOwner }),
                new AssetProperty("!CardType", AssetPropertyType.PublicString, new string[] { CardType }),
                new AssetProperty("!CardNumber", AssetPropertyType.PrivateString, new string[] { CardNumber }),
                new AssetProperty("!ValidationCode", AssetPropertyType.PrivateString, new string[] { ValidationCode }),
                new AssetProperty("!Password", AssetPropertyType.PrivateString, new string[] { Password }),
                new AssetProperty("!PIN", AssetPropertyType.PrivateString, new string[] { PIN }),
                new AssetProperty("!SecureCode", AssetPropertyType.PrivateString, new string[] { SecureCode }),
                new AssetProperty("!VerifiedBy", AssetPropertyType.PrivateString, new string[] { VerifiedBy }),
                new AssetProperty("!CustomerPhone", AssetPropertyType.PublicString, new string[] { CustomerPhone }),
                new AssetProperty("!IssuingBank", AssetPropertyType.PublicString, new string[] { IssuingBank }),
                new AssetProperty("!IntlPhone", AssetPropertyType.PublicString, new string[] { InternationalPhone })
            };

            // DateTime.MinValue marks an unset date, so each validity date is written only when
            // set. An absent date reads back as MinValue.
            if (ValidFrom != DateTime.MinValue) properties.Add(new AssetProperty("!ValidFrom", AssetPropertyType.Date, new DateTime[] { ValidFrom }));

            if (ValidUntil != DateTime.MinValue) properties.Add(new AssetProperty("!ValidUntil", AssetPropertyType.Date, new DateTime[] { ValidUntil }));

            // The array holds 11 to 13 items: the eleven strings are always written, with one null
            // element when a member is null, plus each date that is set.
            entry.Properties = properties.ToArray();

            return entry;
        }
    }
}
