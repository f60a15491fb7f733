using System;
using System.Linq;
using Newtonsoft.Json;

namespace Daldevel.Hub.Interoperability.Common
{
    /// <summary>
    /// One property of an entry: its definition key, its type and its values in the list that
    /// fits the type.
    /// </summary>
    public class AssetProperty
    {
        [JsonConstructor]
        private AssetProperty()
        {
        }

        public AssetProperty(string propertyDefinitionKey, AssetPropertyType propertyType, string value)
            : this(propertyDefinitionKey, propertyType, new[] { value })
        {
        }

        public AssetProperty(string propertyDefinitionKey, AssetPropertyType propertyType, string[] values)
            : this(propertyDefinitionKey, propertyType)
        {
            this.StringValues = values;
        }

        public AssetProperty(string propertyDefinitionKey, AssetPropertyType propertyType, long value)
            : this(propertyDefinitionKey, propertyType, new[] { value })
        {
        }

        public AssetProperty(string propertyDefinitionKey, AssetPropertyType propertyType, long[] values)
            : this(propertyDefinitionKey, propertyType)
        {
            this.IntegerValues = values;
        }

        public AssetProperty(string propertyDefinitionKey, AssetPropertyType propertyType, bool value)
            : this(propertyDefinitionKey, propertyType, new[] { value })
        {
        }

        public AssetProperty(string propertyDefinitionKey, AssetPropertyType propertyType, bool[] values)
            : this(propertyDefinitionKey, propertyType)
        {
            this.BooleanValues = values;
        }

        public AssetProperty(string propertyDefinitionKey, AssetPropertyType propertyType, DateTime value)
            : this(propertyDefinitionKey, propertyType, new[] { value })
        {
        }

        public AssetProperty(string propertyDefinitionKey, AssetPropertyType propertyType, DateTime[] values)
            : this(propertyDefinitionKey, propertyType)
        {
            this.DateValues = values;
        }

        public AssetProperty(string propertyDefinitionKey, AssetEmbeddedOrReferencedEntry entry)
            : this(propertyDefinitionKey, new[] { entry })
        {
        }

        public AssetProperty(string propertyDefinitionKey, AssetEmbeddedOrReferencedEntry[] entries)
        {
            this.PropertyDefinitionKey = propertyDefinitionKey;
            this.Entries = entries;
        }

        private AssetProperty(string propertyDefinitionKey, AssetPropertyType propertyType)
        {
            this.PropertyDefinitionKey = propertyDefinitionKey;
            this.PropertyType = propertyType;
        }

        public string PropertyDefinitionKey { get; set; }

        public AssetPropertyType PropertyType { get; set; }

        public string[] StringValues { get; set; }

        public long[] IntegerValues { get; set; }

        public bool[] BooleanValues { get; set; }

        public DateTime[] DateValues { get; set; }

        public AssetEmbeddedOrReferencedEntry[] Entries { get; set; }

        private bool IsSecret
        {
            get
            {
                return this.PropertyType == AssetPropertyType.PrivateString ||
                    this.PropertyType == AssetPropertyType.ConcealedString ||
                    this.PropertyType == AssetPropertyType.StringProtected ||
                    this.PropertyType == AssetPropertyType.TextPasswordStr;
            }
        }

        internal void Encrypt(IEncrypter encrypter)
        {
            if (this.IsSecret && this.StringValues != null)
            {
                this.StringValues = this.StringValues.Select(value => SessionSecret.Encrypt(value, encrypter)).ToArray();
            }
        }

        internal void Decrypt(IDecrypter decrypter)
        {
            if (this.IsSecret && this.StringValues != null)
            {
                this.StringValues = this.StringValues.Select(value => SessionSecret.Decrypt(value, decrypter)).ToArray();
            }
        }
    }
}
