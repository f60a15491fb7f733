using System;
using System.Collections.Generic;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A user of a data source and the rights the data source gives that user.
    /// </summary>
    public class UserInfo
    {
        public Guid ID { get; set; }

        public string Name { get; set; }

        public bool IsAdministrator { get; set; }

        public bool CanAdd { get; set; }

        public bool CanEdit { get; set; }

        public bool CanDelete { get; set; }

        public bool CanImport { get; set; }

        public bool CanExport { get; set; }

        public bool CanMove { get; set; }

        public bool CanViewPassword { get; set; }

        public bool CanViewInformations { get; set; }

        /// <summary>
        /// The rights the user's role gives.
        /// </summary>
        public HashSet<SecurityRoleDataSourceRight> RoleRights { get; } = new HashSet<SecurityRoleDataSourceRight>();
    }
}
