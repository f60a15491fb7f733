namespace Daldevel.RemoteDesktopManager.Services
{
    /// <summary>
    /// Gives code outside the Daldevel.RemoteDesktopManager namespace the Kernel services by the
    /// same names.
    /// </summary>
    public static class Kernel
    {
        public static class LogService
        {
            public static void LogDebug(string message)
            {
                Daldevel.RemoteDesktopManager.Kernel.LogService.LogDebug(message);
            }
        }
    }
}
