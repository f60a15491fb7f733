using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Daldevel.RemoteDesktopManager.Kernel
{
    /// <summary>
    /// The program's one log: every line goes to the console and is appended to the log file.
    /// </summary>
    public static class LogService
    {
        private static readonly object syncRoot = new object();

        private static readonly HashSet<Exception> loggedErrors = new HashSet<Exception>();

        public static string LogFilePath { get; set; } = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
            "Daldevel", "RemoteDesktopManager.log");

        public static void LogDebug(string message)
        {
            Write("DEBUG", message);
        }

        /// <summary>
        /// Logs the error and tells whether it was already logged, that is, handled by the code
        /// that caught it first.
        /// </summary>
        public static bool LogError(Exception exception)
        {
            bool handled;
            lock (syncRoot)
            {
                handled = exception != null && !loggedErrors.Add(exception);
            }

            Write("ERROR", exception?.ToString());
            return handled;
        }

        private static void Write(string level, string message)
        {
            var line = string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss} {1} {2}", DateTime.Now, level, message);
            lock (syncRoot)
            {
                Console.Error.WriteLine(line);
                Directory.CreateDirectory(Path.GetDirectoryName(LogFilePath));
                File.AppendAllText(LogFilePath, line + Environment.NewLine);
            }
        }
    }
}
