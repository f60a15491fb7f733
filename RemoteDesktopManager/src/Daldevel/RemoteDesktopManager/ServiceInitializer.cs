using System.IO;
using Client;
using Client.Scaffolds;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// Sets up the services of the application.
    /// </summary>
    public static class ServiceInitializer
    {
        /// <summary>
        /// Marks the running program as the remote desktop manager, keeps its crash events in its
        /// data folder, and shows the messages, entry pickers and credential editors the core asks
        /// for.
        /// </summary>
        public static void Initialize()
        {
            Kernel.ApplicationService.IsRemoteDesktopManager = true;
            AnalyticsManager.CrashEventsFilePath = Path.Combine(BaseMacClient.Current.ApplicationDescriptor.ApplicationDataFolder, "CrashEvents.log");
            Kernel.UIService.MessageHandler = message => DialogHelper.ShowMessage(message);
            Kernel.UIService.ConnectionPicker = SelectGroupController.BrowseConnection;
            Kernel.UIService.CredentialEditor = ConnectionCredentialsViewController.Edit;
        }
    }
}
