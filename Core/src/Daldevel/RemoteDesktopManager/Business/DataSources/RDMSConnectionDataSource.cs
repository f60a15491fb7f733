using Daldevel.Server.ApiWrapper.Models.Pam.Dto;

namespace Daldevel.RemoteDesktopManager.Business.DataSources
{
    /// <summary>
    /// A data source kept by a password server, which also brokers privileged accounts. This
    /// program opens no such server.
    /// </summary>
    public abstract class RDMSConnectionDataSource : ConnectionDataSource
    {
        /// <summary>
        /// The folders and accounts of the server's privileged access.
        /// </summary>
        public abstract BrokeringTreeItem GetPamBrokeringTree();
    }
}
