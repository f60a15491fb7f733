using System;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class LogManager
    {
        /// <summary>
        /// Writes the exception to the program's log as a debug entry, with its stack trace when
        /// asked.
        /// </summary>
        public static void LogDebug(Exception exception, bool includeStackTrace)
        {
            Kernel.LogService.LogDebug(includeStackTrace ? exception.ToString() : exception.GetType().FullName + ": " + exception.Message);
        }
    }
}
