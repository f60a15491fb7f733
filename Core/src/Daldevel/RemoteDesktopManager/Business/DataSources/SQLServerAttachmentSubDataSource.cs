using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Business.DataSources
{
    /// <summary>
    /// Attachment Sub DataSource for SQL Server Database
    /// </summary>
    public class SQLServerAttachmentSubDataSource : DatabaseAttachmentSubDataSource
    {
        /// <inheritdoc />
        public SQLServerAttachmentSubDataSource() : base()
        {
        }

        /// <inheritdoc />
        public override bool IsPrivateAttachmentSupported => true;

        /// <inheritdoc />
        public override bool IsSupported => true;
    }
}
