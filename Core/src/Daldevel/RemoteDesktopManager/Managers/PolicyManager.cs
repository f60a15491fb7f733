namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class PolicyManager
    {
        /// <summary>
        /// The restrictions set for this machine.
        /// </summary>
        public static Policy Policy { get; set; } = new Policy();
    }
}
