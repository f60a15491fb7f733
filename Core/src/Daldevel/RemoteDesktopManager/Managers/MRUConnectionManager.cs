namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class MRUConnectionManager
    {
        /// <summary>
        /// The list of recently used entries is the list being shown.
        /// </summary>
        public static bool IsCurrent { get; set; }
    }
}
