using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class AttachmentManager
    {
        public static bool IsSupported
        {
            get { return Attachment?.IsSupported == true; }
        }

        private static DatabaseAttachmentSubDataSource Attachment
        {
            get { return (ConnectionManager.DataSource as DatabaseConnectionDataSource)?.Attachment; }
        }

        /// <summary>
        /// The user may edit the entry, and a private entry needs a data source that keeps
        /// private attachments.
        /// </summary>
        public static bool CanAddEditDelete(Connection connection)
        {
            return IsSupported && SecurityManager.EnableEdit(connection) && (!connection.IsPrivate || Attachment.IsPrivateAttachmentSupported);
        }
    }
}
