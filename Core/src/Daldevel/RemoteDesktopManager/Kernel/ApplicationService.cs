namespace Daldevel.RemoteDesktopManager.Kernel
{
    public static class ApplicationService
    {
        /// <summary>
        /// The running program is the remote desktop manager rather than another program using
        /// the core library.
        /// </summary>
        public static bool IsRemoteDesktopManager { get; set; }
    }
}
