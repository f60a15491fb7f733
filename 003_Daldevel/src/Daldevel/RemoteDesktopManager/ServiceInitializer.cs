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
        /// Keeps the application's crash events in its data folder, and shows the messages, entry
        /// pickers and credential editors the core asks for.
        /// </summary>
        public static void Initialize()
        {
            AnalyticsManager.CrashEventsFilePath = Path.Combine(BaseMacClient.Current.ApplicationDescriptor.ApplicationDataFolder, "CrashEvents.log");
            Kernel.UIService.MessageHandler = message => DialogHelper.ShowMessage(message);
            Kernel.UIService.ConnectionPicker = SelectGroupController.BrowseConnection;
            Kernel.UIService.CredentialEditor = ConnectionCredentialsViewController.Edit;
        }
    }
}
