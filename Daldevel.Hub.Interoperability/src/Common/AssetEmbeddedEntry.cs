namespace Daldevel.Hub.Interoperability.Common
{
    public class AssetEmbeddedEntry
    {
        public string EntryDefinitionKey { get; set; }

        public AssetProperty[] Properties { get; set; }
    }
}
