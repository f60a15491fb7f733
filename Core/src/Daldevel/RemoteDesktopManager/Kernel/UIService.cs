using System;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Kernel
{
    /// <summary>
    /// What the program shows the person at the screen. The client that draws sets how, when it
    /// registers its services; without a client, messages only go to the log.
    /// </summary>
    public static class UIService
    {
        /// <summary>
        /// Shows a message and waits until the person closes it.
        /// </summary>
        public static Action<string> MessageHandler { get; set; }

        /// <summary>
        /// Lets the person pick one of the entries; null when the person cancels.
        /// </summary>
        public static Func<Connection[], Connection> ConnectionPicker { get; set; }

        /// <summary>
        /// Opens the credential editor on the entry; true when the person closes it with OK.
        /// </summary>
        public static Func<Connection, bool> CredentialEditor { get; set; }

        public static void ShowValidationMessage(string message)
        {
            LogService.LogDebug(message);
            MessageHandler?.Invoke(message);
        }
    }
}
