using System;
using System.Collections.Generic;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The user's options on this machine.
    /// </summary>
    public class Options
    {
        public CredentialCopyOptionMode CredentialCopyOption { get; set; }

        /// <summary>
        /// Several remote desktop sessions selected together cannot be logged off.
        /// </summary>
        public bool RDPLogOffDisableOnMultipleSelection { get; set; }

        /// <summary>
        /// The IDs of the entries kept as favorites.
        /// </summary>
        public HashSet<Guid> LocalFavorites { get; } = new HashSet<Guid>();
    }
}
