namespace Daldevel.Hub.Interoperability.Common
{
    public class AssetDocumentWithContent
    {
        public byte[] Content { get; set; }

        public string MediaType { get; set; }

        public string Filename { get; set; }
    }
}
