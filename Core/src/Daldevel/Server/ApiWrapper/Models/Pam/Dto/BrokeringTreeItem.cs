using System.Collections.Generic;

namespace Daldevel.Server.ApiWrapper.Models.Pam.Dto
{
    /// <summary>
    /// A folder or an account of a privileged access server's tree.
    /// </summary>
    public class BrokeringTreeItem
    {
        public string ID { get; set; }

        public string Name { get; set; }

        public List<BrokeringTreeItem> Children { get; set; }
    }
}
