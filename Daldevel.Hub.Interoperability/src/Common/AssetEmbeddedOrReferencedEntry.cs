namespace Daldevel.Hub.Interoperability.Common
{
    public class AssetEmbeddedOrReferencedEntry
    {
        public AssetEmbeddedEntry EmbeddedEntry { get; set; }
    }
}
