using System.IO;
using Daldevel.RemoteDesktopManager.Kernel;

namespace Client
{
    /// <summary>
    /// Sets up the services of the Mac client framework.
    /// </summary>
    public static class ServiceInitializer
    {
        /// <summary>
        /// Keeps the log in the running application's data folder.
        /// </summary>
        public static void Initialize()
        {
            var descriptor = BaseMacClient.Current.ApplicationDescriptor;
            LogService.LogFilePath = Path.Combine(descriptor.ApplicationDataFolder, descriptor.Name + ".log");
        }
    }
}
