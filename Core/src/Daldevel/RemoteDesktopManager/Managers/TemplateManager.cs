using System.Collections.Generic;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class TemplateManager
    {
        /// <summary>
        /// The templates kept on this machine.
        /// </summary>
        public static List<Connection> Templates { get; } = new List<Connection>();
    }
}
