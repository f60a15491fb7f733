using System;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// An entry of a data source.
    /// </summary>
    public class Connection
    {
        public Guid ID { get; set; }
    }
}
