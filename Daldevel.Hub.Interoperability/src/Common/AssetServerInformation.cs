namespace Daldevel.Hub.Interoperability.Common
{
    public class AssetServerInformation
    {
        public PublicKey PublicKey { get; set; }
    }
}
