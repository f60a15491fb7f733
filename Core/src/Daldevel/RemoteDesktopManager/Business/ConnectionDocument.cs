namespace Daldevel.RemoteDesktopManager.Business
{
    public class ConnectionDocument
    {
        public bool AllowExport { get; set; }

        public DocumentDataMode DocumentDataMode { get; set; }
    }
}
