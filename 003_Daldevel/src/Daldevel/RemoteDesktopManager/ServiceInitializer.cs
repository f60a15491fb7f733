using System.IO;
using Client;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// Sets up the services of the application.
    /// </summary>
    public static class ServiceInitializer
    {
        /// <summary>
        /// Keeps the application's crash events in its data folder.
        /// </summary>
        public static void Initialize()
        {
            AnalyticsManager.CrashEventsFilePath = Path.Combine(BaseMacClient.Current.ApplicationDescriptor.ApplicationDataFolder, "CrashEvents.log");
        }
    }
}
