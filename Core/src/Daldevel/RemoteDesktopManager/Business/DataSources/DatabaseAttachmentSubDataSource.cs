namespace Daldevel.RemoteDesktopManager.Business.DataSources
{
    /// <summary>
    /// The attachments of a database data source.
    /// </summary>
    public abstract class DatabaseAttachmentSubDataSource
    {
        public abstract bool IsPrivateAttachmentSupported { get; }

        public abstract bool IsSupported { get; }
    }
}
