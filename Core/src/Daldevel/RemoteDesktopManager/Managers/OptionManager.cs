namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class OptionManager
    {
        /// <summary>
        /// The options of this machine.
        /// </summary>
        public static Options Options { get; set; } = new Options();
    }
}
