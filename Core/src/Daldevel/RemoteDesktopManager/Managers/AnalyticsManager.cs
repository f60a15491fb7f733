using System;
using System.Globalization;
using System.IO;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Keeps the program's crash events in a local file.
    /// </summary>
    public static class AnalyticsManager
    {
        private static readonly object syncRoot = new object();

        public static string CrashEventsFilePath { get; set; } = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
            "Daldevel", "CrashEvents.log");

        /// <summary>
        /// Appends the crash, whether it was handled, and its details.
        /// </summary>
        public static void AddCrashEvent(bool isHandled, string details)
        {
            var entry = string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss} crash, handled: {1}{2}{3}{2}", DateTime.Now, isHandled, Environment.NewLine, details);
            lock (syncRoot)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(CrashEventsFilePath));
                File.AppendAllText(CrashEventsFilePath, entry);
            }
        }
    }
}
