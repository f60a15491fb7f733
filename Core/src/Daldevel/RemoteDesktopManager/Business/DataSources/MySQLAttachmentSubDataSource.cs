namespace Daldevel.RemoteDesktopManager.Business.DataSources
{
    /// <summary>
    /// The MariaDB/MySQL data source keeps no attachments.
    /// </summary>
    public class MySQLAttachmentSubDataSource : DatabaseAttachmentSubDataSource
    {
        /// <inheritdoc />
        public override bool IsPrivateAttachmentSupported => false;

        /// <inheritdoc />
        public override bool IsSupported => false;
    }
}
